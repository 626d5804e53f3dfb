// The host's part: builds TitleScene and GameScene in code, as their scene files and prefabs did,
// and plays them from typed commands, one a line.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Example {
	/// <summary>
	/// Each command runs a whole number of these frames: a button's half second is 10 of them, and
	/// "wait 1" is Math.Round(1 / .05) = 20.
	/// </summary>
	public const float frameTime = .05f;
	// A letter a tile: snow, rock, dirt, pave, wall, log, in TileType's order; '.' is no tile.
	// The last row is y = 0.
	public const string tileLetters = "srdpwl";
	/// <summary>
	/// Row r lies at y = map.Length - 1 - r, so the first row is y = 4 and its '.' leaves cell (4,
	/// 4) with no tile.
	/// </summary>
	public static readonly string[] map = {
		"wwww.lw",
		"ssssppw",
		"ssssdrw",
		"sssspdw",
		"wwsssdd",
	};

	static GameObject darkPrint, lightPrint;
	/// <summary>
	/// Set once the map is printed, so only a GameScene's first screen shows it; BuildGame clears
	/// it for each new game.
	/// </summary>
	static bool mapShown;

	public static void Main() {
		Register();
		Engine.Load("TitleScene");
		Console.Write(Screen());
		string line;
		// Stops at the end of input, or once Application.Quit has set quitCalled.
		while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
			Console.Write(Run(line));
		}
	}

	/// <summary>
	/// Calling it again, as every test does, replaces both prefabs and both scene entries instead
	/// of adding to them.
	/// </summary>
	public static void Register() {
		// Made outside a scene load, the footprint prefabs are assets: only their clones run.
		darkPrint = FootprintPrefab("DarkPrint");
		lightPrint = FootprintPrefab("LightPrint");
		Engine.scenes["TitleScene"] = BuildTitle;
		Engine.scenes["GameScene"] = BuildGame;
	}

	// Returns what the screen shows after the command.
	public static string Run(string command) {
		// Runs of spaces give no empty words; an empty line has no first word and so is an unknown
		// command.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Each button command is followed by this half second of frames, and the press lasts only
		// the first of them.
		float seconds = .5f;
		switch (words.FirstOrDefault()) {
		case "fire": Engine.Press("Fire1"); break;
		case "esc": Engine.Press("Escape"); break;
		case "left": Engine.Press("Horizontal", -1); break;
		case "right": Engine.Press("Horizontal", 1); break;
		case "up": Engine.Press("Vertical", 1); break;
		case "down": Engine.Press("Vertical", -1); break;
		// A wait with no number, an extra word or a number that does not parse falls through to
		// the default.
		case "wait" when words.Length == 2 && float.TryParse(words[1], out seconds): break;
		default: return "unknown command: " + command + "\n";
		}

		// Rounding gives the frame count: "wait 1.3" runs 26 frames, while "wait .02" (0.4 frames)
		// or a negative wait runs none and only shows the screen.
		for (int frames = (int)Math.Round(seconds / frameTime); frames > 0; frames--) {
			Engine.Step(frameTime);
		}
		return Screen();
	}

	static string Screen() {
		StringBuilder screen = new StringBuilder(Application.loadedLevelName + "\n");
		if (Application.loadedLevelName == "GameScene" && !mapShown) {
			mapShown = true;
			screen.AppendLine("  " + string.Join("\n  ", map));
		}

		// Objects come in creation order; inactive ones, such as labels and players not yet shown,
		// are left out, and so are floor tiles, which the map stands for.
		foreach (GameObject obj in Engine.objects.Where(o => o.activeSelf && o.GetComponent<FloorTile>() == null)) {
			Vector3 pos = obj.transform.position;
			// Math.Round takes a half to the even number, so x = 2.5 shows as 2.
			screen.AppendFormat("  {0} ({1}, {2})", obj.name, Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y));
			foreach (Text text in obj.GetComponents<Text>()) {
				screen.AppendFormat(" \"{0}\" alpha {1:0.00}", text.text, text.color.a);
			}
			foreach (SpriteRenderer rend in obj.GetComponents<SpriteRenderer>().Where(r => r.enabled)) {
				screen.AppendFormat(" {0} order {1} alpha {2:0.00}", rend.sprite.name, rend.sortingOrder, rend.material.color.a);
			}
			screen.AppendLine();
		}
		return screen.ToString();
	}

	/// <summary>
	/// The object joins Engine.objects only when made during a scene load or a frame, as every
	/// scene builder's objects are.
	/// </summary>
	static GameObject Make(string name, Vector3 position, string tag = "Untagged") {
		GameObject obj = new GameObject(name) { tag = tag };
		obj.transform.position = position;
		return obj;
	}

	static SpriteRenderer AddSprite(GameObject obj, string sprite) {
		SpriteRenderer rend = obj.AddComponent<SpriteRenderer>();
		rend.sprite = new Sprite(sprite);
		return rend;
	}

	static GameObject Label(string name, string text, bool pulse = true) {
		GameObject obj = Make(name, Vector3.zero);
		obj.AddComponent<Text>().text = text;
		if (pulse) {
			obj.AddComponent<UITextFader>();
		}
		return obj;
	}

	/// <summary>
	/// An inactive object gets no Awake, Start or Update from Engine.Step until it is activated.
	/// </summary>
	static GameObject Hidden(GameObject obj) {
		obj.SetActive(false);
		return obj;
	}

	static GameObject FootprintPrefab(string name) {
		GameObject print = Make(name, Vector3.zero);
		AddSprite(print, name);
		print.AddComponent<Footprint>();
		return print;
	}

	static void BuildTitle() {
		Make("GameController", Vector3.zero, "GameController").AddComponent<GameController>();
		Label("Title", "Fire to play, escape to quit");
	}

	static void BuildGame() {
		Make("GameController", Vector3.zero, "GameController").AddComponent<GameController>();
		Make("TileManager", Vector3.zero, "TileManager").AddComponent<TileManager>();
		for (int row = 0; row < map.Length; row++) {
			for (int x = 0; x < map[row].Length; x++) {
				int type = tileLetters.IndexOf(map[row][x]);
				if (type >= 0) {
					GameObject obj = Make("Tile", new Vector3(x, map.Length - 1 - row));
					FloorTile tile = obj.AddComponent<FloorTile>();
					tile.type = (FloorTile.TileType)type;
					// Wall and each TileType after it are obstacles; in the letters' order that is
					// wall and log.
					tile.isObstacle = tile.type >= FloorTile.TileType.wall;
					// Snow, type 0, gets three sprite options; every other type gets one sprite
					// named as its TileType value.
					string[] sprites = type == 0 ? new[] { "snow1", "snow2", "snow3" } : new[] { tile.type.ToString() };
					tile.spriteOptions = sprites.Select(s => new Sprite(s)).ToList();
					tile.spriteCom = obj.AddComponent<SpriteRenderer>();
					tile.spriteCom.sprite = tile.spriteOptions[0];
					obj.AddComponent<DynamicReorderer>().bStatic = true;
				}
			}
		}

		RoundController round = Make("RoundController", Vector3.zero, "RoundController").AddComponent<RoundController>();
		round.hideInstructions = Hidden(Label("HideInstructions", "Player one hides: fire, then arrows, 90 s"));
		round.seekInstructions = Hidden(Label("SeekInstructions", "Player two seeks: fire, then arrows, 90 s"));
		round.caughtResults = Hidden(Label("CaughtResults", "Caught! Fire for the title"));
		round.escapedResults = Hidden(Label("EscapedResults", "Escaped! Fire for the title"));
		round.timerUI = Label("Timer", "", false).GetComponent<Text>();
		round.playerOne = Player("PlayerOne", new Vector3(1, 2));
		round.playerTwo = Player("PlayerTwo", new Vector3(3, 0));
		round.juniperTree = Hidden(Make("JuniperTree", Vector3.zero));
		AddSprite(round.juniperTree, "juniper");
		round.juniperTree.AddComponent<DynamicReorderer>();
		round.playerFollowCom = Make("Camera", new Vector3(3, 2, -10)).AddComponent<PlayerFollow>();
		// Load runs this builder before Run draws the screen, so clearing the flag here makes that
		// screen show the map.
		mapShown = false;
	}

	static PlayerController Player(string name, Vector3 position) {
		GameObject obj = Hidden(Make(name, position));
		PlayerController player = obj.AddComponent<PlayerController>();
		// Frames by the facing's Euler z angle: 0, 90, 180 and 270 degrees.
		foreach (string facing in new[] { "up", "left", "down", "right" }) {
			SpriteRenderer frame = AddSprite(obj, name + "-" + facing);
			frame.enabled = facing == "up";
			player.rotFrames.Add(frame);
		}
		player.spriteCom = player.rotFrames[0];
		player.darkFeetPrefab = darkPrint.GetComponent<Footprint>();
		player.lightFeetPrefab = lightPrint.GetComponent<Footprint>();
		obj.AddComponent<DynamicReorderer>();
		return player;
	}
}
