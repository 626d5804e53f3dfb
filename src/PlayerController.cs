/*
 * Moves a player one grid tile at a time. Horizontal input turns it in 90-degree steps and swaps
 * the shown facing sprite. Vertical input starts a timed, eased slide forward or back onto a
 * neighboring tile, if the tile manager holds one that is not an obstacle. No input is read while
 * a slide runs. Each time the player settles on a tile, spawn included, a footprint may be left
 * based on that tile's type and the previous one's.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

	private enum MoveState {
		stopped, rotating, traveling
	}

	public float travelTime = .4f;
	public AnimationCurve animSpeed = AnimationCurve.EaseInOut(0, 0, 1, 1);

	public SpriteRenderer spriteCom;
	public List<SpriteRenderer> rotFrames = new List<SpriteRenderer>();

	private Vector3 posOrig = Vector3.zero;
	private Vector3 posTarg = Vector3.zero;
	private Quaternion rotation = Quaternion.identity;

	public Footprint darkFeetPrefab, lightFeetPrefab;
	private TileManager tileMgr;
	private float animTimeLeft = 0;
	private FloorTile lastTile;
	private MoveState myMoveState = MoveState.stopped;

	void Start () {
		GameObject objManager = GameObject.FindGameObjectWithTag("TileManager");
		tileMgr = objManager.GetComponent<TileManager>();

		rotation = transform.rotation;

		// The player must be in a valid tile
		FloorTile spawnTile = tileMgr.GetTile(
			Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));

		SpawnFootprint(spawnTile);
		lastTile = spawnTile;
	}

	void Update () {
		if (myMoveState == MoveState.traveling) {
			// Clamped at zero so the last frame snaps exactly to the target.
			animTimeLeft = Mathf.Max(0, animTimeLeft - Time.deltaTime);

			if (animTimeLeft <= 0) {
				transform.position = posTarg;
				myMoveState = MoveState.stopped;

				FloorTile tile = tileMgr.GetTile(
					Mathf.RoundToInt(posTarg.x), Mathf.RoundToInt(posTarg.y));

				SpawnFootprint(tile);
				lastTile = tile;
			} else {
				// Maps time left to progress and then eases it; with travelTime 0.4 and 0.1 left,
				// progress is 0.75 before the curve.
				float pct = animSpeed.Evaluate(
					Mathf.InverseLerp(travelTime, 0, animTimeLeft));

				transform.position = Vector3.Lerp(posOrig, posTarg, pct);
			}
		} else if (myMoveState == MoveState.stopped) {
			if (Input.GetButtonDown("Horizontal")) {
				float turnAngle = Input.GetAxisRaw("Horizontal") > 0 ? 90 : -90;
				// Turns build up in the stored rotation; the transform itself is not rotated here,
				// so only the chosen sprite shows the facing.
				rotation *= Quaternion.AngleAxis(turnAngle, transform.forward * -1);

				spriteCom.enabled = false;
				Vector3 eulers = rotation.eulerAngles;

				// Rounds the Euler z angle to whole degrees in [0, 360) to pick a facing frame, as
				// float error can leave it just off 0, 90, 180 or 270.
				switch(Mathf.RoundToInt(eulers.z) % 360) {
				case 0: spriteCom = rotFrames[0]; break;
				case 90: spriteCom = rotFrames[1]; break;
				case 180: spriteCom = rotFrames[2]; break;
				case 270: spriteCom = rotFrames[3]; break;
				}

				spriteCom.enabled = true;
			} else if (Input.GetButton("Vertical")) {
				// Facing is the stored rotation applied to the transform's up vector; moving back
				// uses its negation.
				Vector3 facingDir = rotation * transform.up;
				posOrig = transform.position;
				Vector3 posDest = transform.position + (
					Input.GetAxisRaw("Vertical") > 0 ? facingDir : -facingDir);

				// Only allow move onto non-obstacle tiles
				FloorTile tile = tileMgr.GetTile(
					Mathf.RoundToInt(posDest.x),
					Mathf.RoundToInt(posDest.y));

				if (tile != null && !tile.isObstacle) {
					myMoveState = MoveState.traveling;
					animTimeLeft = travelTime;
					posTarg = posDest;
				}
			}
		}
	}

	void SpawnFootprint(FloorTile curTile) {
		GameObject newPrint = null;

		// Snow takes dark prints; stepping from snow onto another type leaves light prints, and
		// other cases leave none.
		if (curTile.type == FloorTile.TileType.snow) {
			newPrint = (GameObject)Instantiate(darkFeetPrefab.gameObject,
				transform.position, rotation);
		} else if (lastTile != null && lastTile.type == FloorTile.TileType.snow) {
			newPrint = (GameObject)Instantiate(lightFeetPrefab.gameObject,
				transform.position, rotation);
		}

		if (newPrint != null) {
			SpriteRenderer printRend = newPrint.GetComponent<SpriteRenderer>();
			// Each new print on a tile sorts above the earlier ones there, so the newest draws on
			// top.
			printRend.sortingOrder = ++curTile.curFootOrder;

			curTile.StepOn(newPrint.GetComponent<Footprint>());
		}
	}

	public Vector3 GetRoundedPos() {
		Vector3 roundedPos = transform.position;
		roundedPos = new Vector3(Mathf.Round(roundedPos.x), Mathf.Round(roundedPos.y));
		return roundedPos;
	}
}
