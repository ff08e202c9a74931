/*
 * Shows GameManager.money as a dollar label and animates each change by lerping from the shown
 * value to the current money over countDuration seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Cash : MonoBehaviour {

	public float countDuration = 0.5f;

	private float shownMoney;

	void Start () {
		ShowMoney(GameManager.money);
	}

	public void CountUpMoney (int amount) {
		// Stopping a running count first lets the new one start from the value mid-display, e.g.
		// 340 on the way from 200 to 500.
		StopAllCoroutines();
		StartCoroutine(CountToMoney());
	}

	public void CountDownMoney (int amount) {
		StopAllCoroutines();
		StartCoroutine(CountToMoney());
	}

	private IEnumerator CountToMoney () {
		float startMoney = shownMoney;
		for (float t = 0; t < countDuration; t += Time.deltaTime) {
			ShowMoney(Mathf.Lerp(startMoney, GameManager.money, t / countDuration));
			yield return null;
		}
		// Lands exactly on the money, because the loop ends before t reaches countDuration.
		ShowMoney(GameManager.money);
	}

	private void ShowMoney (float money) {
		shownMoney = money;
		GetComponentInChildren<Text>().text = string.Format("${0:n0}", (int)money);
	}
}
