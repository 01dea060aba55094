/*
 * Knocks this object away when the player's collider enters its trigger, counts the hit on the
 * shared LevelManager, and ends the level as a win once that count reaches the number of children
 * under its parent. It then deactivates the object a second later.
 */
using UnityEngine;
using System.Collections;

public class Trailblazer : MonoBehaviour {

    private Rigidbody rigid;
    private Transform arrowUI;

	void Start () {

        rigid = GetComponent<Rigidbody>();
        rigid.isKinematic = true;

        arrowUI = transform.FindChild("Arrow UI");


	}

    void OnTriggerEnter(Collider col)
    {
        // Kinematic acts as a not-yet-hit flag, so each object is counted only once.
        if (col.transform.tag != "Player" || rigid.isKinematic == false)
            return;

        rigid.isKinematic = false;
        rigid.AddRelativeForce(Vector3.up * 10f, ForceMode.Impulse);
        rigid.AddRelativeForce(Vector3.right * Random.Range(-10f, 10f), ForceMode.Impulse);
        rigid.AddRelativeTorque(Vector3.forward * 5f, ForceMode.Impulse);
        LevelManager.Instance.totalTrailblazerDestroyed += 1;

        // The parent's child count includes this object, so with 5 siblings the fifth hit ends the
        // game.
        if (LevelManager.Instance.totalTrailblazerDestroyed >= transform.parent.childCount)
        {
            LevelManager.Instance.GameOver(true);
            InfoDisplayer.Instance.Display("Congratulations!");
        }
        else
        {
            LevelManager.Instance.timeSinceGameStarted += 1.5f;
        }

        if (arrowUI)
            arrowUI.gameObject.SetActive(false);


        // A delay lets the launch play out before the object disappears.
        StartCoroutine("DisableGameObject");

    }

    IEnumerator DisableGameObject()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
	
}
