using UnityEngine;
using System.Linq;
// Different list tye for maximum enemies/level
/*
 * e.g. [ 1 ]
 * e.g. [ 1, 2 ]
 * e.g. [ 1, 2, 1 ]
 * e.g. [ 1, 1, 2, 1 ]
*/

[System.Serializable]
public class maxEnemiesInspector
{
	// Declare variable as a list to allow declaration thru inspector
	public int[] ROOMS;
}

/// <summary>
/// Holds the per-room state that both players' PlayerScript instances read and change: counters,
/// the correct colour pair and sequence progress.
/// </summary>
public class GameScript : MonoBehaviour {

	// Input will be disabled when folders are swapping. Intended to allay problem of accidentally progressing levels when still changing between them
	public static bool inputAllowed = true;
	// References to the scripts attached to the doors. Doors react to triggers so this is needed to add to counters
	public DoorScript doorScriptComponent;
	// allow script reference of player
	public PlayerScript player1ScriptComponent;
	public PlayerScript player2ScriptComponent;
	// Start door
	public GameObject startDoorObject;
	// counter for sequece of button presses needed for reviving your partner
	public int reviveSequence;
	// counter for sequece of button presses needed for killing all enemies of the same colour on screen
	public int killSequence;
	
	// Getting a reference of the black overlay to use in the newLevel() function, triggered when Level.. has animated in
	public GameObject blackOverlayComponent;
	// Array containing the obstacle prefabs
	public GameObject[] obstacleObjects;
	// Increments on trigger enter of button
	// When this reaches 2, the door will open and level will progress
	public int obstacleCounter;
	// Different references for the integer max of each type of enemy
	// These are the inputs used for how many of each enemy should be on a level when completed. Values are set thru the inspector
	// First colour used is the same as the first colour on the level corresponding to the value ; the second colour will follow as a +1 of the two colours ( 1 => 1/2 ; 2 => 2/3, 3 => 3/4, 4 => 4/1)
	public maxEnemiesInspector maxEnemies;
	// Array referencing all enemies on the level
	// Used to activate enemies when there is less on the screen than the max value defined in the inspector. Value is compared to the number stored at the index of the current room count.
	// FindGameObjectsWithTag(string) will retrieve all objects with a specified tagname. Tagname is modified thru the Unity editor
	public GameObject[] enemyObjects;
	// Increments when an enemy is killed or dies
	// Used to compared against value in maxEnemies as an integer
	public int enemyCounter;
	// Incremented each time when a button with the correct value for that room is activated
	// Once this number has reached 2, the door will open allowing progression into the next room
	public int buttonCounter;
	// Incremented on each button trigger enter
	// This is used to create the sequence specified in newLevel() by just incrementing and using the numbers assigned thru the inspector on the gameobject named "Game Controller"
	public int buttonsPressed;
	// Triggers when two buttons have been pressed; param is activites the function newLevel
	public bool newRoom;
	// Current room the player is in
	// This is used in multiple places to allow the increment of difficulty
	public int roomCounter;

	// Array containing randomly chosen number between 0 and 5
	// This number is assigned to a string in the array designed to mimic a 2D array ; strings are listed in pairs of two and each pair has a corresponding index
	public int ColourArrayNo;
	/// <summary>
	/// This starts at 0, so the first room can never draw row 0.
	/// </summary>
	private int prevColourArrayNo;
	// Declare the COLOUR int constants
	private int COLOUR1 = 1; private int COLOUR2 = 2; private int COLOUR3 = 3; private int COLOUR4 = 4;
	// Array with integer values corresponding to the shuffled colours put into each room
	// 2D array could be declared like a normal 2D array and it works just the same
	public int[,] colourArray;
	public int[] reviveSequenceArray;
	public int[] killSequenceArray;
	public CUIPlayer p1HP;
	public CUIPlayer p2HP;
	public CUISequence reviveSq;
	public CUISequence killSq;

