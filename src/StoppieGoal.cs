/*
 * Counts down a stoppie duration target while the tagged trick manager's StoppieTrickHandler
 * reports a stoppie in progress. On reaching zero it shows DONE and sets stoppieComplete on Goals.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoppieGoal : MonoBehaviour {
	public Sprite completedBackground;

	private float goal;
	private float durationGoal;
	private bool isCompleted;

	private StoppieTrickHandler trickHandler;

	// Use this for initialization
	void Start () {
		trickHandler = GameObject.FindGameObjectWithTag ("TrickManager").GetComponent<StoppieTrickHandler> ();
	}

	// Update is called once per frame
	void Update () {
		if (!isCompleted && trickHandler.stoppieInitiated) {
			// The time left is not reset when a stoppie ends, so separate stoppies add up: with a
			// 2 s goal, a 1.5 s stoppie followed by a 0.5 s one completes it.
			durationGoal -= Time.deltaTime;
			if (durationGoal > 0) {
				SetText (durationGoal);
			} else {
				GetComponentInParent<AudioSource> ().Play ();
				GetComponent<Animator> ().SetTrigger ("Pop");
				GetComponent<Image> ().sprite = completedBackground;
				GetComponentInChildren<Text> ().text = "DONE";

				isCompleted = true;
				GameObject.FindGameObjectWithTag ("Goals").GetComponent<Goals> ().stoppieComplete = true;
			}
		}
	}

	public void InitializeGoal(float amount) {
		goal = amount;
		durationGoal = amount;
		SetText (amount);
	}

	private void SetText(float value) {
		string s = Mathf.Round (value * 10).ToString ();

		string lhs = s.Substring (0, s.Length - 1).Equals (string.Empty) ? "0" : s.Substring (0, s.Length - 1);
		string rhs = s [s.Length - 1] + "";

		s = lhs + "." + rhs;

		// s is already a string, so the n0 specifier leaves it unchanged; 2.43 s rounds to 24 and
		// shows "2.4S".
		GetComponentInChildren<Text> ().text = String.Format ("{0:n0}S", s);
	}
}
