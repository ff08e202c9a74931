/*
 * When this object collides with anything tagged Obstacles, tells the rider to break away from the
 * bike.
 */
using UnityEngine;

public class RiderObstacleCollisionDetection : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Obstacles"))
        {
            GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>().BreakBikeConnections();
        }
    }
}
