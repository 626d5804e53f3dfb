/*
 * Runs one round of hide and seek as a phase sequence: hide instructions, a timed hide for player
 * one, seek instructions, a timed seek for player two, then results. Fire1 leaves each instruction
 * screen, and it leaves the results by returning to the title through the tagged game controller.
 * When hiding ends, player one is hidden and a tree is placed where it stood. Seeking ends when
 * both players round to the same tile or the timer runs out. Other scripts read Playing to pause
 * while instructions or results show.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundController : MonoBehaviour {

	public enum RoundPhase {
		HideInst, Hide, SeekInst, Seek, End
	}

	public GameObject hideInstructions;
	public GameObject seekInstructions;
	public GameObject caughtResults;
	public GameObject escapedResults;

	public PlayerController playerOne;
	public PlayerController playerTwo;

	public GameObject juniperTree;
	public Text timerUI;
	public PlayerFollow playerFollowCom;

	public float hideTime = 90;
	public float seekTime = 90;
	private RoundPhase phase = RoundPhase.HideInst;

	public bool Playing {
		get { return phase == RoundPhase.Hide || phase == RoundPhase.Seek; }
	}

	void Start () {
		hideInstructions.SetActive(true);
	}

	void Update () {
		if (phase == RoundPhase.HideInst) {
			if (Input.GetButtonDown("Fire1")) {
				phase = RoundPhase.Hide;

				playerOne.gameObject.SetActive(true);
				playerFollowCom.followPlayerTarget = playerOne;
				hideInstructions.SetActive(false);
			}
		} else if (phase == RoundPhase.Hide) {
			// The public hideTime field itself counts down, so its inspector value is used up
			// during the round.
			hideTime -= Time.deltaTime;
			UpdateTimerText(hideTime);

			if (hideTime <= 0) {
				EndHidePhase();
			}
		} else if (phase == RoundPhase.SeekInst) {
			if (Input.GetButtonDown("Fire1")) {
				phase = RoundPhase.Seek;

				playerTwo.gameObject.SetActive(true);
				playerFollowCom.followPlayerTarget = playerTwo;
				seekInstructions.SetActive(false);
			}
		} else if (phase == RoundPhase.Seek) {
			seekTime -= Time.deltaTime;
			UpdateTimerText(seekTime);

			// See if player one is captured (only works if at least 0 seconds left)
			if (playerOne.GetRoundedPos() == playerTwo.GetRoundedPos()) {
				EndSeekPhase(true);
			} else if (seekTime <= 0 ) {	// Lose if time runs out
				EndSeekPhase(false);
			}
		} else if (phase == RoundPhase.End) {
			if (Input.GetButtonDown("Fire1")) {
				// Go back to title screen. WOAH! Wild.
				GameObject objGameCon = GameObject.FindGameObjectWithTag("GameController");
				GameController gameCon = objGameCon.GetComponent<GameController>();
				gameCon.GoToTitle();
			}
		}
	}

	public void EndHidePhase() {
		phase = RoundPhase.SeekInst;

		playerOne.gameObject.SetActive(false);
		juniperTree.SetActive(true);
		// The tree marks where player one stopped, since that player is no longer shown.
		juniperTree.transform.position = playerOne.transform.position;
		seekInstructions.SetActive(true);
	}

	public void EndSeekPhase(bool bCaptured) {
		phase = RoundPhase.End;

		playerTwo.gameObject.SetActive(false);

		if (bCaptured) {
			caughtResults.SetActive(true);
		} else {
			escapedResults.SetActive(true);
		}
	}

	void UpdateTimerText(float timeLeft) {
		timerUI.text = timeLeft.ToString("##.##");
	}
}
