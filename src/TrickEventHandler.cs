/*
 * Shows trick names one at a time from a queue. Each name stays for at least showDuration seconds,
 * and an airing, wheelie or stoppie stays for as long as its flag is set. AddToQueue raises the
 * matching flag, and callers clear it with the matching Ended method when the trick stops. Update
 * then clears the text, takes the next entry and replays the Show animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrickEventHandler : MonoBehaviour {

	public enum TrickType { AIRING, BACK_FLIP, FRONT_FLIP, PERFECT_LANDING, STOPPIE, WHEELIE }

	public Text trickText;
	public Animator animator;
	public float showDuration = 1f;

	private Queue<KeyValuePair<string, TrickType>> queue = new Queue<KeyValuePair<string, TrickType>>();
	private bool isShowing;
	private TrickType shownType;
	private float shownTime;
	// Airing, wheelie and stoppie stay shown while they last.
	private bool airing, wheelie, stoppie;

	public void AddToQueue (string text, TrickType type) {
		if (type == TrickType.AIRING) airing = true;
		if (type == TrickType.WHEELIE) wheelie = true;
		if (type == TrickType.STOPPIE) stoppie = true;
		queue.Enqueue(new KeyValuePair<string, TrickType>(text, type));
	}

	public void AiringEnded () { airing = false; }
	public void WheelieEnded () { wheelie = false; }
	public void StoppieEnded () { stoppie = false; }

	private bool IsLasting (TrickType type) {
		return (type == TrickType.AIRING && airing) || (type == TrickType.WHEELIE && wheelie) || (type == TrickType.STOPPIE && stoppie);
	}

	void Update () {
		if (isShowing) {
			shownTime += Time.deltaTime;
			// Example: with showDuration 1, a wheelie that ends after 0.4 s still shows until 1 s,
			// while one lasting 3 s shows for 3 s and holds back the queue meanwhile.
			if (shownTime < showDuration || IsLasting(shownType)) {
				return;
			}
			isShowing = false;
			// The text is cleared even when the queue is empty, so no name lingers between tricks.
			trickText.text = string.Empty;
		}
		if (queue.Count > 0) {
			KeyValuePair<string, TrickType> trick = queue.Dequeue();
			shownType = trick.Value;
			shownTime = 0;
			isShowing = true;
			trickText.text = trick.Key;
			animator.Play("Show");
		}
	}
}
