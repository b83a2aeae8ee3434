using UnityEngine;

public class DoorScript : MonoBehaviour {

	// When close enough, door opens and level progresses
	// Door opens after the correct sequence has been created and of the correct size
	public bool open;	
	public bool animate;
	public bool startAnimate;
	tk2dSpriteAnimator anim;

	// Use this for initialization
	void Start () {

		anim = GetComponent<tk2dSpriteAnimator>();
		
	}
	
	// Update is called once per frame
	void Update () {

		// animate latches so DoorOpen plays only once per opening. newLevel clears both flags for
		// the next room.
		if(open && ! animate)
		{		
			anim.Play("DoorOpen");
			animate = true;
		}	
	}

	public void ResetDoor()
	{
		anim.SetFrame(0);
	}

}
