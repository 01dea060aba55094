using UnityEngine;

public class RestartGameOnTrigger : MonoBehaviour {
	
	void OnTriggerEnter (Collider col){
		if (col.transform.tag != "Player")
			return;

        #if UNITY_ANDROID && !UNITY_EDITOR
        GPManager.Instance.UnlockAchievement(GPManager.AchievementType.BrokeTheGame);
        #endif
		
		FindObjectOfType<RCC_Demo>().RestartScene ();
	}

}
