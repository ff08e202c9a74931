/*
 * Writes an objective's amount into its label in one of three formats.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveItem : MonoBehaviour {

	public Text amountText;
 
	public void InitializeTimable(float seconds) {
		// Seconds are rounded to tenths and the last digit split off: 12.34 gives 123 and "12.3s",
		// while 0.4 gives 4 and "0.4s".
		string s = Mathf.Round (seconds * 10).ToString ();
		
		string lhs = s.Substring (0, s.Length - 1).Equals (string.Empty) ? "0" : s.Substring (0, s.Length - 1);
		string rhs = s [s.Length - 1] + "";
		
		s = lhs + "." + rhs;
		amountText.text = s + "s";
	}

	public void InitializeRepeatable(float times) {
		amountText.text = "x" + times;
	}

	public void InitializeMoney(float amount) {
		amountText.text = String.Format("{0:n0}", amount);
	}
}
