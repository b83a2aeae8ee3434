using UnityEngine;
using System.Collections;

[System.Serializable]
public class Boundary
{
	public float xMin, xMax, yMin, yMax;
}

/// <summary>
/// Moves one player and applies every button, door, enemy and obstacle rule. The counters it uses
/// live on the shared GameScript, so presses by both players advance the same sequences.
/// </summary>
public class PlayerScript : MonoBehaviour {

	// Determines which player the player input will be applied to ; play in coop mode will include inputs from two keyboards for two players
	public int playerNumber; 
	// Used whenever player input is called to move player
	public float speed;
	// Used to bind player to camera
	public Boundary boundary;

	private GameScript gameScriptComponent;
	

	// Allows reference to other player for x-sign mechanic
	public GameObject otherPlayer;
	private PlayerScript otherPlayerScriptComponent;
	// Allows reference of the songle gameobject that contained all endgame ui
	public GameObject endgameObject;
	// Allows reference to the enemy animation for end game visuals
	public GameObject enemyAnimObject;

	// Allows references to the animations in the player prefab
	public tk2dSpriteAnimator anim;
	// Allows reference to other player animator for revive
	tk2dSpriteAnimator otherAnim;
	// Controls whether movement and resultant camera panning are allowed
	public bool dead;
	// Initialisation of player position and associated z-depth vector variable
	public Vector3 playerStartPos = new Vector3();
	// Encryption, for lack of a better word, for interpreting the correct player keyboard input from the player 1-4 prefabs
	KeyCode Up, Down, Left, Right;
	// For storing the player movement input values in each frame before assigning them to their axes
	float x, y;

	public CUIPlayer m_ui;
	public CUISequence m_uiSeqRevive;
	public CUISequence m_uiSeqKill;

	void Start () {	
	
		// Store the lerped player start position
		playerStartPos = new Vector3 (transform.position.x, transform.position.y, 0f); 
		// Get the script components from each game object
		gameScriptComponent = GameObject.Find ("Game Controller").GetComponent<GameScript> ();
		otherPlayerScriptComponent =  otherPlayer.GetComponent<PlayerScript> ();

		// Get animation component from playerprefab
		anim = GetComponent<tk2dSpriteAnimator>();

	}
	
	// Update is called once per frame
	void Update () {
		// Start x, y at 0
		x = 0; y = 0;

		// Check what playernumber has been assigned in the inspector, assign appropriate control scheme
		switch (playerNumber) {

		// Any playerNumber other than 1 or 2 leaves all keys at KeyCode.None, so that player never
		// moves.
		case 1: 
			// Reference relevant keycode if playerNumber
			Up 		= 	KeyCode.UpArrow;
			Down 	= 	KeyCode.DownArrow;
			Left 	= 	KeyCode.LeftArrow;
			Right 	= 	KeyCode.RightArrow;
			break;

		case 2:
			// Reference relevant keycode if playerNumber
			Up 		= 	KeyCode.W;
			Down 	= 	KeyCode.S;
			Left 	= 	KeyCode.A;
			Right 	= 	KeyCode.D;
			break;
		}

		// Check input
		if (GameScript.inputAllowed && !dead)
		{
			// Boolean conditions
			if (Input.GetKey (Up))
				y += speed * Time.deltaTime;
			if( Input.GetKey(Down))
				y -= speed * Time.deltaTime;
			if( Input.GetKey(Left))
			{
				// Flipping the character and possibly the projectiles as well
				transform.localScale = new Vector3(-1f,1f,1f);
				x -= speed * Time.deltaTime;
			}
			if( Input.GetKey(Right))
			{
				// Flipping the character and possibly the projectiles as well
				transform.localScale = new Vector3(1f,1f,1f);
				x += speed * Time.deltaTime;
			}
		
			// Apply axis value assignments from above
			transform.position += new Vector3 (x, y, 0f);	
			// Lock clamp movement within prefab's assigned boundaries until different new boundaries are assigned
			transform.position = new Vector3(
				Mathf.Clamp(transform.position.x, boundary.xMin, boundary.xMax), 
				Mathf.Clamp(transform.position.y, boundary.yMin, boundary.yMax), 0
			);

		}




	}



