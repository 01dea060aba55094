/*
 * Fades a lens flare in as the player approaches, but only while active is set by the player being
 * inside this object's trigger. The flare is off beyond 50 units.
 */
using UnityEngine;

public class ReflectorLight : MonoBehaviour {

    private LevelManager manager ;
    private LensFlare flare ; 
    private Transform player ;
    public bool active ;
    private float distance ;

	void Start () {

        manager = LevelManager.Instance ; 
        flare = GetComponent<LensFlare>() ; 
	
	}
	

	void Update () {

        player = manager.player ? manager.player.transform : null ; 

        if (!player)
            return ;
        
        if (!active) {

            if (flare.brightness != 0f)
                flare.brightness = 0f ;

            return ;
        }

        distance = Vector3.Distance(transform.position , player.position);

        if (distance < 50f) {

            // Brightness falls linearly from 0.3 at zero distance to 0 at 50. At 25 units it is
            // 0.15.
            flare.brightness = Mathf.Lerp(.3f, 0f, distance/50f);

        } else { 

            flare.brightness = 0f ; 

        }


	}

	void OnTriggerEnter (Collider col) {

        if (col.gameObject.tag != "Player")
            return ; 

        active = true ; 

	}

	void OnTriggerExit (Collider col) {

        if (col.gameObject.tag != "Player")
            return ; 

        active = false ; 

	}

}
