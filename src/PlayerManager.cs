/*
 * Tracks the player vehicle's speed, distance driven and collision damage, turns on engine smoke
 * at half damage and ends the run when damage reaches 100.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	private RCC_CarControllerV3 carController;

	public float damage, felony, speed;
	public float currentKM;
	public bool invincible;
	/// <summary>
	/// Damage added per unit of impact speed: a 20 m/s hit adds 5.
	/// </summary>
	private float damageMP = .25f;

	private Vector3 previousPosition;

	public ParticleSystem engineSmoke;
	public ParticleSystem.EmissionModule engineSmokeEm;

	void Start () {
		carController = GetComponent<RCC_CarControllerV3> ();
		previousPosition = transform.position;
		FindObjectOfType<RCC_AIWaypointsContainer> ().target = transform;
		if (engineSmoke) {
			engineSmokeEm = engineSmoke.emission;
			engineSmokeEm.enabled = false;
		}
	}
	
	void Update () {
		speed = carController.speed;
		// Adds each frame's straight-line movement in meters, divided by 1000 to count kilometers.
		currentKM += Vector3.Distance(previousPosition, transform.position) / 1000f;
		previousPosition = transform.position;

		if (engineSmoke && damage >= 50f && !engineSmokeEm.enabled)
			engineSmokeEm.enabled = true;
	}

	void OnCollisionEnter (Collision col) {
		if (col.relativeVelocity.magnitude < 5f)
			return;

		damage += col.relativeVelocity.magnitude * damageMP;

		if (LevelManager.Instance.gameStarted && damage >= 100f) {
			// A survival run ends with the wreck and is paid for the time survived.
			FindObjectOfType<LevelManager> ().GameOver (LevelManager.Instance.gameMode == LevelManager.GameMode.Survival);
			InfoDisplayer.Instance.Display ("You wrecked your vehicle!");
		}

		// Clamping after the check keeps damage within 0 to 100 once the game-over test has seen
		// the raw sum.
		damage = Mathf.Clamp (damage, 0f, 100f);
	}
}
