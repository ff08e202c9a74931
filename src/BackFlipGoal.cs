/*
 * Drives one goal badge that counts down back flips. Update compares its own count to
 * BackFlipTrickHandler.flipsPerformed and catches up by one flip per frame, popping the badge each
 * time. InitializeGoal must set the target first. Reaching the target marks the badge done and
 * sets bfComplete on the Goals object.
 */
using UnityEngine;

public class BackFlipGoal : MonoBehaviour
{
    public Sprite completedBackground;
    
	private int goal;
	private int flipsPerformed;
	private bool isCompleted;
	private BackFlipTrickHandler trickHandler;
	
	
	
	private void Start() {
		trickHandler = GameObject.FindGameObjectWithTag("TrickManager").GetComponent<BackFlipTrickHandler>();
	}
    
	
	private void Update() {
		// Advancing one step per frame means two flips reported in the same frame animate on
		// consecutive frames.
		if (!isCompleted && trickHandler.flipsPerformed > flipsPerformed) {
			flipsPerformed++;

			if (flipsPerformed < goal) {
				GetComponent<Animator>().SetTrigger("Pop");

				SetText();
			} else if (flipsPerformed == goal) {
    			GetComponentInParent<AudioSource>().Play();
    			GetComponent<Animator>().SetTrigger("Pop");

				GetComponent<UnityEngine.UI.Image>().sprite = completedBackground;
				GetComponentInChildren<UnityEngine.UI.Text>().text = "DONE";
				isCompleted = true;
  
  				GameObject manager = GameObject.FindGameObjectWithTag("Goals");
				Goals goals = manager.GetComponent<Goals>();
				
				goals.bfComplete = true;
			}
		}
	}
	
	
	public void InitializeGoal(int amount) {
		goal = amount;

		SetText();
	}
	
	
	private void SetText() {
		// For a goal of 3 after one flip this shows "x2".
		int goalsLeft = goal - flipsPerformed;
		
		GetComponentInChildren<UnityEngine.UI.Text>().text = string.Format("x{0:n0}", goalsLeft);
	}			
}
