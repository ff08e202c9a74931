/*
 * Copies a bike's inspector price and upgrade cost into its GameManager record and, when a
 * BikeController sits on the same object, sets its driving stats from the upgrade levels. Each
 * stat blends linearly from its min to its max by upgrade level over 10, so level 0 gives the min
 * and level 10 the max.
 */
using UnityEngine;

public class BikeInformation : MonoBehaviour {

	public int uniqueBikeID;
	public string bikeName;
	public int price;
	public int upgradesTotalCost;

	public float minSpeed, maxSpeed;
	public float minTorque, maxTorque;
	public float minBreakTorque, maxBreakTorque;
	public float minBodyRotation, maxBodyRotation;
	public float minJointBreakForce, maxJointBreakForce;

	[HideInInspector]
	public GameManager.BikeData bikeData;

	// Runs before BikeController.Start, which builds the motors from these values
	void Awake () {
		bikeData = GameManager.gameManager.GetBikeData(uniqueBikeID);
		// Inspector values overwrite whatever the stored record held for price and upgrade cost.
		bikeData.price = price;
		bikeData.upgradesTotalCost = upgradesTotalCost;

		BikeController bike = GetComponent<BikeController>();
		if (bike != null) {
			// Example: engine level 4 with speeds 10 to 20 gives Lerp(10, 20, 0.4) = 14; Lerp
			// clamps, so a level above 10 still gives the max.
			bike.speed = Mathf.Lerp(minSpeed, maxSpeed, bikeData.engineUpgradeLevel / 10f);
			bike.torque = Mathf.Lerp(minTorque, maxTorque, bikeData.engineUpgradeLevel / 10f);
			bike.breakTorque = Mathf.Lerp(minBreakTorque, maxBreakTorque, bikeData.brakesUpgradeLevel / 10f);
			bike.bodyRotation = Mathf.Lerp(minBodyRotation, maxBodyRotation, bikeData.handlingUpgradeLevel / 10f);
			bike.jointBreakForce = Mathf.Lerp(minJointBreakForce, maxJointBreakForce, bikeData.armourUpgradeLevel / 10f);
		}
	}
}
