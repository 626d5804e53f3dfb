/*
 * Tracks which of two named scenes is loaded and handles input there: Fire1 on the title starts
 * the game, and Escape quits from the title or returns to it from the game.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	private string currentScene = null;

	public string titleScene = "TitleScene";
	public string gameScene = "GameScene";

	void Start () {
		currentScene = Application.loadedLevelName;
	}

	void Update () {
		if (currentScene == titleScene) {
			if (Input.GetButtonDown("Fire1")) {
				ChangeScene(gameScene);
			} else if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
		} else if (currentScene == gameScene) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				ChangeScene(titleScene);
			}

		}
	}

	private void ChangeScene(string scene) {
		Application.LoadLevel(scene);
		// Kept in step because Update branches on this name.
		currentScene = scene;
	}

	public void GoToTitle() {
		ChangeScene(titleScene);
	}
}
