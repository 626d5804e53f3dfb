/*
 * Plays the game through Example.Run, one command at a time as the console would, and checks the
 * round, tiles, sprites and screen text that result. Every test begins with Play, which rebuilds
 * the prefabs and scene builders and reloads TitleScene, so no scene objects from earlier tests
 * remain. Play leaves Time.time and Application.quitCalled as earlier tests left them. A command
 * with no time runs half a second of frames, so the tests reach the end of a phase with "wait 90"
 * and similar commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	// Plays the commands from the title as the example does; returns GameScene's round.
	static RoundController Play(params string[] commands) {
		Example.Register();
		Engine.Load("TitleScene");
		foreach (string command in commands) {
			Example.Run(command);
		}
		// Null if no active object holds that tag, as when the commands end back at the title.
		return GameObject.FindGameObjectWithTag("RoundController")?.GetComponent<RoundController>();
	}

	static TileManager Tiles() {
		return GameObject.FindGameObjectWithTag("TileManager").GetComponent<TileManager>();
	}

	[Fact]
	public void TilesAreFoundAtTheirCells() {
		Play("fire");
		TileManager tileMgr = Tiles();

		for (int row = 0; row < Example.map.Length; row++) {
			for (int x = 0; x < Example.map[row].Length; x++) {
				FloorTile tile = tileMgr.GetTile(x, Example.map.Length - 1 - row);
				int type = Example.tileLetters.IndexOf(Example.map[row][x]);
				Assert.Equal(type < 0, tile == null);
				if (tile != null) {
					Assert.Equal((FloorTile.TileType)type, tile.type);
					Assert.Contains(tile.spriteCom.sprite, tile.spriteOptions);
				}
			}
		}
		// Column 7 and row 5 are one past the grid's edges, and -1 is one before them.
		Assert.Null(tileMgr.GetTile(7, 0));
		Assert.Null(tileMgr.GetTile(0, 5));
		Assert.Null(tileMgr.GetTile(-1, 0));
		Assert.Null(tileMgr.GetTile(0, -1));

		int count = tileMgr.tiles.Sum(column => column.Count);
		// Setting a tile at an out-of-grid cell leaves the total count of tiles unchanged.
		tileMgr.SetTile(tileMgr.GetTile(0, 0), -1, 0);
		Assert.Equal(count, tileMgr.tiles.Sum(column => column.Count));
	}

	[Fact]
	public void TitleStartsQuitsAndComesBack() {
		Play("fire");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Example.Run("esc");
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Example.Run("esc");
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void RoundEndsCaughtOrEscaped() {
		RoundController round = Play("fire", "fire", "up");
		Assert.True(round.playerOne.gameObject.activeSelf);
		Assert.False(round.hideInstructions.activeSelf);
		float timeLeft = float.Parse(round.timerUI.text);
		Example.Run("wait 1");
		// Twenty frames later the timer reads one less, to one decimal place.
		Assert.Equal(timeLeft - 1, float.Parse(round.timerUI.text), 1);

		Example.Run("wait 90");
		Assert.Equal(new Vector3(1, 3), round.juniperTree.transform.position);
		Assert.True(round.juniperTree.activeSelf && round.seekInstructions.activeSelf);
		Assert.False(round.playerOne.gameObject.activeSelf);
		// Player two goes from (3, 0) up to (3, 3), turns left and steps twice to (1, 3), where
		// the tree stands.
		foreach (string command in new[] { "fire", "up", "up", "up", "left", "up", "up" }) {
			Assert.False(round.caughtResults.activeSelf);
			Example.Run(command);
		}
		Assert.True(round.playerTwo.GetRoundedPos() == new Vector3(1, 3) && round.caughtResults.activeSelf);
		Example.Run("fire");
		Assert.Equal("TitleScene", Application.loadedLevelName);

		// With no moves in either phase, the seek phase runs out and the round ends escaped.
		round = Play("fire", "fire", "wait 90", "fire", "wait 90");
		Assert.True(round.escapedResults.activeSelf);
		Assert.False(round.caughtResults.activeSelf);
	}

	[Fact]
	public void PlayerStepsAlongItsFacingAndTurns() {
		PlayerController player = Play("fire", "fire", "up", "up").playerOne;
		// The second step runs into a wall.
		Assert.Equal(new Vector3(1, 3), player.GetRoundedPos());
		// Down steps back against the facing, here from (1, 3) to (1, 2).
		Example.Run("down");
		Assert.Equal(new Vector3(1, 2), player.GetRoundedPos());

		// Frames face up, left, down and right; right turns clockwise.
		int[] frames = { 3, 2, 1, 0, 1, 2, 3, 0, 1 };
		for (int i = 0; i < frames.Length; i++) {
			Example.Run(i < 4 ? "right" : "left");
			Assert.Equal(new[] { player.rotFrames[frames[i]] }, player.rotFrames.Where(frame => frame.enabled));
		}

		// Facing left, the second step would leave the grid.
		Example.Run("up");
		Example.Run("up");
		Assert.Equal(new Vector3(0, 2), player.GetRoundedPos());
		// Back along the row, then up towards the cell that has no tile.
		foreach (string command in new[] { "down", "down", "down", "down", "right", "up", "up" }) {
			Example.Run(command);
		}
		Assert.Equal(new Vector3(4, 3), player.GetRoundedPos());
	}

	[Fact]
	public void StepsLeavePrintsBySurface() {
		// Facing right at (1, 2), three ups reach (4, 2) on dirt, and the next one reaches the
		// rock at (5, 2).
		Play("fire", "fire", "right", "up", "up", "up");
		string screen = Example.Run("up");
		// Snow leaves dark prints, the first tile off it a light one, the rock none.
		Assert.Contains("DarkPrint(Clone) (1, 2) DarkPrint order 1 ", screen);
		Assert.Contains("DarkPrint(Clone) (3, 2) DarkPrint order 1 ", screen);
		Assert.Contains("LightPrint(Clone) (4, 2) LightPrint order 1 ", screen);
		Assert.DoesNotContain("Print(Clone) (5, 2)", screen);
		Assert.Equal(new[] { 0, 1, 1 },
			Engine.objects.Where(o => o.name == "DarkPrint(Clone)").Select(o => Mathf.RoundToInt(o.transform.up.x)));

		Example.Run("down");
		// Two steps back reach (3, 2), where a dark print now shows sorting order 2 rather than 1.
		Assert.Contains("DarkPrint(Clone) (3, 2) DarkPrint order 2 ", Example.Run("down"));
	}

	[Fact]
	public void PrintsFadeWhileATimerRuns() {
		Play("fire", "fire", "wait 45", "up");
		GameObject print = Engine.objects.Last(o => o.name == "DarkPrint(Clone)");
		Material material = print.GetComponent<SpriteRenderer>().material;
		Assert.InRange(material.color.a, .99f, 1);
		// The hide phase ends half way through the print's time.
		Example.Run("wait 45");
		float alpha = material.color.a;
		Assert.InRange(alpha, .3f, .7f);
		Example.Run("wait 5");
		// Between the end of the hide phase and the next fire, the alpha stays where it was.
		Assert.Equal(alpha, material.color.a);
		Example.Run("fire");
		Example.Run("wait 45");
		// The stub's == treats a destroyed object as null, so this tells whether the print is gone
		// after fire's half second plus 45 seconds, then one second more.
		Assert.False(print == null);
		Example.Run("wait 1");
		Assert.True(print == null);
	}

	[Fact]
	public void CameraFollowsTheActivePlayer() {
		Transform camera = Play("fire", "fire", "up").playerFollowCom.transform;
		Assert.Equal(new Vector3(1, 3, -10), camera.position);
		Example.Run("wait 90");
		Example.Run("fire");
		Example.Run("up");
		// After the seek starts, player two's step from (3, 0) to (3, 1) takes the camera with it.
		Assert.Equal(new Vector3(3, 1, -10), camera.position);
	}

	[Fact]
	public void SpritesSortByHeight() {
		PlayerController player = Play("fire", "fire", "up").playerOne;
		Assert.Equal(-3, player.spriteCom.sortingOrder);
		FloorTile tile = Tiles().GetTile(0, 3);
		// A sprite at y = 3 gets order -3, whether it moves or is static.
		Assert.Equal(-3, tile.spriteCom.sortingOrder);
		Assert.False(tile.GetComponent<DynamicReorderer>().enabled);
	}

	[Fact]
	public void TextPulsesAlongItsCurve() {
		Play("wait 1.3");
		Text title = Engine.objects.Single(o => o.name == "Title").GetComponent<Text>();
		// The curve runs from 0 to 1 in a second, then again.
		Assert.Equal(Time.time % 1, title.color.a, 3);
	}
}
