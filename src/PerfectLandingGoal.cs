/*
 * Counts perfect landings reported by the tagged trick manager's LandingTrickHandler against a
 * target and shows how many remain. Once the target is reached it sets plComplete on the Goals
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerfectLandingGoal : MonoBehaviour {
	public Sprite completedBackground;

	private int goal;
	private int landingsPerformed;
	private bool isCompleted;

	private LandingTrickHandler trickHandler;

	// Use this for initialization
	void Start () {
		trickHandler = GameObject.FindGameObjectWithTag ("TrickManager").GetComponent<LandingTrickHandler> ();
	}

	// Update is called once per frame
	void Update () {
		// The local count advances by one per frame, so several landings recorded at once are
		// taken over successive frames; with a goal of 3 the label goes x2, x1, then DONE.
		if (!isCompleted && trickHandler.landingCount > landingsPerformed) {
			landingsPerformed++;
			if (landingsPerformed < goal) {
				GetComponent<Animator> ().SetTrigger ("Pop");
				SetText ();
			}
			else if (landingsPerformed == goal) {
				GetComponent<Animator> ().SetTrigger ("Pop");
				GetComponentInParent<AudioSource> ().Play ();
				GetComponent<Image> ().sprite = completedBackground;
				GetComponentInChildren<Text> ().text = "DONE";

				isCompleted = true;
				GameObject.FindGameObjectWithTag ("Goals").GetComponent<Goals> ().plComplete = true;
			}
		}
	}

	public void InitializeGoal(int amount) {
		goal = amount;
		SetText ();
	}

	private void SetText() {
		int value = (goal - landingsPerformed);
		GetComponentInChildren<Text> ().text = "x" + value;
	}
}
