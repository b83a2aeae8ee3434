using UnityEngine;

public class ButtonScript : MonoBehaviour {
		
	// Different colour buttons are given different integer values by unity
	// This integer is used to determine the effect of the button (sign or kill)
	// Values: 1 = RED, 2 = YELLOW, 3 = BLUE, 4 = GREEN
	public int value;
	tk2dSpriteAnimator anim;
	
	// Use this for initialization
	void Start () {

		anim = GetComponent<tk2dSpriteAnimator>();
	}

	/// <summary>
	/// Any Player leaving shows Normal, even if the other player is still standing on the button.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{      			
		if(other.tag == "Player")
		{
			anim.Play("Pressed");		
		}
	}

	void OnTriggerExit(Collider other)
	{      			
		if(other.tag == "Player")
		{
			anim.Play("Normal");
		}
	}

	

}
