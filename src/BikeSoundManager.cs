/*
 * Plays the engine loop only during PLAY and bends its pitch with the rear wheel's spin, smoothed
 * over time; maxSpeed is read once from the controller in Start.
 */
using UnityEngine;

public class BikeSoundManager : MonoBehaviour
{
    public float minPitch;
    public float maxPitch;
    public float smoothTime;
    float gearSwitchPitchDropTo;

    public AudioSource engineSound;
    public AudioSource engineRevSound;
    public WheelJoint2D rearWheelJoint;

    public BikeController controller;

    float maxSpeed;
    float numberOfGears;
    float currentSpeedRef;
    /// <summary>
    /// speed is the smoothed wheel speed, and currentSpeedRef is the velocity state that SmoothDamp
    /// carries between frames.
    /// </summary>
    float speed;

    void Start()
    {
        maxSpeed = controller.speed;
    }


    void Update()
    {
        // stop sound
        if (GameStateManager.gameState != GameStateManager.GameState.PLAY && engineSound.isPlaying)
        {
            engineSound.Stop();
        }

        if (GameStateManager.gameState == GameStateManager.GameState.PLAY)
        {
            UpdateSingleGear();

            if (controller.movementDirection.isMovingForward && !controller.movementDirection.isMovingBackward)
            {
            }
        }

        // play sound
        if (GameStateManager.gameState == GameStateManager.GameState.PLAY
            && !engineSound.isPlaying)
        {
            engineSound.Play();
        }
    }

    // no gears - use this function
    private void UpdateSingleGear()
    {
        // Without a rear joint, the engine sound is stopped if it is playing.
        if (rearWheelJoint == null)
        {
            if (engineSound != null && !engineSound.isPlaying)
            {
                return;
            }

            engineSound.Stop();
            return;
        }

        // jointSpeed is negated so that forward drive reads as positive.
        speed = Mathf.SmoothDamp(speed, -rearWheelJoint.jointSpeed, ref currentSpeedRef, smoothTime);
        float speedPercentage = speed / maxSpeed;

        // A linear map with no clamp: min 0.8, max 2 and half of maxSpeed give 0.8 + 0.5 × 1.2 =
        // 1.4, and reversing gives values below minPitch.
        engineSound.pitch = minPitch + speedPercentage * (maxPitch - minPitch);
    }

}
