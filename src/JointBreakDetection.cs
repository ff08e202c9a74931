/*
 * When a joint on this object breaks, tells the rider to break away from the bike and plays the
 * assigned sound at a random pitch between 0.75 and 2.
 */
using UnityEngine;

public class JointBreakDetection : MonoBehaviour {

    public AudioSource source;

	private void OnJointBreak2D(Joint2D joint)
    {
        Rider rider = GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>();
        

        rider.BreakBikeConnections();

        if (source)
        {

            source.pitch = Random.Range(0.75f, 2f);
            source.Play();
        }
	}
}
