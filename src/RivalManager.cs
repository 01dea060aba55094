using UnityEngine;

/// <summary>
/// On each cop car and on the car chased in pursuit mode: its damage from collisions, its distance to
/// the player, and whether it pursues, which CopCarSwitcher sets.
/// </summary>
public class RivalManager : MonoBehaviour {

	public float damage, distance;
	public bool inPursue;
	/// <summary>
	/// Damage per unit of impact speed, as for the player.
	/// </summary>
	private float damageMP = .25f;

	void Update () {
		if (LevelManager.Instance.player)
			distance = Vector3.Distance (transform.position, LevelManager.Instance.player.transform.position);
	}

	void OnCollisionEnter (Collision col) {
		// Hits below 5 add no damage.
		if (col.relativeVelocity.magnitude < 5f)
			return;

		damage = Mathf.Clamp (damage + col.relativeVelocity.magnitude * damageMP, 0f, 100f);
	}
}
