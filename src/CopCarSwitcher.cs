/*
 * Switches a police car between patrol and pursuit. During a pursuit it turns on one set of
 * controller scripts, the lights and the siren; otherwise it turns on the other set. Start adds a
 * child trigger sphere of the given radius, registers the car with the level manager and creates
 * the siren source. While playerInRadius is set and the player drives fast enough, felony builds
 * up, and collisions add more. CheckPlayer starts a pursuit once felony reaches 15 while the
 * rival's damage and distance are low enough, and every frame the flag is copied to the car's
 * RivalManager.
 */
using UnityEngine;

public class CopCarSwitcher : MonoBehaviour {

    private LevelManager levelManager ; 

    private RivalManager rivalManager ;

    public MonoBehaviour[] RCCControllerScripts ;

    public MonoBehaviour[] iTSControllerScripts ; 

    public GameObject policeLights ; 

    public AudioSource sirenSource; 

    public AudioClip sirenClip ;

    private SphereCollider _collider ; 

    public bool inPursue ; 

    /// <summary>
    /// Adds up all time spent in pursuit since the last OnDisable, across separate pursuits.
    /// OnDisable compares it with 10 seconds before resetting it.
    /// </summary>
    private float timeSincePursuit = 0f ; 

    public float radius = 25f ; 

    public bool playerInRadius ; 

	void Start () {

        levelManager = LevelManager.Instance ; 

        rivalManager = GetComponent<RivalManager>() ;

        GameObject exDetector = new GameObject ("Police Detector" );

        exDetector.transform.SetParent(this.transform , false) ; 

        exDetector.gameObject.layer = LayerMask.NameToLayer(RCC_Settings.Instance.RCCLayer) ;

        exDetector.AddComponent<SphereCollider>() ;

        exDetector.GetComponent<SphereCollider>().isTrigger = true ; 

        exDetector.GetComponent<SphereCollider>().radius = radius ; 

        _collider = exDetector.GetComponent<SphereCollider>() ; 

        // Leaves the detector on layer 2, Unity's built-in Ignore Raycast layer, replacing the RCC
        // layer assigned a few lines above.
        _collider.transform.gameObject.layer = 2 ; 

        levelManager.copCars.Add(this);

        sirenSource = RCC_CreateAudioSource.NewAudioSource(gameObject, "Police Siren AudioSource", 5f, 50f, 1f, sirenClip, true, false, false);

    }
	

	void Update () {

        // If either array is unassigned, the car switches no controllers, accrues no felony and
        // skips CheckPlayer for that frame.
        if (RCCControllerScripts == null || iTSControllerScripts == null)
            return;
        
        // Acts on the inPursue value left by the previous frame. CheckPlayer updates it only
        // further down, so a change takes effect one frame later.
        if (inPursue) {

            timeSincePursuit += Time.deltaTime; 

            for (int r = 0; r < RCCControllerScripts.Length; r++) {

                 if (!RCCControllerScripts[r].enabled)
                        RCCControllerScripts[r].enabled = true;

            }

            for (int i = 0; i < iTSControllerScripts.Length; i++) {

                if (iTSControllerScripts[i].enabled)
                    iTSControllerScripts[i].enabled = false ; 

            }


            if (!policeLights.activeInHierarchy)
                policeLights.SetActive(true);

            if (!sirenSource.isPlaying)
                sirenSource.Play();


        } else {

            for (int r = 0; r < RCCControllerScripts.Length; r++) {

                if (RCCControllerScripts[r].enabled)
                    RCCControllerScripts[r].enabled = false ; 

            }

            for (int i = 0; i < iTSControllerScripts.Length; i++) {

                if (!iTSControllerScripts[i].enabled)
                    iTSControllerScripts[i].enabled = true;

            }


            if (policeLights.activeInHierarchy)
                policeLights.SetActive(false);

            if (sirenSource.isPlaying)
                sirenSource.Stop();

        }

        if (playerInRadius) {

            // Felony grows by 1.5 per second. From zero, a player who stays at 80 or more inside
            // the sphere reaches the pursuit threshold of 15 after 10 seconds.
            if (levelManager.player.speed >= 80f && !inPursue && !levelManager.player.invincible)
                levelManager.player.felony += 1.5f * Time.deltaTime;  

        }

        CheckPlayer();

        rivalManager.inPursue = inPursue ; 
        


	}

    void CheckPlayer () {

        // All three conditions are rechecked every frame. As soon as felony is below 15, damage
        // reaches 100 or distance reaches 150, the pursuit ends.
        if (levelManager.player.felony >= 15f && rivalManager.damage < 100f && rivalManager.distance < 150f) {

            inPursue = true ; 

        } else {

            inPursue = false ;

        }

    }

    void OnTriggerEnter (Collider col) {

        // Ignores anything not tagged Player, and ignores everything while the level has no player
        // assigned.
        if (col.gameObject.tag != "Player" || !levelManager.player ) 
            return ;

        playerInRadius = true ; 

    }

    void OnTriggerExit (Collider col) {

        if (col.gameObject.tag != "Player" || !levelManager.player )
            return ;

        playerInRadius = false ; 

    }

    void OnCollisionEnter (Collision col) {

        if (col.gameObject.tag != "Player" || levelManager.player.invincible) 
            return ; 

        // A single hit adds 15, which on its own meets the felony threshold in CheckPlayer, unless
        // the player is invincible.
        levelManager.player.felony += 15f ; 

    }

    void OnDisable() {

        if (inPursue) {

            inPursue = false ; 

            // A pursuit counts toward totalPursuits only if the pursuit time gathered since the
            // last disable reached 10 seconds.
            if (timeSincePursuit >= 10f)
                levelManager.totalPursuits ++ ; 

        }

        timeSincePursuit = 0f ; 

    }

}
