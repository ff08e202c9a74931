/*
 * Scores time spent with both wheels off the ground. On each play frame, CheckLanding casts a
 * short ray down from each wheel. It routes to Airing while neither ray finds ground and to
 * EndedAiring otherwise. Airing queues an "Airing!" trick once per airborne stretch and pays
 * points at pointsPerSecond through a fractional accumulator. The airedFromStart flag keeps the
 * airborne time before the bike first reaches ground from scoring.
 */
using UnityEngine;

public class AiringTrickHandler : MonoBehaviour
{ 
 
    public int pointsPerSecond;
    public float minSeconds;
    public float groundRaycastLength;
    public LayerMask obstaclesMask;
	public MoneyScore moneyScore;	
	public TrickEventHandler trickHandler;
	public bool drawDebugRays;

	private bool isAiring;
    private CircleCollider2D frontWheel;
    private CircleCollider2D rearWheel;
	/// <summary>
	/// Starts true, so the first ground contact only clears it; until then Airing returns without
	/// scoring.
	/// </summary>
	private bool airedFromStart = true;
	private float pointAccumulator;

	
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

        // True when an obstacle lies within the wheel radius plus groundRaycastLength straight
        // below the wheel centre, meaning the wheel is on or near ground.
        bool isFrontWheelAboveGround = Physics2D.Raycast(frontWheelPosition, Vector2.down, frontWheelLength, obstaclesMask);

        Vector3 rearWheelPosition = rearWheel.transform.position;
        float rearWheelLength = rearWheel.radius + groundRaycastLength;

        bool isRearWheelAboveGround = Physics2D.Raycast(rearWheelPosition, Vector2.down, rearWheelLength, obstaclesMask);

		if (drawDebugRays) {
            Debug.DrawRay(frontWheelPosition, Vector2.down * frontWheelLength, Color.red);
            Debug.DrawRay(rearWheelPosition, Vector2.down * rearWheelLength, Color.red);
		}

		if (!isFrontWheelAboveGround && !isRearWheelAboveGround) {
			if (GameStateManager.gameState == GameStateManager.GameState.PLAY) {
				Airing();
			} else {
				EndedAiring();	
			}
		} else if (isFrontWheelAboveGround || isRearWheelAboveGround) {
			EndedAiring();
		}
	}
	
	
	private void Airing() {
		if (airedFromStart) {
			return;
		}
		
		// It should initiate now
		if (!isAiring) {
			trickHandler.AddToQueue("Airing!", TrickEventHandler.TrickType.AIRING);
					
			isAiring = true;
		}
		
		// Keeps the fractional remainder across frames so low rates still pay: at 10 points per
		// second and 0.016 s frames, 0.16 is added each frame, and on the seventh frame 1.12 pays
		// 1 point and leaves 0.12.
		pointAccumulator += pointsPerSecond * Time.deltaTime;
		int points = (int) pointAccumulator;
		pointAccumulator -= points;
		
		moneyScore.AddPoints(points);
	}
	
	
	private void EndedAiring() {
		if (airedFromStart) {
			airedFromStart = false;

			print("Skipped airing from start");
			return;
		}
		
		// Runs on every frame a wheel is near ground, not only at the moment of landing.
		trickHandler.AiringEnded();

		isAiring = false;
	}
}
