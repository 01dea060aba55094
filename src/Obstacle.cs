/*
 * Puts the attached rigidbody to sleep once, when the object starts.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	private Rigidbody rigid;

	void Start () {
		rigid = GetComponent<Rigidbody> ();
		rigid.Sleep ();
	}
}
