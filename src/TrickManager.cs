/*
 * Component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class TrickManager : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
