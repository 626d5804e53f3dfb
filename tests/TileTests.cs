using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests play one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TileTests {
	[Fact]
	public void TilesAreFoundAtTheirCells() {
		Example.Register();
		Engine.Load("GameScene");
		Engine.Step(Example.frameTime);
		TileManager tileMgr = GameObject.FindGameObjectWithTag("TileManager").GetComponent<TileManager>();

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
		Assert.Null(tileMgr.GetTile(7, 0));
		Assert.Null(tileMgr.GetTile(0, 5));
		Assert.Null(tileMgr.GetTile(-1, 0));
		Assert.Null(tileMgr.GetTile(0, -1));

		int count = tileMgr.tiles.Sum(column => column.Count);
		tileMgr.SetTile(tileMgr.GetTile(0, 0), -1, 0);
		Assert.Equal(count, tileMgr.tiles.Sum(column => column.Count));
	}
}
