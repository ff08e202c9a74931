/*
 * Animates a cash label counting up from its current value to an amount, with a sound that loops
 * while it climbs. Initialize sets the amount and starts counting, CoinsDoubled doubles the amount
 * and counts on from where the label already is, and StopCounting makes the coroutine jump
 * straight to the final figure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoneyCounter : MonoBehaviour {

	public float pointsCountDuration;
	public MoneyScore moneyScore;

	private float points;
	private bool isPointsSet;
	private bool shouldCount;
	private int pointsEarned;

	public void Initialize (int pointsEarned) {
		this.pointsEarned = pointsEarned;
		StartCounting ();
	}

	private IEnumerator UpdatePoints() {

		if (moneyScore.pointsEarned > 0) {
			GetComponent<AudioSource> ().Play ();
		}

		yield return new WaitForEndOfFrame();

		while (shouldCount) {
			// The rate makes the full amount take pointsCountDuration seconds: 500 over 2 s adds
			// 250 per second, or 5 per 0.02 s fixed step.
			float pointAddingSpeed = pointsEarned / pointsCountDuration;
			if (points + pointAddingSpeed * Time.fixedDeltaTime < pointsEarned) {
				if (!GetComponent<AudioSource>().isPlaying) {
					GetComponent<AudioSource>().Play ();
				}
				points += pointAddingSpeed * Time.fixedDeltaTime;
			} else {
				points = pointsEarned;
				GetComponent<AudioSource>().Stop ();
				shouldCount = false;
			}
			GetComponent<Text>().text = String.Format("${0:n0}", (int)points);
			yield return new WaitForFixedUpdate();
		}
		GetComponent<Text>().text = String.Format("${0:n0}", pointsEarned);
	}

	public void StartCounting() {
		shouldCount = true;
		StartCoroutine (UpdatePoints ());
	}

	public void CoinsDoubled() {
		pointsEarned += pointsEarned;
		StartCounting ();
	}

	public void StopCounting() {
		shouldCount = false;
	}

	public int GetPointsEarned() {
		return pointsEarned;
	}
}
