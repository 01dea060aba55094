/*
 * Shows a text message in a panel that hides itself three seconds later, reached through a scene
 * singleton found on first use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InfoDisplayer : MonoBehaviour {

	public static InfoDisplayer instance;
	public GameObject content;
	public Text descriptionUI;

	public static InfoDisplayer Instance {
		get {
			if( instance == null )
			{
				instance = FindObjectOfType<InfoDisplayer>();
			}
			return instance;
		}
	}

	void Start () 
	{
	
	}

	public void Display(string description)
	{
		content.SetActive (true);
		descriptionUI.text = description;
		// Stopping the pending timer first gives each new message its full three seconds.
		StopCoroutine ("CloseDelayed");
		StartCoroutine ("CloseDelayed");
	}

	public void Close()
	{
		content.SetActive (false);
	}

	IEnumerator CloseDelayed()
	{
		yield return new WaitForSeconds (3f);
		content.SetActive (false);
	}
}
