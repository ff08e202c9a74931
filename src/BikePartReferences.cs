/*
 * Holds Inspector-set references to a bike's rider head, wheels and engine body;
 * InitializeReferences fills bikeParts with every PolygonCollider2D on this object or its
 * children.
 */
using UnityEngine;

public class BikePartReferences : MonoBehaviour {
	public Transform riderHead;
	public CircleCollider2D frontWheel;
	public CircleCollider2D rearWheel;
	public Rigidbody2D bikeEngine;
	public PolygonCollider2D[] bikeParts;
	
	public void InitializeReferences () {
		bikeParts = GetComponentsInChildren<PolygonCollider2D>();
		print("BikePartReferences: Initialized.");
	}
}
