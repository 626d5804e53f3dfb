/*
 * Keeps the sprite's sorting order tied to its height, so lower objects draw over higher ones.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class DynamicReorderer : MonoBehaviour {

	public bool bStatic = false;

	SpriteRenderer rendCom;

	void Start() {
		rendCom = GetComponent<SpriteRenderer>();
		UpdateSortOrder();

		if (bStatic) {
			enabled = false;
		}
	}
	
	void Update() {
		UpdateSortOrder();
	}

	void UpdateSortOrder() {
		// Example: y of 3.4 gives order -3.
		rendCom.sortingOrder = -Mathf.RoundToInt(transform.position.y);
	}
}
