using UnityEngine;
using System.Collections.Generic;

public class TileManager : MonoBehaviour {

	public List<List<FloorTile>> tiles = new List<List<FloorTile>>();

	// Null if out of bounds
	public FloorTile GetTile(int x, int y) {
		FloorTile found = null;

		// A bounds check on both indices, so a negative or out-of-range cell returns null instead
		// of throwing.
		if (x >= 0 && y >= 0 && tiles.Count > x &&
			tiles[x] != null && tiles[x].Count > y) {
			found = tiles[x][y];
		}

		return found;
	}

	public void SetTile(FloorTile tile, int x, int y) {
		if (x < 0 || y < 0) {
			// Negative positions are rejected because the grid is indexed directly by coordinate.
			Debug.Log("Can't add a tile with a negative x or y pos!");
			return;
		}

		// Add null tiles to have tile grid made up of empty lists
		if (tiles.Count <= x || tiles[x] == null) {
			// Pads with empty columns up to x, so tiles[x] exists afterwards.
			for (int i = tiles.Count; i <= x; i++) {
				tiles.Add(new List<FloorTile>());
			}
		}

		List<FloorTile> column = tiles[x];

		if (column.Count <= y) {
			for (int i = column.Count; i <= y; i++) {
				// Pads the column with null cells so any y index can be set; gaps stay null.
				column.Add(null);
			}
		}

		column[y] = tile;
	}
}
