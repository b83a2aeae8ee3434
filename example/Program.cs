// Does the host's part that Unity plays for src/: builds the menu (scene 0) and the game (scene 1)
// as the editor holds them, with blank art, and plays them from typed input, a line at a time:
//   N KEY KEY ...   hold those keys for N frames (N left off: one frame; a bare N: wait N frames)
//   click NAME      mouse button 0 goes down, then the named menu button's OnClick runs
// After each line it prints a status line read from the scripts' own fields.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
	/// <summary>
	/// Index 0 is left empty so that a button value from 1 to 4 indexes its own colour. The same
	/// names label the game's buttons and the status pair, so Colour(3) gives "3 blue".
	/// </summary>
	static readonly string[] s_colours = { "", "red", "yellow", "blue", "green" };
	/// <summary>
	/// Only these two names run a handler; a click on any other name, or on none, still runs its
	/// two frames but calls nothing.
	/// </summary>
	static readonly Dictionary<string, Action<MainMenu>> s_onClick = new Dictionary<string, Action<MainMenu>>
	{
		["Play"] = menu => menu.GoToGame(),
		["Credits"] = menu => menu.ShowCredits(),
	};

	public static void Main()
	{
		// Register has to come first, because Load calls the build action stored for the index and
		// throws for an index that has none.
		Register();
		Engine.Load(0);
		for (string line; (line = Console.ReadLine()) != null;)
		{
			try { Console.WriteLine(Play(line)); }
			catch (ArgumentException e) { Console.WriteLine(e.Message); }
		}
	}

	public static void Register()
	{
		Engine.Register(0, BuildMenu);
		Engine.Register(1, BuildGame);
	}

	public static string Play(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.FirstOrDefault() == "click")
		{
			// The click frame makes GetMouseButtonDown(0) and anyKeyDown true, and the handler
			// then runs between frames. A scene load it asks for through Application.LoadLevel
			// happens at the start of the plain frame after it, so the status already reads the
			// new scene.
			Engine.Frame(true);
			// The remaining words are joined with single spaces so a name such as "Credits Panel"
			// can be typed. Find sees only active objects, so a hidden button is not found and
			// nothing is called.
			var button = GameObject.Find(string.Join(" ", words.Skip(1)));
			if (button != null && s_onClick.ContainsKey(button.name))
				s_onClick[button.name]((MainMenu)Object.FindObjectOfType(typeof(MainMenu)));
			Engine.Frame(false);
			return Status();
		}
		// The first word gives the count if it parses as an int; otherwise one frame runs. "3 D"
		// runs three frames holding D, "D" one, "110" a hundred and ten with nothing held, and an
		// empty line one.
		int frames = words.Length > 0 && int.TryParse(words[0], out int count) ? count : 1;
		// Leading words that start with a digit are skipped, and RemoveEmptyEntries keeps w[0] in
		// range. ToArray parses every name before the loop, so a bad or wrongly cased name such as
		// "space" throws ArgumentException before any frame. Main prints that message and goes on
		// reading.
		var keys = words.SkipWhile(w => char.IsDigit(w[0])).Select(Enum.Parse<KeyCode>).ToArray();
		// The same keys are held in every frame, so GetKeyDown is true only in the first. It is
		// not true even there if the previous line's last frame held the key too: "Space" typed on
		// two lines gives one key-down.
		for (int i = 0; i < frames; ++i)
			Engine.Frame(false, keys);
		return Status();
	}

	static string Status()
	{
		// FindObjectOfType looks only at active objects, so in the game scene this finds no menu
		// and falls through to the game's fields. The credits panel is listed first, then the
		// rest, each only while active.
		if (Object.FindObjectOfType(typeof(MainMenu)) is MainMenu menu)
			return "showing: " + string.Join(", ", menu.m_theRest.Prepend(menu.m_credits).Where(o => o.activeSelf).Select(o => o.name));
		var game = (GameScript)Object.FindObjectOfType(typeof(GameScript));
		// Find needs the object and every parent to be active, so the HighScore text is added only
		// once both it and End Game are shown.
		var end = GameObject.Find("HighScore");
		return $"room {game.roomCounter} | pair {Colour(game.colourArray[game.ColourArrayNo, 0])} {Colour(game.colourArray[game.ColourArrayNo, 1])}"
			+ $" | {Player(game.player1ScriptComponent)} | {Player(game.player2ScriptComponent)}"
			+ $" | door {(game.doorScriptComponent.open ? "open" : "closed")} | obstacles {game.obstacleObjects.Count(o => o.activeSelf)}"
			+ $" | enemies {game.enemyObjects.Count(o => o.activeSelf)} | revive {game.reviveSequence}/3 | kill {game.killSequence}/3"
			+ (end != null ? " | " + end.GetComponent<Text>().text : "");
	}

	static string Colour(int value) => value + " " + s_colours[value];

	static string Player(PlayerScript player) => player.gameObject.name + " at " + player.transform.position + (player.dead ? " dead" : "");

	/// <summary>
	/// The constructor puts the object into the current scene. A positive radius adds a sphere
	/// trigger, and each clip named is thirty frames long. Because clips comes after tag and
	/// radius, callers pass "Untagged" and 0 to give clips alone.
	/// </summary>
	static GameObject Make(string name, float x, float y, string tag = "Untagged", float radius = 0, params string[] clips)
	{
		var made = new GameObject(name) { tag = tag };
		made.transform.position = new Vector3(x, y, 0);
		if (radius > 0)
			made.AddComponent<Collider>().radius = radius;
		if (clips.Length > 0)
			made.AddComponent<tk2dSpriteAnimator>().clips = clips.Select(c => new tk2dSpriteAnimationClip { name = c, frames = 30 }).ToArray();
		return made;
	}

	static GameObject Child(GameObject parent, GameObject child, bool active = true)
	{
		// The parent setter keeps the world position, so a child made at given coordinates stays
		// there and from then on moves with its parent.
		child.transform.parent = parent.transform;
		// While a scene is being built, SetActive sends no OnEnable; Load sends it afterwards to
		// every behaviour then active in the hierarchy.
		child.SetActive(active);
		return child;
	}

	static AudioKeys[] Clips(IEnumerable<SFX> keys) =>
		keys.Select(k => new AudioKeys { m_key = k, m_clip = new AudioClip { name = k.ToString() } }).ToArray();

	static void Common(SFX music)
	{
		Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>();
		var audio = Make("Audio Manager", 0, 0).AddComponent<AudioManager>();
		audio.m_bgm = audio.gameObject.AddComponent<AudioSource>();
		audio.m_bgm.clip = new AudioClip { name = music.ToString() };
		// The sound effects are every SFX value below BGM_MENU; the two music keys form their own
		// list.
		audio.m_audioClips = Clips(Enum.GetValues<SFX>().Where(k => k < SFX.BGM_MENU));
		audio.m_bgmClips = Clips(new[] { SFX.BGM_MENU, SFX.BGM_GAME });
	}

	static void BuildMenu()
	{
		Common(SFX.BGM_MENU);
		var menu = Make("Main Menu", 0, 0).AddComponent<MainMenu>();
		menu.m_credits = Make("Credits Panel", 0, 0);
		menu.m_credits.SetActive(false);
		menu.m_theRest = new[] { Make("Title", 0, 3), Make("Play", 0, 0), Make("Credits", 0, -2) };
	}

	static void BuildGame()
	{
		Common(SFX.BGM_GAME);
		var game = Make("Game Controller", 0, 0).AddComponent<GameScript>();
		game.startDoorObject = Make("StartDoor", -14, 0, "Untagged", 0, "StartOpen");
		game.startDoorObject.AddComponent<StartDoorScript>();
		Make("Door", 12, 0, "Door", 1, "DoorOpen").AddComponent<DoorScript>();
		game.maxEnemies = new maxEnemiesInspector { ROOMS = new[] { 1, 2, 3 } };
		game.p1HP = Make("P1", -12, 8).AddComponent<CUIPlayer>();
		game.p1HP.m_bIsLeft = true;
		game.p2HP = Make("P2", 12, 8).AddComponent<CUIPlayer>();
		game.reviveSq = Sequence("Revive", -3);
		game.killSq = Sequence("Kill", 3);

		var end = Make("End Game", 0, 0).AddComponent<EndGameOverlayScript>();
		end.highScoreCounter = Child(end.gameObject, Make("HighScore", 0, 0), false).AddComponent<Text>();
		end.gameObject.SetActive(false);
		var death = Make("Enemy Death", 0, 0, "Untagged", 0, "DIE");
		death.AddComponent<AnimAndDie>();
		// Out of the scene, this object gets no frames, triggers or finds. It serves only as the
		// original for Instantiate, whose clones do enter the scene.
		Engine.KeepOut(death);

		var players = new[] { Make("Player1", -12.11f, 1.57f, "Player", 0.5f, "PLAYERDIE"), Make("Player2", -12.36f, -1.49f, "Player", 0.5f, "PLAYERDIE") };
		for (int i = 0; i < 2; ++i)
		{
			var player = players[i].AddComponent<PlayerScript>();
			player.playerNumber = i + 1;
			player.speed = 6;
			player.boundary = new Boundary { xMin = -13, xMax = 13, yMin = -7, yMax = 7 };
			player.otherPlayer = players[1 - i];
			player.endgameObject = end.gameObject;
			player.enemyAnimObject = death;
			player.m_ui = i == 0 ? game.p1HP : game.p2HP;
			player.m_uiSeqRevive = game.reviveSq;
			player.m_uiSeqKill = game.killSq;
		}

		var buttons = new[] { (-3, 3), (3, 3), (-3, -3), (3, -3) };
		for (int value = 1; value <= 4; ++value)
			Make(s_colours[value] + " button", buttons[value - 1].Item1, buttons[value - 1].Item2, "Button", 0.5f, "Pressed", "Normal")
				.AddComponent<ButtonScript>().value = value;
		for (int i = 0; i < 5; ++i)
			Make("Obstacle" + (i + 1), 7, (i % 2 == 0 ? 2 : -2) * ((i + 1) / 2), "Obstacle", 0.5f);

		var circle = Enemy("Enemy1", MovementType.CIRCLE);
		circle.m_circleArdPoint = new Vector3(9, 5.5f, 0);
		circle.m_radius = 1.5f;
		circle.m_speed = 90;
		Enemy("Enemy2", MovementType.PATH).m_waypoints = Waypoints("LoopPath", (8, -5), (11, -6), (6, -6.5f));
		var pingPong = Enemy("Enemy3", MovementType.PATH);
		pingPong.m_pathType = PathMoveType.PING_PONG;
		pingPong.m_waypoints = Waypoints("PingPongPath", (-8, 6), (-11, 6.5f), (-5, 6.5f));

		var overlay = Make("Black Overlay", 0, 0).AddComponent<SpriteRenderer>();
		overlay.color = new Color { a = 1 };
		overlay.gameObject.AddComponent<OverlayScript>();
		game.blackOverlayComponent = overlay.gameObject;

		foreach (var shown in GameObject.FindGameObjectsWithTag("Button"))
			Console.WriteLine($"{shown.name} {shown.GetComponent<ButtonScript>().value} at {shown.transform.position}");
		Console.WriteLine($"Door at {GameObject.Find("Door").transform.position}, StartDoor at {game.startDoorObject.transform.position}");
	}

	static CUISequence Sequence(string name, float x)
	{
		var sequence = Make(name, x, 8).AddComponent<CUISequence>();
		sequence.m_blocks = Enumerable.Range(1, 3).Select(i => Child(sequence.gameObject, Make(name + " block " + i, x + i, 8), false)).ToArray();
		return sequence;
	}

	// A patrolling enemy with a child trigger, larger than its body, from which it chases.
	static CEnemyMovement Enemy(string name, MovementType type)
	{
		var enemy = Make(name, 0, 0, "Enemy", 0.5f);
		var movement = enemy.AddComponent<CEnemyMovement>();
		movement.m_type = type;
		movement.m_speed = 200;
		// The child's radius of 3 overlaps a player whose centre is under 3.5 away, against 1 for
		// the body, since triggers touch when their centres are closer than the radii added up.
		Child(enemy, Make(name + " chase", 0, 0, "Untagged", 3)).AddComponent<CEnemyChaseAI>().m_chaseSpeed = 3;
		return movement;
	}

	static CWaypoints Waypoints(string name, params (float x, float y)[] points)
	{
		var path = Make(name, 0, 0).AddComponent<CWaypoints>();
		path.m_waypoints = points.Select((p, i) => Make(name + " " + i, p.x, p.y)).ToArray();
		return path;
	}
}
