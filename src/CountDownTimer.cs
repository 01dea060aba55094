/*
 * Writes a time in seconds into a Text as minutes, seconds and hundredths. The Text stays hidden
 * until the level has started and a time is shown.
 */
using UnityEngine;
using UnityEngine.UI;



public class CountDownTimer : MonoBehaviour {

    public static CountDownTimer instance ;
    private Text timerText;

    public static CountDownTimer Instance{
     get {
      if(instance == null)
       instance = FindObjectOfType<CountDownTimer>();
      return instance;
     }
     
    }

	void Awake () {

        timerText = GetComponent<Text>() ;
        timerText.enabled = false ; 

	
	}

    public void DisplayTimer (float timer) {

        if (LevelManager.Instance.gameStarted == false)
            return;
        
        if (!timerText.enabled)
            timerText.enabled = true ;

        // For 75.25 seconds: min is 1, sec is 15, and 7525 % 100 gives 25, shown as 01:15:25.
        int min = (int)(timer/60) ;  
        int sec = (int)(timer%60) ; 
        int msec = (int)(timer*100 % 100) ;

        timerText.text = string.Format("{00:00}:{01:00}:{02:00}", min, sec, msec);

    }

}
