// Stand-in for the Unity engine's 2D physics: not a physics engine. Bodies move by their velocity,
// wheel motors turn their wheels and roll the body along the ground, colliders are tested by
// their world bounds, and joints break only when host/ says so.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		/// <summary>
		/// Adds torque times the fixed step straight to angularVelocity, without dividing by the
		/// body's inertia as Unity does.
		/// </summary>
		public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal abstract void Bounds(out Vector2 min, out Vector2 max);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector3 c = transform.position;
			min = new Vector2(c.x - radius, c.y - radius);
			max = new Vector2(c.x + radius, c.y + radius);
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		/// <summary>
		/// The index is ignored and every call returns the same points, while Unity returns the
		/// path at that index.
		/// </summary>
		public Vector2[] GetPath(int index) { return points; }

		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector3[] world = points.Select(p => transform.TransformPoint(p)).ToArray();
			min = new Vector2(world.Min(p => p.x), world.Min(p => p.y));
			max = new Vector2(world.Max(p => p.x), world.Max(p => p.y));
		}
	}

	public struct JointMotor2D
	{
		public float motorSpeed, maxMotorTorque;
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}

	public class FixedJoint2D : Joint2D
	{
		public float frequency;
	}

	public class WheelJoint2D : Joint2D
	{
		public JointMotor2D motor;
		public bool useMotor;
		/// <summary>
		/// Gives the motor's set speed, not the measured speed of the wheel that Unity reports.
		/// </summary>
		public float jointSpeed { get { return useMotor ? motor.motorSpeed : 0; } }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		const float Touch = 0.01f;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders()
		{
			return Engine.Active<Collider2D>();
		}

		static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

		static bool Overlap(Collider2D a, Collider2D b)
		{
			a.Bounds(out Vector2 amin, out Vector2 amax);
			b.Bounds(out Vector2 bmin, out Vector2 bmax);
			return amin.x <= bmax.x + Touch && bmin.x <= amax.x + Touch && amin.y <= bmax.y + Touch && bmin.y <= amax.y + Touch;
		}

		public static bool IsTouchingLayers(Collider2D collider, int layerMask)
		{
			return Colliders().Any(c => c.gameObject != collider.gameObject && InMask(c, layerMask) && Overlap(collider, c));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var best = new RaycastHit2D { distance = float.PositiveInfinity };
			foreach (Collider2D c in Colliders().Where(c => InMask(c, layerMask)))
			{
				c.Bounds(out Vector2 min, out Vector2 max);
				float enter = 0, exit = distance;
				if (Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit) && enter < best.distance)
					best = new RaycastHit2D { collider = c, distance = enter };
			}
			return best;
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}

		// Stands for a joint giving way under a force past its breakForce.
		public static void Break(Joint2D joint)
		{
			GameObject g = joint.gameObject;
			Object.Destroy(joint);
			Engine.SendMessage(g, "OnJointBreak2D", joint);
		}

		// One fixed step: motors, movement, then the trigger and collision messages of new overlaps.
		public static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider2D> colliders = Colliders();
			foreach (WheelJoint2D j in Engine.Active<WheelJoint2D>())
			{
				Rigidbody2D body = j.GetComponent<Rigidbody2D>();
				if (!j.useMotor || j.connectedBody == null || body == null || body.isKinematic) continue;
				Transform wheel = j.connectedBody.transform;
				wheel.localRotation = Quaternion.Euler(0, 0, wheel.localRotation.z + j.motor.motorSpeed * dt);
				CircleCollider2D tyre = wheel.gameObject.GetComponent<CircleCollider2D>();
				if (tyre != null && colliders.Any(c => c.transform.root != wheel.root && Overlap(tyre, c)))
					body.velocity.x = -j.motor.motorSpeed * Mathf.Deg2Rad * tyre.radius;
			}
			foreach (Rigidbody2D b in Engine.Active<Rigidbody2D>())
			{
				if (b.isKinematic) continue;
				b.angularVelocity *= 1 - b.angularDrag * dt;
				// No gravity or contact response changes velocity here, unlike Unity, which pulls
				// dynamic bodies down and pushes overlapping ones apart.
				b.transform.position = b.transform.position + (Vector3)(b.velocity * dt);
				b.transform.rotation = Quaternion.Euler(0, 0, b.transform.rotation.z + b.angularVelocity * dt);
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int k = i + 1; k < colliders.Count; k++)
				{
					Collider2D a = colliders[i], b = colliders[k];
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
						Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
					}
					else
					{
						Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
						Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
					}
				}
			// Only enter messages are ever sent: pairs that stay or part send no stay or exit
			// messages, as Unity's would.
			touching = now;
		}
	}
}
