/*
 * Drives a five-day daily reward popup. Initialize compares the stored claim time stamp with today
 * and reads the count of claimed days from GameManager. If a reward is due, it sets each of the
 * five DayItem slots to claimed, claimable or locked and plays the Show animation. Claiming
 * happens in DayItem, which calls back into OnHidePressed to play Hide and then deactivate the
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DailyRewardDialogue : MonoBehaviour {

	public DayItem day1;
	public DayItem day2;
	public DayItem day3;
	public DayItem day4;
	public DayItem day5;

	private bool isHiding;

	public void Initialize () {
		bool shouldShow = ShouldShowDialogue();
		if (shouldShow) {
			OnShowPressed();
		}
	}

	/// <summary>
	/// Shows when a calendar day has passed since the last claim, or whenever nothing has been
	/// claimed yet. The count wraps every five claims: claimedDays 7 gives 7 % 5 = 2, so days 1 and
	/// 2 show as claimed and day 3 as claimable. When it returns false, the DayItems are left
	/// untouched.
	/// </summary>
	private bool ShouldShowDialogue () {
		int claimedDays = GameManager.gameManager.GetDailyRewardDaysClaimed();
		bool shouldShowDialog = HasUserPlayedForTheDay();
		if (shouldShowDialog || (claimedDays == 0)) {
			switch (claimedDays % 5) {
				case 0:
					day1.Initialize(this, 1, true, false);
					day2.Initialize(this, 2, false, false);
					day3.Initialize(this, 3, false, false);
					day4.Initialize(this, 4, false, false);
					day5.Initialize(this, 5, false, false);
					break;
				case 1:
					day1.Initialize(this, 1, false, true);
					day2.Initialize(this, 2, true, false);
					day3.Initialize(this, 3, false, false);
					day4.Initialize(this, 4, false, false);
					day5.Initialize(this, 5, false, false);
					break;
				case 2:
					day1.Initialize(this, 1, false, true);
					day2.Initialize(this, 2, false, true);
					day3.Initialize(this, 3, true, false);
					day4.Initialize(this, 4, false, false);
					day5.Initialize(this, 5, false, false);
					break;
				case 3:
					day1.Initialize(this, 1, false, true);
					day2.Initialize(this, 2, false, true);
					day3.Initialize(this, 3, false, true);
					day4.Initialize(this, 4, true, false);
					day5.Initialize(this, 5, false, false);
					break;
				case 4:
					day1.Initialize(this, 1, false, true);
					day2.Initialize(this, 2, false, true);
					day3.Initialize(this, 3, false, true);
					day4.Initialize(this, 4, false, true);
					day5.Initialize(this, 5, true, false);
					break;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// With no stored stamp the current time is used, which gives zero elapsed days and so false.
	/// The stamp is cut to midnight, so a claim made yesterday at 23:00 and checked today at 08:00
	/// gives 1 elapsed day, remaining 0, and true.
	/// </summary>
	private bool HasUserPlayedForTheDay () {
		int requiredDays = 1;
		string string_timeStamp = GameManager.gameManager.GetClaimedDailyRewardTimeStamp();
		if (string.IsNullOrEmpty(string_timeStamp)) {
			string_timeStamp = System.DateTime.Now.ToString();
		}
		
		System.DateTime launchTimeStamp = System.DateTime.Parse(string_timeStamp);
		print("DAILY: First Launch time stamp: " + launchTimeStamp.ToString());

		//This zeros out the launchTimeStamp
		launchTimeStamp = new System.DateTime(launchTimeStamp.Year, launchTimeStamp.Month, launchTimeStamp.Day, 0, 0, 0);
		
		// Difference in days, hours, and minutes.
		System.TimeSpan elapsedTimeSpan = System.DateTime.Now.Subtract(launchTimeStamp);
		print("DAILY: Elaped since last claimed: " + elapsedTimeSpan.ToString());

		int remaining = requiredDays - Mathf.Abs(elapsedTimeSpan.Days);
		print("DAILY: Days remaining until we can show: " + remaining);
		if (remaining <= 0) {
			return true;
		} else {
			return false;
		} 
	}

	public void OnShowPressed () {
		gameObject.SetActive(true);
		GetComponent<Animator>().Play("Show");
	}

	public void OnHidePressed () {
		// Ignores repeated presses while the Hide animation is still running.
		if (isHiding) {
			return;
		}

		StartCoroutine(DisableDelay());
	}

	private IEnumerator DisableDelay () {
		isHiding = true;
		GetComponent<Animator>().Play("Hide");
		// Waits for the length of the clip the Animator reports on layer 0 before deactivating.
		yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);
		gameObject.SetActive(false);
		isHiding = false;
	}
}
