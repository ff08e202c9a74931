/*
 * Tracks a cash goal against MoneyScore.pointsEarned each frame and shows the amount still needed;
 * on reaching the goal it marks the widget earned and sets cashComplete on the Goals object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MoneyGoal : MonoBehaviour {
	public Sprite completedBackground;
	public MoneyScore moneyScore;

	private int goal;
	private int earned;

	private bool isCompleted;

	void Start () {
	}

	void Update () {
		if (!isCompleted) {
			if (moneyScore.pointsEarned < goal) {
				// The label is rewritten only when the score changes; a goal of 1000 with a score
				// of 250 shows "750".
				if (moneyScore.pointsEarned != earned) {
					earned = moneyScore.pointsEarned;
					GetComponentInChildren<Text> ().text = String.Format ("{0:n0}", goal - earned);
				} else {}
			} else {
				GetComponentInParent<AudioSource> ().Play ();
				GetComponent<Animator> ().SetTrigger ("Pop");
				GetComponent<Image> ().sprite = completedBackground;
				GetComponentInChildren<Text> ().text = "EARNED";

				isCompleted = true;
				GameObject.FindGameObjectWithTag ("Goals").GetComponent<Goals> ().cashComplete = true;
			}
		}
	}

	public void InitializeGoal(int amount) {
		goal = amount;
		GetComponentInChildren<Text> ().text = String.Format ("{0:n0}", amount);
	}

	public void OnClickListener () {}
}
