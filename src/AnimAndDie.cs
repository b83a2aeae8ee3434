using UnityEngine;

public class AnimAndDie : MonoBehaviour {

	tk2dSpriteAnimator anim;

	// Use this for initialization
	void Start () {

		anim = GetComponent<tk2dSpriteAnimator>();

		anim.Play("DIE");
		// Destroys this object once the DIE clip finishes. Assigning replaces any earlier
		// completion handler.
		anim.AnimationCompleted = DestroySelf;



	}
	
	// Update is called once per frame
	void Update () {
	}

	void DestroySelf(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		Destroy(gameObject);
	}



















}
