/*
 * Each frame, moves this object to the followed player's x and y while keeping its own z.
 */
using UnityEngine;

public class PlayerFollow : MonoBehaviour {

	public PlayerController followPlayerTarget;

	void Update () {
		if (followPlayerTarget != null) {
			Vector3 pos = transform.position;
			Vector3 followPos = followPlayerTarget.transform.position;
			pos.x = followPos.x;
			pos.y = followPos.y;
			transform.position = pos;
		}
	}
}
