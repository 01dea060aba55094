using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state and does nothing in Start or Update; only the garage buttons change parts.
/// </summary>
public class ModificationManager : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
