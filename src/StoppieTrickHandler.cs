/*
 * Scores stoppies, riding on the front wheel with the rear wheel lifted. Each play frame,
 * IsDoingStoppie tests pose and speed, and Update times how long the pose holds. After
 * minTimeThreshold, Update queues the trick once and pays pointsPerSecond through a fractional
 * accumulator. When the pose breaks, a long enough stoppie reports its duration in seconds to the
 * quest count, and the timer and flag reset.
 */
using UnityEngine;

public class StoppieTrickHandler : MonoBehaviour {

	public float minDistanceThreshold;	// How far in the air should the rear wheel be?
	public float groundedWheelMinDistance;
	public float minTimeThreshold;
	public float minSpeedThreshold;
	public int pointsPerSecond;
	public LayerMask obstaclesMask;
    public MoneyScore moneyScore;
    public TrickEventHandler trickHandler;
    public bool showDebugRays;

	private float pointAccumulator;
	private float duration;
	[HideInInspector] public bool stoppieInitiated;
	private CircleCollider2D frontWheel;
	private CircleCollider2D rearWheel;
	private Rigidbody2D bikeEngine;
	private PolygonCollider2D[] bikeParts;
	


	private void Start() {
		GameObject bike = GameObject.FindGameObjectWithTag("Bike");
		BikePartReferences references = bike.GetComponent<BikePartReferences>();
		
		frontWheel = references.frontWheel;
		rearWheel = references.rearWheel;
		bikeEngine = references.bikeEngine;
		bikeParts = references.bikeParts;
	}
	
	
	private void Update() {
		if (GameStateManager.gameState != GameStateManager.GameState.PLAY) {
			return;
		}

		// Example with minTimeThreshold 0.5 and pointsPerSecond 20 at 60 frames per second:
		// nothing is paid for the first 30 frames, then each frame adds about 0.33 and a whole
		// point is paid roughly every third frame.
		if (IsDoingStoppie()) {
			duration += Time.deltaTime;

			if (duration >= minTimeThreshold) {

				if (!stoppieInitiated) {
			    	trickHandler.AddToQueue("Stoppie!", TrickEventHandler.TrickType.STOPPIE);
					stoppieInitiated = true;
				}

				AccumulatePoints();
			}
		} else {
			if (duration >= minTimeThreshold) {
				GameManager.gameManager.IncrementCurrentQuestCount(QuestItem.QuestType.STOPPIE.ToString(), duration);
			}

			duration = 0;
			
			// Called on every frame without a stoppie, not only when one ends.
			trickHandler.StoppieEnded();
			
			stoppieInitiated = false;
		}
	}
	
	
	private void AccumulatePoints() {
		// The remainder is never cleared, so a fraction left from one stoppie carries into the
		// next.
		pointAccumulator += pointsPerSecond * Time.deltaTime;
		int points = (int) pointAccumulator;
		pointAccumulator -= points;
		
		moneyScore.AddPoints(points);
	}

	
	/// <summary>
	/// True only when the front wheel touches ground or has it within groundedWheelMinDistance, the
	/// rear wheel and every body part are clear of contact, and nothing lies within rear radius
	/// plus minDistanceThreshold below the rear wheel. Horizontal speed must also exceed
	/// minSpeedThreshold in either direction.
	/// </summary>
	private bool IsDoingStoppie() {
        float length = frontWheel.radius + groundedWheelMinDistance;
        Vector2 wheelPosition = frontWheel.gameObject.transform.position;
        RaycastHit2D groundedHit = Physics2D.Raycast(wheelPosition, Vector2.down, length, obstaclesMask);

		if (showDebugRays) {
			Debug.DrawRay (wheelPosition, Vector3.down * length, Color.red);
		}

        bool isGrounded = Physics2D.IsTouchingLayers(frontWheel, obstaclesMask);
        bool isBikeBodyTouchingGround = false;

 		foreach (PolygonCollider2D part in bikeParts) {
            if (Physics2D.IsTouchingLayers(part, obstaclesMask)) {
                isBikeBodyTouchingGround = true;
                break;
            }
        }

        float groundedRayDistance = rearWheel.radius + minDistanceThreshold;
        Vector2 rayPosition = rearWheel.gameObject.transform.position;

		if (showDebugRays) {
			Debug.DrawRay (rayPosition, Vector3.down * groundedRayDistance, Color.red);
		}

        if (!Physics2D.IsTouchingLayers(rearWheel, obstaclesMask) && (groundedHit || isGrounded) && GameStateManager.gameState == GameStateManager.GameState.PLAY && !isBikeBodyTouchingGround) {
            RaycastHit2D hit = Physics2D.Raycast(rayPosition, Vector2.down, groundedRayDistance, obstaclesMask);
            
			if (!hit) {
				// The absolute value lets a stoppie count while rolling backward too.
				float speed = Mathf.Abs(bikeEngine.velocity.x);
				
				if (speed > minSpeedThreshold) {
					return true;
				}
			}
        }

        return false;
	}
}
