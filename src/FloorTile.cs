using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FloorTile : MonoBehaviour {
	public enum TileType {
		snow, rock, dirt, pave, wall, log
	}

	public bool isObstacle = false;
	public TileType type;
	public SpriteRenderer spriteCom;
	public List<Sprite> spriteOptions;
	public int curFootOrder = 0;

	List<Footprint> footprints = new List<Footprint>();

	void Awake() {
		if (spriteCom != null && spriteOptions.Count > 1) {
			// Picks a random variant; the int Random.Range leaves its upper end out.
			spriteCom.sprite = spriteOptions[Random.Range(0, spriteOptions.Count)];
		}
	}

	void Start () {
		GameObject objManager = GameObject.FindGameObjectWithTag("TileManager");
		TileManager tileMgr = objManager.GetComponent<TileManager>();

		Vector3 pos = transform.position;
		// Registers by truncated position, so tiles must sit on whole-number coordinates to line
		// up with lookups.
		tileMgr.SetTile(this, (int)pos.x, (int)pos.y);
	}

	// Remember when left Footprint and sure that the footprints that list contains are the right ones.
	public void StepOn(Footprint print) {
		// Backwards to allow removal while iterating
		for (int i = footprints.Count-1; i >= 0; i--) {
			// Drops prints that are destroyed, faded, or facing the same way as the new one, so a
			// tile keeps at most one print per direction.
			if (footprints[i] == null || footprints[i].timeToFade <= 0 ||
				footprints[i].transform.rotation == print.transform.rotation) {
				footprints.RemoveAt(i);
			}
		}

		// The new print is added after the sweep so it is never removed by its own rotation match.
		footprints.Add(print);
	}
}
