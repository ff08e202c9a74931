/*
 * Counts full rotations of the bike engine in the direction of decreasing z angle. Each one awards
 * pointsPerFlip, a quest increment and a queued "Front Flip" trick. The quarter flags must fill
 * from the top quadrant down, and any angle above 270 clears them.
 */
using UnityEngine;

public class FrontFlipTrickHandler : MonoBehaviour
{    
	
	[Range(0, 359)]
    public int angleThreshold;
    public int pointsPerFlip;
    public LayerMask obstaclesMask;
    public MoneyScore moneyScore;
	public TrickEventHandler trickHandler;
    
	private Transform target;
    private bool passed90;
    private bool passed180;
    private bool passed270;
	[HideInInspector] public int flipsPerformed;
    
	
	private void Start() {
		BikePartReferences references = GameObject.FindGameObjectWithTag("Bike").GetComponent<BikePartReferences>();
		target = references.bikeEngine.transform;
	}
	
	
	private void Update () {
		if (GameStateManager.gameState != GameStateManager.GameState.PLAY) {
			return;
		}

		UpdateRotation();
	}
    
	
	/// <summary>
	/// Example with angleThreshold 30: 250 sets passed270, 150 sets passed180, 60 sets passed90,
	/// and 20 completes the flip. A wrap from 0 to 359 clears the flags, so the turn must get below
	/// the threshold before wrapping.
	/// </summary>
	private void UpdateRotation() {
        float angle = target.rotation.eulerAngles.z;

        if (angle < angleThreshold && passed90 && passed180 && passed270) {
			CompletedRotation();
	        passed90 = false;
	        passed180 = false;
	        passed270 = false;
        }

        // Requires both higher quarters, so the flags fill only in the order 270, 180, 90.
        if (angle <= 90 && passed180 && passed270) {
            passed90 = true;
        }
        
		if (angle <= 180 && angle > 90 && passed270 && !passed90) {
            passed180 = true;
        }

        if (angle <= 270 && angle > 180) {
			passed270 = true;
        }
        
        if (angle > 270) {
            passed90 = false;
            passed180 = false;
            passed270 = false;
        }
	}
    
 
    private void CompletedRotation() {
		if (GameStateManager.gameState == GameStateManager.GameState.PLAY) {
			PerformedFlip();
		}
    }
 
 
    private void PerformedFlip() {
		GameManager.gameManager.IncrementCurrentQuestCount(QuestItem.QuestType.FRONT_FLIP.ToString(), 1);
        moneyScore.AddPoints(pointsPerFlip);
		trickHandler.AddToQueue("Front Flip", TrickEventHandler.TrickType.FRONT_FLIP);
		flipsPerformed++;
    }
}
