/*
 * Detects perfect landings, where both wheels come within ray reach of ground in the same frame
 * after the bike was airborne. Each play frame, CheckLanding combines a downward ray and a contact
 * test per wheel and updates hoverStates. isPerfectLanding stays true from first ground contact
 * until both rays miss again, so at most one perfect landing is paid per landing. The first
 * qualifying landing of the level is skipped.
 */
using UnityEngine;

public class LandingTrickHandler : MonoBehaviour {
	public int perfectLandingPoints;
    public float groundRaycastLength;
    public LayerMask obstaclesMask;
    public MoneyScore moneyScore;
    public TrickEventHandler trickHandler;
    public bool drawDebugRays;

	[HideInInspector] public int landingCount;
    
    private bool landedFromStart;
    private HoverStates hoverStates;
    private CircleCollider2D frontWheel;
    private CircleCollider2D rearWheel;
    
    private struct HoverStates {
        public bool isGrounded;
        public bool isPerfectLanding;
    }




	private void Start() {
		GameObject bike = GameObject.FindGameObjectWithTag("Bike");
		BikePartReferences references = bike.GetComponent<BikePartReferences>();
		
		frontWheel = references.frontWheel;
        rearWheel = references.rearWheel;
	}
	
	
	private void Update() {
		if (GameStateManager.gameState != GameStateManager.GameState.PLAY) {
			return;
		}

		CheckLanding();
	}




	private void CheckLanding() {
		Vector3 frontWheelPosition = frontWheel.transform.position;
        float frontWheelLength = frontWheel.radius + groundRaycastLength;

        // True when ground lies within the wheel radius plus groundRaycastLength below the wheel
        // centre.
        bool isFrontWheelAboveGround = Physics2D.Raycast(frontWheelPosition, Vector2.down, frontWheelLength, obstaclesMask);

        Vector3 rearWheelPosition = rearWheel.transform.position;
        float rearWheelLength = rearWheel.radius + groundRaycastLength;

        bool isRearWheelAboveGround = Physics2D.Raycast(rearWheelPosition, Vector2.down, rearWheelLength, obstaclesMask);

		if (drawDebugRays) {
            Debug.DrawRay(frontWheelPosition, Vector2.down * frontWheelLength, Color.red);
            Debug.DrawRay(rearWheelPosition, Vector2.down * rearWheelLength, Color.red);
		}
		
		// Unlike the rays, these need actual collider contact.
		bool isFrontWheelTouchingObstacle = Physics2D.IsTouchingLayers(frontWheel, obstaclesMask);
		bool isRearWheelTouchingObstacle = Physics2D.IsTouchingLayers(rearWheel, obstaclesMask);

        // Nothing is touching above ground
        if (!isFrontWheelAboveGround && !isRearWheelAboveGround) {
            // Both rays missing re-arms detection for the next landing.
            hoverStates.isGrounded = false;
            hoverStates.isPerfectLanding = false;
            return;
        }

        // Only one wheel is above ground and the corresponding one is straight up and down
        if ((isRearWheelAboveGround && isRearWheelTouchingObstacle && !isFrontWheelAboveGround) ||
               (isFrontWheelAboveGround && isFrontWheelTouchingObstacle && !isRearWheelAboveGround)) {

            // Touching down on one wheel first sets the flag without paying, so the second wheel
            // arriving later does not count as perfect.
            hoverStates.isGrounded = false;
            hoverStates.isPerfectLanding = true;
            return;
        }  
        
        // Perfect Landing only one wheel at a time
        if ((isFrontWheelTouchingObstacle || isRearWheelTouchingObstacle) && isFrontWheelAboveGround && isRearWheelAboveGround && !hoverStates.isPerfectLanding) {
            // Example: last frame both rays missed; this frame both hit and the rear wheel
            // touches, so this pays. Had the rear wheel landed alone a frame earlier, the branch
            // above would already have set isPerfectLanding.
            PerfectLanding();

            hoverStates.isPerfectLanding = true;
            hoverStates.isGrounded = true;
            return;
        }

        // Grounded, but not a perfect landing
        if (isFrontWheelAboveGround && isRearWheelAboveGround) {
            hoverStates.isGrounded = true;
            return;
        }
	}
    
  
    private void PerfectLanding() {
        // The first qualifying landing only sets this flag, so the bike settling onto ground at
        // the start pays nothing.
        if (!landedFromStart) {
            landedFromStart = true;
        } else {
			GameManager.gameManager.IncrementCurrentQuestCount(QuestItem.QuestType.PERFECT_LANDING.ToString(), 1);
		    trickHandler.AddToQueue("Perfect Landing!", TrickEventHandler.TrickType.PERFECT_LANDING);
			moneyScore.AddPoints(perfectLandingPoints);
			// Public count that other scripts can read.
			landingCount++;
		}
    }
}
