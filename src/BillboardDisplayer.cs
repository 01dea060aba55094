/*
 * Shows a title and description on a UI panel and hides the panel again three seconds after the
 * most recent Display call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI ; 


public class BillboardDisplayer : MonoBehaviour {

	public static BillboardDisplayer instance   ;
	public GameObject content ; 
	public Text titleUI ;
	public Text descriptionUI ; 

	public static BillboardDisplayer Instance{
		get {
			if(instance == null)
				instance = FindObjectOfType<BillboardDisplayer>();
			return instance;
		}
		
	}

	void Start () {
	
	}

	public void Display (string title, string description){

		content.SetActive(true) ;

			titleUI.text = title ;
			descriptionUI.text = description ; 
			// Stopping the pending coroutine by name first makes repeated calls restart the
			// three-second countdown, so an earlier call cannot close the panel early.
			StopCoroutine ("CloseDelayed") ;
			StartCoroutine ("CloseDelayed") ;
	
	}

	public void Close () {

		content.SetActive(false) ;

	}

	IEnumerator CloseDelayed () {
	
		yield return new WaitForSeconds(3f) ; 

            content.SetActive(false);

	}

}
