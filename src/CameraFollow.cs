/*
 * Keeps the camera on the object tagged FollowTarget: Start snaps to it while keeping the camera's
 * own z, and each physics step eases x and y toward it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public float smoothDamp;
    public float offset;

    private Transform target;

	private float currentVerticalPosition;
	private float currentHorizontalPosition;
	private Vector3 position;

	// Use this for initialization
	void Start ()
    {
		target = GameObject.FindGameObjectWithTag("FollowTarget").transform;

        Vector3 initPosition = new Vector3(target.position.x, target.position.y, transform.position.z);
        transform.position = initPosition;
	}
	
	void FixedUpdate ()
    {
        // The smoothing time is smoothDamp times the step length, so 10 × 0.02 gives 0.2 s. offset
        // is added to the current x before easing, and the ref fields hold SmoothDamp's velocity
        // between steps.
        position.x = Mathf.SmoothDamp((transform.position.x + offset), target.position.x, ref currentHorizontalPosition, smoothDamp * Time.deltaTime);
        position.y = Mathf.SmoothDamp(transform.position.y, target.position.y, ref currentVerticalPosition, smoothDamp * Time.deltaTime);
        position.z = transform.position.z;

		transform.position = position;
	}
}
