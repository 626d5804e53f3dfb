/*
 * Pulses the alpha of a Text and an Image on this object, if present, by looping a curve over its
 * last key's time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextFader : MonoBehaviour {

	public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0, 1, 1);

	Text textCom;
	Image imageCom;

	void Start() {
		textCom = GetComponent<Text>();
		imageCom = GetComponent<Image>();
	}
	
	void Update () {
		// Example: with a last key at 2, at time 5 the curve is read at 1.
		float currentAlpha = alphaCurve.Evaluate(Time.time %
			alphaCurve.keys[alphaCurve.keys.Length-1].time);

		if (textCom != null) {
			Color col = textCom.color;
			col.a = currentAlpha;
			textCom.color = col;	
		}

		if (imageCom != null) {
			Color col = imageCom.color;
			col.a = currentAlpha;
			imageCom.color = col;
		}
	}
}
