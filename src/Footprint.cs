/*
 * Fades a footprint's alpha along a curve over timeToFade seconds of active play, then destroys
 * it; the clock pauses whenever the round controller reports that play is not running.
 */
using UnityEngine;

public class Footprint : MonoBehaviour {

	public AnimationCurve fadeCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);
	public float timeToFade = 90;

	float fadeTimeLeft;
	RoundController roundCom;

	void Awake() {
		GameObject objRoundCon = GameObject.FindGameObjectWithTag("RoundController");
		roundCom = objRoundCon.GetComponent<RoundController>();
	}

	void Start() {
		fadeTimeLeft = timeToFade;
	}

	void Update() {
		if (roundCom.Playing) {
			fadeTimeLeft -= Time.deltaTime;

			if (fadeTimeLeft > 0) {
				// Progress runs from 0 to 1 as time drains; for example, 45 of 90 seconds left
				// gives 0.5 before the curve.
				float alpha = fadeCurve.Evaluate(
					Mathf.InverseLerp(timeToFade, 0, fadeTimeLeft));

				Color col = renderer.material.color;
				col.a = alpha;
				renderer.material.color = col;
			} else {
				Destroy(gameObject);
			}
		}
	}
}
