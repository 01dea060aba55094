/*
 * Connects the game to Google Play Games services through a single scene object. On start it waits
 * one second and connects if no session is open. It maps the game's achievement enum to fixed
 * achievement IDs, and passes requests to show or reset achievements to the plugin's manager.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;

public class GPManager : MonoBehaviour {

	public enum AchievementType {TenKM, FiftyKM, TwoFiftyKM, Trailblazer, Survivor, BrokeTheGame};
	public static GPManager instance;

	public static GPManager Instance 
	{
		get 
		{
			if (instance == null) 
			{
				// Finds the scene object on first access and caches it. It stays null if no
				// GPManager exists in the scene.
				instance = FindObjectOfType<GPManager>();
			}
			return instance;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine ("Connect");
	}

	IEnumerator Connect()
	{
		// Waits one second before checking the connection state. A session that is already
		// connected is left alone.
		yield return new WaitForSeconds (1f);
		
		if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayConnection.Instance.Connect();
		}
	}

	public void UnlockAchievement(AchievementType type)
	{
		if (type == AchievementType.TenKM) {
			GooglePlayManager.Instance.UnlockAchievement ("achievement_passed_10km");
		} 
		else if(type == AchievementType.FiftyKM)
		{
			GooglePlayManager.Instance.UnlockAchievement ("achievement_passed_50km");
		}
		else if(type == AchievementType.TwoFiftyKM)
		{
			GooglePlayManager.Instance.UnlockAchievement ("achievement_passed_250km");
		}
		else if(type == AchievementType.Trailblazer)
		{
			GooglePlayManager.Instance.UnlockAchievement ("achievement_trailblazer_legend");
		}
		else if(type == AchievementType.Survivor)
		{
			GooglePlayManager.Instance.UnlockAchievement ("achievement_survivor");
		}
		else if(type == AchievementType.BrokeTheGame)
		{
			GooglePlayManager.Instance.UnlockAchievement ("achievement_congrats_you_broke_the_game");
		}
	}

	public void ShowAchievements()
	{
		GooglePlayManager.Instance.ShowAchievementsUI();
	}

	public void ResetAchievements()
	{
		GooglePlayManager.Instance.ResetAllAchievements ();
	}

}
