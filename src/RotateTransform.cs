using UnityEngine;

public class RotateTransform : MonoBehaviour {

	private Transform thisTransform;
	private ProFlareBatch flareBatcher;

	public Vector3 Speed = new Vector3( 0, 20, 0 );

	private void Awake()
	{
		thisTransform = transform;
		// Awake runs before OnEnable, so the batch is found before OnEnable hands it this object's
		// ProFlare.
		flareBatcher = FindObjectOfType<ProFlareBatch>();
	}

	private void OnEnable()
	{
		flareBatcher.AddFlare( GetComponent<ProFlare>() );
	}

	void Update ()
	{
		// Speed is in degrees per second, so (0,20,0) over a 0.5 s frame turns 10 degrees about Y.
		Quaternion deltaRotation = Quaternion.Euler( Speed * Time.deltaTime );
		// Multiplying on the right applies the step about the object's own local axes.
		thisTransform.localRotation = thisTransform.localRotation * deltaRotation;
	}
}
