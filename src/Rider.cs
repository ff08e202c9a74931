using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rider : MonoBehaviour
{

    public int jointBreakForce;
    public int riderCollidedBreaksForce;
    public int bikeCollidedBreaksForce;
    
    public FixedJoint2D[] bikeConnections;

    private bool connectionsRemoved;

    // Use this for initialization
    void Start()
    {
        if (GameStateManager.gameState == GameStateManager.GameState.PLAY ||
            GameStateManager.gameState == GameStateManager.GameState.PLAY_COUNT_DOWN)
        {

            SetJointBreakForce(jointBreakForce);
            SetAudioListener();
        }
    }

    private void SetAudioListener()
    {
        AudioSource audio = GetComponent<AudioSource>();

        JointBreakDetection[] jbDetection = GetComponentsInChildren<JointBreakDetection>();

        foreach (JointBreakDetection j in jbDetection)
        {
            j.source = audio;
        }

    }

    public void SetJointBreakForce(float force)
    {
        Joint2D[] jointChildren = GetComponentsInChildren<Joint2D>();

        foreach (Joint2D j in jointChildren)
        {
            if (j.breakTorque != 100000f)
                j.breakForce = force;
        }

    }

    public void BreakBikeConnections()
    {

        if (!connectionsRemoved)
        {
            connectionsRemoved = true;
            StartCoroutine(BreakConnections());
        }
    }

    IEnumerator BreakConnections()
    {
        // need to wait 1 frame since OnJointBreak2D will be called 5 times for 5 different connections
        // e.g. rear wheel, front wheel, body + rider
        yield return new WaitForEndOfFrame();

        if (GameStateManager.gameState == GameStateManager.GameState.GAME_WON)
        {
            print("Breaking connections: already gameover");
            yield break;
        }

        if (GameStateManager.gameState == GameStateManager.GameState.GAME_OVER)
        {
            print("Breaking connections: already gameover");
            yield break;
        }

        GameStateManager.gameState = GameStateManager.GameState.GAME_OVER;
        // remove all connections from player to bike
        foreach (FixedJoint2D fj in bikeConnections)
        {
            // destroys all attached fixed joints from bike forcing rider to ragdoll
            Destroy(fj);
        }

        foreach (FixedJoint2D fj in GetComponentsInChildren<FixedJoint2D>())
        {
            // this loosens all joint connections of rider's body (rider falls to ragdoll)
            fj.frequency = 0.01f;
        }

        // change joint break forces of bike and rider pieces
        GameObject.FindGameObjectWithTag("Bike").GetComponent<BikeController>().SetJointBreakForce(bikeCollidedBreaksForce);
        GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>().SetJointBreakForce(riderCollidedBreaksForce);

        connectionsRemoved = true;

        // reveal game over screen after rider is broken apart
        GameObject.FindGameObjectWithTag("GameOver").GetComponent<GameOver>().RevealGameOverScreen();

        // stop Exhaust particles
        GameObject.FindGameObjectWithTag("Exhaust").GetComponent<ParticleSystem>().Stop();
    }
}
