/*
 * Forwards press and release states from on-screen buttons to the BikeController on the object
 * tagged "Bike", found once in Start; each handler passes isDown straight through.
 */
using UnityEngine;

public class ControllButtons : MonoBehaviour
{
    private BikeController controller;
    
	private void Start() {
		GameObject bike = GameObject.FindGameObjectWithTag("Bike");
        controller = bike.GetComponent<BikeController>();
	}
	
	public void  RotateClockwise(bool isDown) {
		controller.RotateClockwise(isDown);
	}
	
	public void  RotateCounterClockwise(bool isDown) {
        controller.RotateCounterClockwise(isDown);
	}
	
	public void  MoveForward(bool isDown) {
        controller.MoveForward(isDown);
	}
	
	public void  MoveBackward(bool isDown) {
        controller.MoveBackward(isDown);
	}
}
