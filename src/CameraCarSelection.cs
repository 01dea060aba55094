using UnityEngine;

/// <summary>
/// The garage camera's component; StartGame switches it off when the run begins.
/// </summary>
public class CameraCarSelection : MonoBehaviour {
}
