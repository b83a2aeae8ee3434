using UnityEngine;

public class OverlayScript: MonoBehaviour {

	// Checks whether overlay should be faded in or out
	private bool fadeIn;
	private Color color;
	//m_sr = reference to spriterenderer
	private SpriteRenderer m_sr;
	// Normally called from Door script, member is required to animate start door before black overlay
	private StartDoorScript startDoorScriptComponent;
	
	// Use this for initialization
	void Start () {

		startDoorScriptComponent = GameObject.Find("StartDoor").GetComponent<StartDoorScript>();
	
	}

	// Routinely called when game starts to both determine which level it is, therefore the colour combination to use, as well as to allow the player to react before starting
	void OnEnable()
	{
		// Runs each time newLevel reactivates the overlay. It restarts the fade from the sprite's
		// current alpha.
		fadeIn = true;
		m_sr = GetComponent<SpriteRenderer>();
		color = m_sr.color;
	}


	
	// Update is called once per frame
	void Update () {
	
		// If the level is starting
		if(fadeIn)
		{
			// Ramps up overlay
			color.a += 0.02f;
			// Alpha rises 0.02 per frame, so fading in takes about 50 frames. Fading out at 0.01
			// takes about 100. Both depend on frame rate.
			if(color.a >= 1f)
			{
				// Toggle the respective bool then begin fade out procedure
				fadeIn = false;
				color.a = 1f;

			}
			m_sr.color = color;
		}
		else
		{
			// Otherwise overlay is lowered until disabled
			color.a -= 0.01f;
			// Input comes back only after a full fade-out. PlayerScript disabled it on entering
			// the door.
			if(color.a < 0)
			{
				//GameScript.inputAllowed = true (from GameScript.cs) = a good way to access a publicly declared bool from another class
				GameScript.inputAllowed = true;
				color.a = 0f;
				// Start the start door animation just after the black overlay has faded out and disable overlay
				startDoorScriptComponent.startAnimate = true;
				// Disable overlay after fade out
				gameObject.SetActive(false);

			}
			m_sr.color = color;
		}
	}
}