	void OnTriggerEnter(Collider other)
	{
		// If interacting with door starts the progression of the game and therefore where the colour logic is incremented
		if(other.tag == "Door")
		{
			// A closed door does nothing. Only an open one starts the room change.
			if(other.GetComponent<DoorScript>().open)
			{
				// Disable input until the next room has faded in; newLevel counts the room
				GameScript.inputAllowed = false;
				// Trigger for newLevel()
				gameScriptComponent.newRoom = true;
				// SFX
				(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.ROOM_CHANGE);
				other.GetComponent<DoorScript>().ResetDoor();
			}
		}
		else if(other.tag == "Button")
		{
			
			// buttonsPressed counts the buttons currently occupied by either player. buttonCounter
			// counts those matching either value in the room's colour pair.
			gameScriptComponent.buttonsPressed++;


			switch(other.GetComponent<ButtonScript>().value)
			{
			case 1:
				(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.BUTTON_1);
				break;
			case 2:
				(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.BUTTON_2);
				break;
			case 3:
				(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.BUTTON_3);
				break;
			case 4:
				(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.BUTTON_4);
				break;
			}

			// Determining that the correct button for the given set of button ids has been activated 
			if(other.GetComponent<ButtonScript>().value == gameScriptComponent.colourArray[gameScriptComponent.ColourArrayNo, 0] ||
			   other.GetComponent<ButtonScript>().value == gameScriptComponent.colourArray[gameScriptComponent.ColourArrayNo, 1])
				gameScriptComponent.buttonCounter++;

			// Results in the spawning of the iterated obstacles
			if(gameScriptComponent.buttonsPressed == 2 && gameScriptComponent.buttonCounter < 2)
			{
				// Spawn obstacles								
				if(gameScriptComponent.obstacleCounter < 5)
				{				
					// Reached on the second occupied button unless both are correct. Each wrong
					// combination shows one more obstacle, five at most.
					gameScriptComponent.obstacleObjects[gameScriptComponent.obstacleCounter].SetActive(true);
					gameScriptComponent.obstacleCounter++;
				}

				// Spawn Enemies							
				if(gameScriptComponent.roomCounter >= gameScriptComponent.maxEnemies.ROOMS.Length)
				{
					// Rooms beyond the end of ROOMS have no cap other than the total number of
					// enemies.
					if(gameScriptComponent.enemyCounter < gameScriptComponent.enemyObjects.Length)
					{		
						(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.SPAWN_ENEMY);

						gameScriptComponent.enemyObjects[gameScriptComponent.enemyCounter].SetActive(true);
						gameScriptComponent.enemyCounter+=1;
					}
				}
				// If showing regular room, spawn mechanic as specified via array
				else if(gameScriptComponent.enemyCounter < gameScriptComponent.maxEnemies.ROOMS[gameScriptComponent.roomCounter])
				{
					(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.SPAWN_ENEMY);

					// Within the array, ROOMS[roomCounter] caps how many enemies this room
					// activates. enemyCounter is the next one in name order.
					gameScriptComponent.enemyObjects[gameScriptComponent.enemyCounter].SetActive(true);
					gameScriptComponent.enemyCounter+=1;
				}
			}

			if(gameScriptComponent.roomCounter >= 0)
			{
				// --------------------------------------------------
				//Trigger mechanic for reviving
				//Corresponding SFX is the if clause 
				if(other.GetComponent<ButtonScript>().value == gameScriptComponent.reviveSequenceArray[gameScriptComponent.reviveSequence])
				{
					// The index never exceeds 3, so reviveSequenceArray is never read past its
					// end.
					if(gameScriptComponent.reviveSequence < 3)
					{
						gameScriptComponent.reviveSequence++;
						m_uiSeqRevive.Progress();
					}
					if(gameScriptComponent.reviveSequence >= 3)
					{
						// Starts the remainder of the end game Visuals
						if(otherPlayerScriptComponent.dead)
						{
						
							otherPlayerScriptComponent.m_ui.Toggle();
							otherAnim = otherPlayer.GetComponent<tk2dSpriteAnimator>();
							otherAnim.SetFrame(0);
						}

						// Completing the sequence clears the partner's dead flag even if the
						// partner is alive.
						otherPlayerScriptComponent.dead = false;
						gameScriptComponent.reviveSequence = 0;

						(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.REVIVAL);
						// Returning here skips the kill check, so this press neither advances nor
						// resets the kill sequence.
						return;
					}
				}
				else
				{
					// A mismatch restarts at 0 without re-checking this press as a first step. For
					// 3,4,3, pressing 3 then 3 leaves progress at 0, not 1.
					gameScriptComponent.reviveSequence = 0;
					m_uiSeqRevive.Reset();
				}
				// Trigger mechanic for killing
				
				if(other.GetComponent<ButtonScript>().value == gameScriptComponent.killSequenceArray[gameScriptComponent.killSequence])
				{
					if(gameScriptComponent.killSequence < 3)
					{
						gameScriptComponent.killSequence++;
						m_uiSeqKill.Progress();
					}
					if(gameScriptComponent.killSequence >= 3)
					{
						// Every active enemy gets a death effect and is hidden. enemyCounter
						// returns to 0, so spawning restarts from the first enemy and the room cap
						// counts from zero again.
						gameScriptComponent.enemyCounter = 0;

						while(gameScriptComponent.enemyCounter < gameScriptComponent.enemyObjects.Length)
						{
							if(gameScriptComponent.enemyObjects[gameScriptComponent.enemyCounter].activeSelf)
								Instantiate(enemyAnimObject, gameScriptComponent.enemyObjects[gameScriptComponent.enemyCounter].transform.position, transform.rotation);						
							// Disable all enemy objects 
							gameScriptComponent.enemyObjects[gameScriptComponent.enemyCounter].SetActive(false);		
							gameScriptComponent.enemyCounter+=1;

						}
					
						gameScriptComponent.enemyCounter = 0;
						// Reset sequence
						gameScriptComponent.killSequence = 0;

						(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.KILL_ENEMY);
						return;
					}

				}
				else
				{
					gameScriptComponent.killSequence = 0;
					m_uiSeqKill.Reset();
				}
			}

		}
		else if(other.tag == "Enemy" && !dead)
		{
			// Contact with an enemy kills a living player. The end screen starts only if the
			// partner is already dead.
			dead = true;
			// Corresponding deathCalled
			anim.Play("PLAYERDIE");
			// SFX
			(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.KILLED_BY_ENEMY);


			m_ui.Toggle();

			if(otherPlayerScriptComponent.dead)
			{
				(FindObjectOfType(typeof(AudioManager)) as AudioManager).PauseBGM();

				StartCoroutine (deadFunction ());			

			}
		}

	}

