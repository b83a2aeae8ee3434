/*
 * Drives the example's menu and game scenes through Game.Play lines, then checks the scripts'
 * fields and the lines printed to Engine.Log. Begin loads the game and centres both players. Keys
 * and Press turn a button number into the keys held for a diagonal walk. Die sets up a kill by an
 * enemy. Engine.Log is static and Load does not clear it, so each test clears it after its setup
 * and before looking for lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, played through the example's scenes with typed input. The engine stand-in holds
// one scene at a time, so these tests share one class and run one after another.
public class GameTests
{
	/// <summary>
	/// One row for each player, each in the order up, down, left, right: arrows for Player1, WASD
	/// for Player2.
	/// </summary>
	static readonly string[][] s_keys = { new[] { "UpArrow", "DownArrow", "LeftArrow", "RightArrow" }, new[] { "W", "S", "A", "D" } };
	GameScript m_game;
	PlayerScript m_p1, m_p2;

	// Loads the game, waits for the first fade-out to let input in and walks both players to the middle.
	void Begin(bool centre = true)
	{
		Game.Register();
		Engine.Load(1);
		Game.Play("110");
		m_game = (GameScript)Object.FindObjectOfType(typeof(GameScript));
		m_p1 = m_game.player1ScriptComponent;
		m_p2 = m_game.player2ScriptComponent;
		// Players move 0.1 a frame: the movement test shows 10 frames taking Player1 from x -12.11
		// to -11.11. At that rate these lines bring Player1 to about (-0.01, -0.03) and Player2 to
		// about (0.04, 0.01).
		if (centre)
			foreach (var line in new[] { "121 RightArrow D", "3 D", "15 DownArrow W", "DownArrow" })
				Game.Play(line);
		Engine.Log.Clear();
	}

	// The keys that walk a player from the middle onto a button (1 red top left, 2 yellow top
	// right, 3 blue bottom left, 4 green bottom right), or back.
	static string Keys(int player, int button, bool back = false)
	{
		var keys = s_keys[player - 1];
		// A top button (1 or 2) takes up and an odd one takes left, and back flips both. Keys(1,
		// 3) is "DownArrow LeftArrow" and Keys(1, 3, true) is "UpArrow RightArrow". Thirty frames
		// cover the 3 units to a corner.
		return keys[(button <= 2) != back ? 0 : 1] + " " + keys[(button % 2 == 1) != back ? 2 : 3];
	}

	static void Press(int player, int button)
	{
		Game.Play("30 " + Keys(player, button));
		Game.Play("30 " + Keys(player, button, true));
	}

	/// <summary>
	/// Column i of the current row, the same pair that Status prints; the tests send Player1 to
	/// column 0 and Player2 to column 1.
	/// </summary>
	int Correct(int i) => m_game.colourArray[m_game.ColourArrayNo, i];

	// Lets an enemy (the first for Player1, the second for Player2) chase the player from within
	// its reach until it touches and kills the player, then hides the enemy.
	void Die(PlayerScript player)
	{
		// Player1 meets the circling Enemy1 and Player2 the looping Enemy2.
		var enemy = m_game.enemyObjects[player.playerNumber - 1];
		enemy.SetActive(true);
		// One frame lets the shown enemy's Start run before the player is placed.
		Game.Play("1");
		// Three units away is inside the chase trigger's reach of 3.5 but outside the 1 at which
		// the two bodies overlap.
		player.transform.position = enemy.transform.position + new Vector3(-3, 0, 0);
		Game.Play("60");
		enemy.SetActive(false);
	}

	static int Count(string line) => Engine.Log.Count(l => l == line);

	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.02f, $"{actual} is not {expected}");

	[Fact]
	public void MenuShowsAndHidesCreditsAndPlayLoadsTheGame()
	{
		Game.Register();
		Engine.Load(0);
		Engine.Log.Clear();
		var menu = (MainMenu)Object.FindObjectOfType(typeof(MainMenu));
		Game.Play("click Credits");
		Assert.True(menu.m_credits.activeSelf);
		Assert.All(menu.m_theRest, o => Assert.False(o.activeSelf));
		// A bare click names no button, so only its two frames run. The assertions check that the
		// mouse-down alone closes the panel.
		Game.Play("click");
		Assert.False(menu.m_credits.activeSelf);
		Assert.All(menu.m_theRest, o => Assert.True(o.activeSelf));
		Game.Play("click Play");
		// The load asked for during the click happens at the start of the click's second frame.
		Assert.Contains("scene 1", Engine.Log);
		Assert.NotNull(Object.FindObjectOfType(typeof(GameScript)));
	}

	[Fact]
	public void PlayersMoveWithTheirKeysInsideTheBoundaryWhileAllowedAndAlive()
	{
		Begin(false);
		Game.Play("10 RightArrow W A");
		// Player2 went up and left by 1 unit each from (-12.36, -1.49), but its x stopped at the
		// boundary's -13.
		Near(new Vector3(-11.11f, 1.57f, 0), m_p1.transform.position);
		Near(new Vector3(-13f, -0.49f, 0), m_p2.transform.position);
		Game.Play("LeftArrow");
		Assert.Equal(-1f, m_p1.transform.localScale.x);
		Game.Play("RightArrow");
		Assert.Equal(1f, m_p1.transform.localScale.x);
		// A hundred frames up would carry both far past 7, so they stop at the boundary's yMax and
		// yMin.
		Game.Play("100 UpArrow S");
		Assert.Equal(7f, m_p1.transform.position.y);
		Assert.Equal(-7f, m_p2.transform.position.y);
		GameScript.inputAllowed = false;
		Game.Play("10 DownArrow");
		Assert.Equal(7f, m_p1.transform.position.y);
		GameScript.inputAllowed = true;
		m_p2.dead = true;
		Game.Play("10 W");
		Assert.Equal(-7f, m_p2.transform.position.y);
	}

	[Fact]
	public void ButtonsPressUnderAPlayerWithTheirSoundAndReleaseAfter()
	{
		Begin();
		var names = new[] { "", "red", "yellow", "blue", "green" };
		for (int value = 1; value <= 4; ++value)
		{
			Game.Play("30 " + Keys(1, value));
			Assert.Contains(names[value] + " button plays Pressed", Engine.Log);
			Assert.Contains("sound BUTTON_" + value, Engine.Log);
			Game.Play("30 " + Keys(1, value, true));
			Assert.Contains(names[value] + " button plays Normal", Engine.Log);
		}
	}

	[Fact]
	public void BothCorrectButtonsAtOnceOpenTheDoorOnce()
	{
		Begin();
		// Each correct button, pressed alone by one player after the other, leaves the door shut.
		Press(1, Correct(0));
		Press(2, Correct(1));
		Assert.False(m_game.doorScriptComponent.open);
		Game.Play("30 " + Keys(1, Correct(0)) + " " + Keys(2, Correct(1)));
		// Both players stay on their buttons for these frames too, and the counts below show the
		// opening happened only once.
		Game.Play("60");
		Assert.True(m_game.doorScriptComponent.open);
		Assert.Equal(1, Count("Door plays DoorOpen"));
		Assert.Equal(1, Count("sound DOOR_OPEN"));
	}

	[Fact]
	public void WrongPairsShowObstaclesAndEnemiesUpToTheRoomsCap()
	{
		Begin();
		// other is the next value round, with 4 going to 1: for a correct pair of 1 and 2, wrong
		// is 3 and other is 4.
		int wrong = Enumerable.Range(1, 4).First(v => v != Correct(0) && v != Correct(1)), other = wrong % 4 + 1;
		for (int i = 1; i <= 6; ++i)
		{
			// Past the last room of maxEnemies.ROOMS, every enemy may show.
			if (i == 3)
				m_game.roomCounter = 3;
			Game.Play("30 " + Keys(1, wrong) + " " + Keys(2, other));
			Assert.Equal(Math.Min(i, 5), m_game.obstacleObjects.Count(o => o.activeSelf));
			// The expected enemy counts are 1, 1, 2, 3, 3, 3 for i from 1 to 6. They rise by one
			// from the third pair, once roomCounter is set, up to the three enemies built. Those
			// three rises match the three SPAWN_ENEMY sounds; obstacles grow to the five built.
			Assert.Equal(i < 3 ? 1 : Math.Min(i - 1, 3), m_game.enemyObjects.Count(o => o.activeSelf));
			Game.Play("30 " + Keys(1, wrong, true) + " " + Keys(2, other, true));
		}
		Assert.Equal(3, Count("sound SPAWN_ENEMY"));
	}

	[Fact]
	public void AShownObstaclePushesAPlayerBack()
	{
		Begin();
		m_game.obstacleObjects[0].SetActive(true);
		Game.Play("100 RightArrow");
		// The obstacle at x 7 has radius 0.5 against the player's 0.5, so the player is held about
		// a unit short, near x 6.
		Assert.InRange(m_p1.transform.position.x, 5.5f, 6.5f);
		// Two obstacles overlapping the player in one frame push it back once, not through.
		m_game.obstacleObjects[1].transform.position = new Vector3(7, 0.3f, 0);
		m_game.obstacleObjects[1].SetActive(true);
		Game.Play("100 RightArrow");
		Assert.InRange(m_p1.transform.position.x, 5.5f, 6.5f);
	}

	[Fact]
	public void TheOpenDoorLeadsToTheNextRoom()
	{
		Begin();
		// From the middle, 110 frames bring Player1 to about x 11, within the 1.5 of the Door at
		// 12, while the door is still shut.
		Game.Play("110 RightArrow");
		Assert.Equal(0, m_game.roomCounter);
		Game.Play("110 LeftArrow");
		m_game.obstacleObjects[1].SetActive(true);
		m_game.enemyObjects[2].SetActive(true);
		Game.Play("30 " + Keys(1, Correct(0)) + " " + Keys(2, Correct(1)));
		int last = m_game.ColourArrayNo;
		Game.Play("30 " + Keys(1, Correct(0), true));
		Game.Play("110 RightArrow");
		Assert.Equal(1, m_game.roomCounter);
		Assert.Contains("sound ROOM_CHANGE", Engine.Log);
		Assert.False(GameScript.inputAllowed);
		Assert.True(m_game.blackOverlayComponent.activeSelf);
		Assert.NotEqual(last, m_game.ColourArrayNo);
		Assert.False(m_game.doorScriptComponent.open);
		Assert.Equal(0, m_game.buttonsPressed + m_game.obstacleCounter + m_game.enemyCounter);
		Assert.DoesNotContain(m_game.obstacleObjects.Concat(m_game.enemyObjects), o => o.activeSelf);
		// Left of the boundary's xMin of -13, next to StartDoor at -14.
		Assert.True(m_p1.transform.position.x < -13.5f);
		Game.Play("240");
		Assert.True(GameScript.inputAllowed);
		Assert.Equal(1, Count("StartDoor plays StartOpen"));
		Near(new Vector3(-12.11f, 1.57f, 0), m_p1.transform.position);
		Near(new Vector3(-12.36f, -1.49f, 0), m_p2.transform.position);
	}

	[Fact]
	public void BlueGreenBlueRevivesThePartnerAndAWrongButtonStartsAgain()
	{
		Begin();
		Die(m_p2);
		// Blue then red breaks blue, green, blue, so the count returns to 0 and no block is shown.
		Press(1, 3);
		Press(1, 1);
		Assert.Equal(0, m_game.reviveSequence);
		Assert.All(m_game.reviveSq.m_blocks, b => Assert.False(b.activeSelf));
		Press(1, 3);
		Press(1, 4);
		Assert.True(m_p2.dead);
		Press(1, 3);
		Assert.False(m_p2.dead);
		Assert.Contains("Player2 shows PLAYERDIE frame 0", Engine.Log);
		Assert.Contains("sound REVIVAL", Engine.Log);
		Assert.Equal(0f, m_p2.m_ui.transform.rotation.eulerAngles.z, 1);
	}

	[Fact]
	public void BlueRedGreenKillsEveryShownEnemy()
	{
		Begin();
		m_game.enemyObjects[0].SetActive(true);
		m_game.enemyObjects[1].SetActive(true);
		Press(1, 3);
		Press(1, 1);
		Game.Play("30 " + Keys(1, 4));
		Assert.DoesNotContain(m_game.enemyObjects, o => o.activeSelf);
		Assert.Equal(2, Count("Enemy Death(Clone) plays DIE"));
		Assert.Contains("sound KILL_ENEMY", Engine.Log);
		// Thirty more frames run the clones' thirty-frame DIE clip through, after which no active
		// object of that name is left.
		Game.Play("30");
		Assert.Null(GameObject.Find("Enemy Death(Clone)"));
	}

	[Fact]
	public void EnemiesKillPlayersAndBothDeadEndTheGame()
	{
		Begin();
		Die(m_p1);
		Assert.True(m_p1.dead);
		Assert.Contains("Player1 plays PLAYERDIE", Engine.Log);
		Assert.Contains("sound KILLED_BY_ENEMY", Engine.Log);
		Assert.Equal(90f, m_p1.m_ui.transform.rotation.eulerAngles.z, 1);
		// An enemy touching a dead player does not kill it again.
		m_game.enemyObjects[0].SetActive(true);
		m_p1.transform.position = m_game.enemyObjects[0].transform.position;
		Game.Play("1");
		m_game.enemyObjects[0].SetActive(false);
		Assert.Equal(1, Count("Player1 plays PLAYERDIE"));
		Assert.Equal(90f, m_p1.m_ui.transform.rotation.eulerAngles.z, 1);
		Die(m_p2);
		Game.Play("60");
		// With both players dead, the HighScore text is not yet shown 60 frames on; 30 frames
		// later it is, and the music pitch is at 0.
		Assert.Null(GameObject.Find("HighScore"));
		Game.Play("30");
		Assert.Equal(0f, ((AudioManager)Object.FindObjectOfType(typeof(AudioManager))).m_bgm.pitch);
		Assert.Equal("HighScore: 0", GameObject.Find("HighScore").GetComponent<Text>().text);
		Assert.False(GameScript.inputAllowed);
		Game.Play("W");
		// The load that follows W happens at the start of a later frame, hence this extra frame.
		Game.Play("1");
		Assert.Equal("scene 0", Engine.Log.Last(l => l.StartsWith("scene")));
		Assert.NotNull(Object.FindObjectOfType(typeof(MainMenu)));
	}

	[Fact]
	public void EnemiesPatrolTheirCircleOrWaypointsOrWarnWhenNotSetUp()
	{
		Begin(false);
		foreach (var enemy in m_game.enemyObjects)
			enemy.SetActive(true);
		var circle = m_game.enemyObjects[0].GetComponent<CEnemyMovement>();
		var visits = new[] { new List<int>(), new List<int>() };
		for (int frame = 1; frame <= 700; ++frame)
		{
			Game.Play("1");
			// Every frame the circling enemy stays 1.5 from its centre, to two places. At frame 60
			// it is on the centre's left, at (7.5, 5.5).
			Assert.Equal(1.5f, (circle.transform.position - circle.m_circleArdPoint).magnitude, 2);
			if (frame == 60)
				Near(new Vector3(7.5f, 5.5f, 0), circle.transform.position);
			for (int i = 0; i < 2; ++i)
			{
				var enemy = m_game.enemyObjects[i + 1].transform.position;
				// The index of the waypoint the enemy sits on, or -1. Repeats are dropped so each
				// visit is listed once.
				int at = Array.FindIndex(m_game.enemyObjects[i + 1].GetComponent<CEnemyMovement>().m_waypoints.m_waypoints, w => (w.transform.position - enemy).magnitude < 0.01f);
				if (at >= 0 && (visits[i].Count == 0 || visits[i].Last() != at))
					visits[i].Add(at);
			}
		}
		Assert.Equal(new[] { 1, 2, 0, 1 }, visits[0].Take(4));
		// The loop goes on from the last point back to the first, giving 1, 2, 0, 1. The ping-pong
		// path turns back instead, giving 1, 2, 1, 0, 1.
		Assert.Equal(new[] { 1, 2, 1, 0, 1 }, visits[1].Take(5));

		// Objects made after Load join the current scene, and their Start runs in the next frame,
		// before the warnings are checked.
		new GameObject("Unset circle").AddComponent<CEnemyMovement>();
		var path = new GameObject("Unset path").AddComponent<CEnemyMovement>();
		path.m_type = MovementType.PATH;
		path.m_bIsPatrolling = false;
		Game.Play("1");
		Assert.Contains("warning Circling not set up.", Engine.Log);
		Assert.Contains("warning Path waypoint not set up.", Engine.Log);
	}

	[Fact]
	public void EnemiesChaseAPlayerInReachUntilItLeavesOrDies()
	{
		Begin();
		var enemy = m_game.enemyObjects[0];
		var movement = enemy.GetComponent<CEnemyMovement>();
		var top = movement.m_circleArdPoint + Vector3.up * movement.m_radius;
		enemy.SetActive(true);
		foreach (bool leave in new[] { true, false })
		{
			Game.Play("1");
			m_p1.transform.position = enemy.transform.position + new Vector3(0, -3, 0);
			Game.Play("10");
			Assert.False(movement.m_bIsPatrolling);
			// Ten frames of chasing bring the enemy from 3 units away to under 2.6.
			Assert.True((m_p1.transform.position - enemy.transform.position).magnitude < 2.6f);
			// Walking down for 40 frames covers 4 units and gets away; standing still for 60 lets
			// the enemy reach Player1 and kill it.
			Game.Play(leave ? "40 DownArrow" : "60");
			Assert.Equal(!leave, m_p1.dead);
			Assert.False(movement.m_bIsPatrolling);
			// Another enemy starting a chase leaves this one's way back alone.
			var other = m_game.enemyObjects[1];
			// The other enemy is shown only on the pass where Player1 got away.
			other.SetActive(leave);
			Game.Play("1");
			m_p2.transform.position = other.transform.position + new Vector3(0, -3, 0);
			Game.Play("1");
			other.SetActive(false);
			while (!movement.m_bIsPatrolling)
				Game.Play("1");
			// However the chase ended, Enemy1 comes back to the top of its circle, its centre plus
			// the radius straight up.
			Near(top, enemy.transform.position);
		}
	}

	[Fact]
	public void SpaceSlowsTheMusicToAStopAndABringsItBack()
	{
		Begin(false);
		var audio = (AudioManager)Object.FindObjectOfType(typeof(AudioManager));
		// One Space frame is enough to start the slow-down: pitch is about half after 50 frames
		// and 0 after 60 more.
		Game.Play("Space");
		Game.Play("50");
		Assert.InRange(audio.m_bgm.pitch, 0.4f, 0.6f);
		Game.Play("60");
		Assert.Equal(0f, audio.m_bgm.pitch);
		Game.Play("A");
		Game.Play("110");
		Assert.Equal(1f, audio.m_bgm.pitch);
		// A during the slow-down brings the music back.
		Game.Play("Space");
		Game.Play("20");
		Game.Play("A");
		Game.Play("30");
		Assert.Equal(1f, audio.m_bgm.pitch);
		audio.PlayBGM(SFX.BGM_MENU);
		Assert.Equal("music BGM_MENU", Engine.Log.Last());
	}

	[Fact]
	public void SequenceBlocksShowOneByOneAndIconsTurnWithB()
	{
		Begin(false);
		var blocks = m_game.reviveSq.m_blocks;
		m_game.reviveSq.Progress();
		Assert.Equal(new[] { true, false, false }, blocks.Select(b => b.activeSelf));
		m_game.reviveSq.Progress();
		m_game.reviveSq.Progress();
		Game.Play("29");
		Assert.All(blocks, b => Assert.True(b.activeSelf));
		Game.Play("2");
		// The full sequence stays shown for 29 frames and is hidden within 2 more.
		Assert.All(blocks, b => Assert.False(b.activeSelf));
		Game.Play("B");
		Game.Play("12");
		Assert.Equal(90f, m_game.p1HP.transform.rotation.eulerAngles.z, 1);
		// The left icon, p1HP with m_bIsLeft set, turns to 90 and the right one to -90.
		Assert.Equal(-90f, m_game.p2HP.transform.rotation.eulerAngles.z, 1);
		// A new room turns the icons back and they turn the same way after.
		m_game.newRoom = true;
		Game.Play("12");
		Assert.Equal(0f, m_game.p1HP.transform.rotation.eulerAngles.z, 1);
		Game.Play("B");
		Game.Play("12");
		Assert.Equal(90f, m_game.p1HP.transform.rotation.eulerAngles.z, 1);
		Game.Play("B");
		Game.Play("12");
		Assert.Equal(0f, m_game.p1HP.transform.rotation.eulerAngles.z, 1);
	}
}