	// Use this for initialization
	void Start () {

		// Get the script components from each game object
		player1ScriptComponent = GameObject.Find("Player1").GetComponent<PlayerScript>();
		player2ScriptComponent = GameObject.Find("Player2").GetComponent<PlayerScript>();
		doorScriptComponent = GameObject.Find("Door").GetComponent<DoorScript>();




		// To be very specific with how many each type of enemy spawns in which room, it may useful to tag each enemy by type to differentiate between words

		// Initialise these vars
		obstacleObjects = GameObject.FindGameObjectsWithTag("Obstacle");
		// Needs at least five objects tagged Obstacle. Only the first five found are hidden here
		// and shown later by wrong presses.
		obstacleCounter = 0;
		// Deactivate stop mid-room from spawning
		while(obstacleCounter < 5)
		{
			obstacleObjects[obstacleCounter].SetActive(false);
			obstacleCounter++;
		}		
		obstacleCounter = 0;
		// initialise counter
		
		enemyObjects = GameObject.FindGameObjectsWithTag ("Enemy").OrderBy(go=>go.name).ToArray ();
		if(enemyObjects != null)
		{
			enemyCounter = 0;
			// Deactivate all enemies 
			while(enemyCounter < enemyObjects.Length)
			{
				enemyObjects[enemyCounter].SetActive(false);		
				enemyCounter++;
			}
			enemyCounter = 0;
		}


		// The six rows are every pair of the four colour values. ColourArrayNo selects the pair
		// whose buttons count as correct this room.
		colourArray = new int [,]{	{COLOUR1, COLOUR2}, 
									{COLOUR1, COLOUR3}, 
									{COLOUR1, COLOUR4}, 
									{COLOUR2, COLOUR3}, 
									{COLOUR2, COLOUR4}, 
									{COLOUR3, COLOUR4}
		};
		// Both sequences are three presses long. PlayerScript completes them when its index
		// reaches 3.
		reviveSequenceArray = new int [] {COLOUR3, COLOUR4, COLOUR3};
		killSequenceArray = new int [] {COLOUR3, COLOUR1, COLOUR4};
		RandomColourCombination ();

	}
	
	// Update is called once per frame
	void Update () {

		// buttonCounter reaches 2 when both correct buttons are occupied. It is reset at once so
		// the door opens only once.
		if(buttonCounter == 2)
		{
			doorScriptComponent.open = true;
			buttonCounter = 0;

			// SFX
			(FindObjectOfType(typeof(AudioManager)) as AudioManager).PlaySFX(SFX.DOOR_OPEN);
		}
		
		// Leaving a correct button after the reset to 0 decrements below zero. This clamps it
		// back.
		if(buttonCounter < 0)
		{
			buttonCounter = 0;
		}

		// newRoom is set by PlayerScript when a player walks into the open door.
		if(newRoom)
		{
			newLevel();
		}
	
	}

	// Incremented after child colliders on the doors detect the player
	void newLevel()
	{
		// Reactivate overlay object so that it fades in when a game activity calls for a new level
		blackOverlayComponent.SetActive(true);

		// store previous room's used number in order to check last room arrangement against new room
		prevColourArrayNo = ColourArrayNo;
		// randomize new colours
		RandomColourCombination();
		// Reset the level counters and all flags requiring evaluation
		newRoom = false;
		doorScriptComponent.open = false;
		buttonCounter = 0;
		buttonsPressed = 0;
		obstacleCounter = 0;

		doorScriptComponent.open = false;
		doorScriptComponent.animate = false;
		p1HP.Reset();
		p2HP.Reset();
		reviveSq.Reset();
		killSq.Reset();
		// Increment after before declaring and generating everything above ^
		// Tells what colour on each player is active only when requested by sequenece correct or all 4 buttons pressed	
		roomCounter++;

		// Begins spawning central room items once player leaves the start door
		if(roomCounter > 0)
		{
			startDoorObject.SetActive(true);		
		}

		// Deactivates all central room obstacles
		obstacleCounter = 0;
		// Deactivate stop mid-room from spawning
		while(obstacleCounter < 5)
		{
			obstacleObjects[obstacleCounter].SetActive(false);
			obstacleCounter++;
		}		
		obstacleCounter = 0;
		
		// Deactivates all enemies mid-room from spawning
		if(enemyObjects != null)
		{
			enemyCounter = 0;
			// Deactivate all enemies 
			while(enemyCounter < enemyObjects.Length)
			{
				enemyObjects[enemyCounter].SetActive(false);		
				enemyCounter++;
			}
			enemyCounter = 0;
		}

		// Both players appear at the start door, then tween over 4 seconds to fixed spots inside
		// the room.
		player1ScriptComponent.transform.position = startDoorObject.transform.position;
		player2ScriptComponent.transform.position = startDoorObject.transform.position;
		LeanTween.move(player1ScriptComponent.gameObject, new Vector3(-12.11f, 1.57f, 0f), 4f);
		LeanTween.move(player2ScriptComponent.gameObject, new Vector3(-12.36f, -1.49f, 0f), 4f);
		// Clears any left-facing flip left over from the previous room.
		player1ScriptComponent.transform.localScale = new Vector3(1f,1f,1f);
		player2ScriptComponent.transform.localScale = new Vector3(1f,1f,1f);
	}

	void RandomColourCombination()
	{
		// The integer Random.Range excludes its maximum, so this gives 0 to 5, one of the six
		// rows.
		ColourArrayNo = Random.Range(0, 6);
		// Rerolls so the same colour pair never appears in two rooms in a row.
		while(ColourArrayNo == prevColourArrayNo)
			ColourArrayNo = Random.Range(0, 6);
	}
}
