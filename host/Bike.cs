// The bike prefab: frame, wheels on wheel joints, exhaust and a rider on fixed joints.
using UnityEngine;

public static partial class Scenes
{
	// A prefab template (outside every scene) of a bike with the given BikeInformation values.
	public static GameObject BikePrefab(int uniqueBikeID, string bikeName, int price, int upgradesTotalCost)
	{
		return Engine.Template(() =>
		{
			// Frame: its origin 1 above the ground when the wheels (radius 0.5) stand on it.
			GameObject bike = Obj("Bike", (GameObject)null, typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(BikeController),
				typeof(BikePartReferences), typeof(BikeInformation), typeof(BikeSoundManager), typeof(JointBreakDetection));
			bike.tag = "Bike";
			// The frame's collider is a box from x -1 to 1 and y 0 to 0.5 in the frame's own
			// space, so its lower edge lies on the frame origin, 0.5 above the wheel centres.
			bike.GetComponent<PolygonCollider2D>().points = Box(-1, 0, 1, 0.5f);
			var info = bike.GetComponent<BikeInformation>();
			info.uniqueBikeID = uniqueBikeID; info.bikeName = bikeName; info.price = price; info.upgradesTotalCost = upgradesTotalCost;
			// Each stat is a min and max pair, and in every pair here the min is below the max.
			info.minSpeed = 800; info.maxSpeed = 1600;
			info.minTorque = 200; info.maxTorque = 600;
			info.minBreakTorque = 300; info.maxBreakTorque = 1000;
			info.minBodyRotation = 300; info.maxBodyRotation = 600;
			info.minJointBreakForce = 3000; info.maxJointBreakForce = 10000;

			var control = bike.GetComponent<BikeController>();
			control.bodyFrame = bike.GetComponent<Rigidbody2D>();
			control.rearWheelBrakingLoad = 0.5f;
			// The wheels sit at local x -1 and 1, under the two ends of the frame box. The out
			// parameters keep the tyre colliders, which go into BikePartReferences at the end.
			control.rearWheelJoint = Wheel(bike, "RearWheel", -1, out CircleCollider2D rear);
			control.frontWheelJoint = Wheel(bike, "FrontWheel", 1, out CircleCollider2D front);

			var sound = bike.GetComponent<BikeSoundManager>();
			// AddComponent makes a new AudioSource on each call, so the engine sound and the rev
			// sound are two separate sources on the same frame object.
			sound.engineSound = bike.AddComponent<AudioSource>(); sound.engineRevSound = bike.AddComponent<AudioSource>();
			sound.minPitch = 0.8f; sound.maxPitch = 2; sound.smoothTime = 0.3f;
			// The sound manager gets the controller's rear joint rather than its own. This needs
			// the Wheel calls above to have filled control.rearWheelJoint first.
			sound.rearWheelJoint = control.rearWheelJoint; sound.controller = control;

			GameObject exhaust = Obj("Exhaust", bike, typeof(ParticleSystem), typeof(Exhaust));
			exhaust.tag = "Exhaust";
			// The exhaust sits at local (-1.2, 0.2), just behind the rear end of the frame box at
			// x -1.
			exhaust.transform.localPosition = new Vector3(-1.2f, 0.2f);
			var e = exhaust.GetComponent<Exhaust>();
			e.minimumEmissionRate = 5; e.maximumEmissionRate = 50; e.emissionGainRate = 100; e.emissionLossRate = 50;
			Obj("FollowTarget", bike).tag = "FollowTarget";

			GameObject rider = Obj("Rider", bike, typeof(Rider), typeof(AudioSource));
			rider.tag = "Rider";
			var r = rider.GetComponent<Rider>();
			r.jointBreakForce = 2000; r.riderCollidedBreaksForce = 50; r.bikeCollidedBreaksForce = 500;
			// The body and legs are fixed to the frame and together make up bikeConnections. The
			// head is fixed to the body's Rigidbody2D instead, so it is not one of those
			// connections.
			FixedJoint2D body = Part(rider, "RiderBody", -0.2f, 1, control.bodyFrame);
			r.bikeConnections = new[] { body, Part(rider, "RiderLegs", 0, 0.6f, control.bodyFrame) };
			// Part returns the joint, and .gameObject gets back to the head object so a collider
			// and the collision script can be added to it.
			GameObject head = Part(rider, "RiderHead", -0.1f, 1.8f, body.GetComponent<Rigidbody2D>()).gameObject;
			head.AddComponent<CircleCollider2D>().radius = 0.3f;
			head.AddComponent<RiderObstacleCollisionDetection>();

			var parts = bike.GetComponent<BikePartReferences>();
			parts.riderHead = head.transform; parts.frontWheel = front; parts.rearWheel = rear; parts.bikeEngine = control.bodyFrame;
			return bike;
		});
	}

	public static Vector2[] Box(float x0, float y0, float x1, float y1)
	{
		// The corners run counter-clockwise from (x0, y0) when x0 < x1 and y0 < y1. For example,
		// Box(-1, 0, 1, 0.5f) gives (-1,0), (1,0), (1,0.5), (-1,0.5).
		return new[] { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x1, y1), new Vector2(x0, y1) };
	}

	static WheelJoint2D Wheel(GameObject bike, string name, float x, out CircleCollider2D tyre)
	{
		GameObject wheel = Obj(name, bike, typeof(Rigidbody2D), typeof(CircleCollider2D));
		// The wheel's centre is 0.5 below the frame origin and at x, relative to the frame.
		wheel.transform.localPosition = new Vector3(x, -0.5f);
		tyre = wheel.GetComponent<CircleCollider2D>();
		// The joint goes on the frame, with the wheel as its connectedBody. So a bike with two
		// wheels carries two WheelJoint2D components on the one frame object.
		var joint = bike.AddComponent<WheelJoint2D>();
		joint.connectedBody = wheel.GetComponent<Rigidbody2D>();
		return joint;
	}

	static FixedJoint2D Part(GameObject rider, string name, float x, float y, Rigidbody2D connectedTo)
	{
		// Each rider part gets a JointBreakDetection next to its joint, as the frame has one too.
		GameObject part = Obj(name, rider, typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(JointBreakDetection));
		part.transform.localPosition = new Vector3(x, y);
		var joint = part.GetComponent<FixedJoint2D>();
		joint.connectedBody = connectedTo;
		return joint;
	}
}
