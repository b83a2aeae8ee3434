/*
 * Shows the reached room count as the high score when enabled, freezes player input, and reloads
 * the first scene on any key.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameOverlayScript : MonoBehaviour {

	public Text highScoreCounter;
	/// <summary>
	/// Read only in OnEnable, so it must be set before this object is activated.
	/// </summary>
	public int roomCounterr;


	void OnEnable()
	{
		GameScript.inputAllowed = false;
		highScoreCounter.gameObject.SetActive(true);
		highScoreCounter.text = "HighScore: " + roomCounterr;
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.anyKeyDown) 
		{
			Application.LoadLevel(0);	
		}
	
	}
}