	/// <summary>
	/// The 1.5 second wait lets the death animation play. roomCounterr is set before activation
	/// because the overlay reads it in OnEnable.
	/// </summary>
	IEnumerator deadFunction()
	{
		yield return new WaitForSeconds (1.5f);
		endgameObject.GetComponent<EndGameOverlayScript> ().roomCounterr = gameScriptComponent.roomCounter;
		endgameObject.SetActive(true);
	}

	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Obstacle" ||
		   other.tag == "ObstacleChild")
		{
			// Reverses this frame's step at double size, so the net move is one step back. For
			// example, x = 0.1 becomes -0.2. This push is not clamped to the boundary. The step is
			// then cleared, so a second overlap in the same frame pushes no more.
			if(x !=0)
				x *= -2;
			if(y !=0)
				y *= -2;
			// Apply axis value assignments from above
			transform.position += new Vector3 (x, y, 0f);	
			x = 0; y = 0;





		}
		
	}













	// Logic for queue
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Button")
		{
			// Decrementing the buttons that were pressed must always be considered within the 0 bounds requreid as a number below this state is redundant, menaingless and causes corrective coding after the fact
			if(gameScriptComponent.buttonsPressed>0)
			{
				
				// The guard keeps buttonsPressed at zero or above.
				gameScriptComponent.buttonsPressed--;
			}
			
					
			// The two values in a pair always differ, so at most one of these decrements,
			// mirroring the single increment on enter.
			if(other.GetComponent<ButtonScript>().value == gameScriptComponent.colourArray[gameScriptComponent.ColourArrayNo, 0])
				gameScriptComponent.buttonCounter-=1;
			if(other.GetComponent<ButtonScript>().value == gameScriptComponent.colourArray[gameScriptComponent.ColourArrayNo, 1])
				gameScriptComponent.buttonCounter-=1;
		}
	}
}
