using UnityEngine;

public class StartDoorScript: MonoBehaviour {
	// Used to differentiate the mechanic of starting the start door and the main door
	tk2dSpriteAnimator anim;
	// Same meaning as the other various start animation booleans declared

	public bool startAnimate;

	// Use this for initialization
	void Start () {

		anim = GetComponent<tk2dSpriteAnimator>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// OverlayScript sets startAnimate after fading out. Clearing it plays StartOpen once per
		// request.
		if(startAnimate)
		{		
			anim.Play("StartOpen");
			startAnimate = false;
		}	
	}
}
