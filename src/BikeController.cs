/*
 * Drives a two-wheeled physics vehicle through the motors of its WheelJoint2D components. Input
 * arrives through the public Move and Rotate methods, which do nothing once the vehicle is broken
 * or the game is not in PLAY. They record flags in movementDirection and switch the rear wheel's
 * motor at once. Each physics step in PLAY then applies body torque from the rotation flags,
 * re-checks reverse against actual velocity, drives the exhaust and refreshes the direction sign.
 * In any other state both wheels are braked, and Start must run in PLAY or countdown for the
 * motors to be built.
 */
using UnityEngine;

public class BikeController : MonoBehaviour
{

    /// <summary>
    /// speed, torque and breakTorque are only read when InitializeMotors builds the motors, so
    /// changing them after Start has no effect on driving.
    /// </summary>
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float torque;
    [HideInInspector]
    public float breakTorque;
    [HideInInspector]
    public float bodyRotation;
    /// <summary>
    /// Applied to every child joint once, in Start.
    /// </summary>
    [HideInInspector]
    public float jointBreakForce;

    /// <summary>
    /// Multiplier on breakTorque for the rear wheel's braking motor; the front wheel brakes with
    /// breakTorque unscaled.
    /// </summary>
    public float rearWheelBrakingLoad;
    public WheelJoint2D rearWheelJoint;
    public WheelJoint2D frontWheelJoint;
    public Rigidbody2D bodyFrame;

    private bool isVehicleBroken;
    /// <summary>
    /// Prebuilt motor settings that the Set methods copy into rearWheelJoint.motor; JointMotor2D is
    /// a struct, so each assignment copies the values.
    /// </summary>
    private JointMotor2D motorForward;
    private JointMotor2D motorBackward;
    private JointMotor2D motorBraking;
    private JointMotor2D motorWaiting;
    private Exhaust exhaust;

    [HideInInspector]
    public MovementDirection movementDirection;

    /// <summary>
    /// Input flags plus a sign of travel: 1 for forward, -1 for backward, 0 for standing still.
    /// </summary>
    public struct MovementDirection
    {
        public bool isMovingForward;
        public bool isMovingBackward;
        public bool isRotateClockwise;
        public bool isRotateCounterClockwise;
        public bool isBoosting;
        public int movementDirection;

        /// <summary>
        /// The held keys decide the sign first, and when both are held, forward wins.
        /// </summary>
        public void UpdateMovementDirection(float targetVelocityX)
        {
            if (isMovingForward && !isMovingBackward)
            {
                movementDirection = 1;
            }
            else if (!isMovingForward && isMovingBackward)
            {
                movementDirection = -1;
            }
            else if (isMovingForward && isMovingBackward)
            {
                movementDirection = 1;
            }
            else if (!isMovingForward && !isMovingBackward)
            {
                // With no drive key held, the sign follows the body's horizontal velocity: 2.5
                // gives 1, 0 gives 0 and -0.3 gives -1.
                if (targetVelocityX > 0)
                {
                    movementDirection = 1;
                }
                else if (targetVelocityX == 0)
                {
                    movementDirection = 0;
                }
                else if (targetVelocityX < 0)
                {
                    movementDirection = -1;
                }
            }
        }
    }


    // Use this for initialization
    void Start()
    {
        // Outside PLAY and countdown nothing is set up, so the motors keep their default zero
        // values.
        if (GameStateManager.gameState == GameStateManager.GameState.PLAY ||
            GameStateManager.gameState == GameStateManager.GameState.PLAY_COUNT_DOWN)
        {
            SetJointBreakForce(jointBreakForce);
            movementDirection = new MovementDirection();
            exhaust = GetComponentInChildren<Exhaust>();
            InitializeMotors();
            // Starts with the light holding motor on the rear wheel.
            SetWaiting();
        }
    }

    private void InitializeMotors()
    {
        // Forward turns the wheel at negative motor speed and backward at positive;
        // BikeSoundManager negates jointSpeed so that forward reads as positive.
        motorForward = new JointMotor2D
        {
            maxMotorTorque = this.torque,
            motorSpeed = -speed
        };

        motorBackward = new JointMotor2D
        {
            maxMotorTorque = this.torque,
            motorSpeed = speed
        };

        motorBraking = new JointMotor2D
        {
            maxMotorTorque = this.breakTorque,
            motorSpeed = 0
        };

        // The front joint gets the full-strength braking motor here and keeps it; the Set methods
        // only switch its useMotor on or off.
        frontWheelJoint.motor = motorBraking;

        // motorBraking is then rebuilt for the rear wheel with scaled torque: breakTorque 500 and
        // a load of 0.6 give 300.
        motorBraking = new JointMotor2D
        {
            maxMotorTorque = this.breakTorque * rearWheelBrakingLoad,
            motorSpeed = 0
        };

        // Torque 1 at speed 0 barely resists rolling, so the bike can coast while no drive key is
        // held.
        motorWaiting = new JointMotor2D
        {
            maxMotorTorque = 1,
            motorSpeed = 0
        };
    }

    /// <summary>
    /// Sets the latch that makes every input method return early, then drops the drive to the
    /// holding motor.
    /// </summary>
    public void VehicleBroken()
    {
        isVehicleBroken = true;
        SetWaiting();
    }

    /// <summary>
    /// Sets the break force on every Joint2D under this object, wheel joints included; GoldenWall
    /// and Rider call it to change how easily the bike comes apart.
    /// </summary>
    public void SetJointBreakForce(float force)
    {
        Joint2D[] jointChildren = GetComponentsInChildren<Joint2D>();

        foreach (Joint2D j in jointChildren)
        {
            j.breakForce = force;
        }
    }


    void FixedUpdate()
    {

        // Outside PLAY, the countdown included, the bike is braked on every step, which holds it
        // in place.
        if (GameStateManager.gameState == GameStateManager.GameState.PLAY)
        {
            UpdateBodyRotation();
            UpdateMovement();
            // Refreshed every step so that, with no key held, the sign tracks the actual direction
            // of travel.
            movementDirection.UpdateMovementDirection(bodyFrame.velocity.x);
        }
        else
        {
            SetBraking();
        }
    }

    private void UpdateMovement()
    {
        // Holding reverse while still rolling right brakes first; once velocity.x reaches 0 or
        // below, the reverse motor takes over. Both checks read the same velocity, so only one of
        // them applies per step.
        if (movementDirection.isMovingBackward)
        {
            if (bodyFrame.velocity.x > 0)
            {
                SetBraking();

            }
        }

        if (movementDirection.isMovingBackward)
        {
            if (bodyFrame.velocity.x <= 0)
            {
                SetBackward();

            }
        }


        // The exhaust ramps up while forward is held and down otherwise.
        if (movementDirection.isMovingForward)
        {
            exhaust.UpdateParticles(true);
        }
        else
        {
            exhaust.UpdateParticles(false);
        }
    }

    /// <summary>
    /// Torque is added on each physics step while the flag is set; clockwise takes priority if both
    /// flags are set.
    /// </summary>
    private void UpdateBodyRotation()
    {
        if (movementDirection.isRotateClockwise)
        {
            bodyFrame.AddTorque(-bodyRotation);
        }
        else if (movementDirection.isRotateCounterClockwise)
        {
            bodyFrame.AddTorque(bodyRotation);
        }
    }

    /// <summary>
    /// Maps the arrow keys to the same public methods other input calls: right and left rotate, up
    /// and down drive.
    /// </summary>
    void HandleKeyboardInput()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            RotateClockwise(true);
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            RotateClockwise(false);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            RotateCounterClockwise(true);
        }

        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            RotateCounterClockwise(false);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            MoveBackward(true);
        }

        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            MoveBackward(false);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            MoveForward(true);
        }

        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            MoveForward(false);
        }

    }

    public void RotateClockwise(bool isDown)
    {
        if (isVehicleBroken || GameStateManager.gameState != GameStateManager.GameState.PLAY)
        {
            return;
        }

        movementDirection.isRotateClockwise = isDown;
    }

    public void RotateCounterClockwise(bool isDown)
    {
        if (isVehicleBroken || GameStateManager.gameState != GameStateManager.GameState.PLAY)
        {
            return;
        }

        movementDirection.isRotateCounterClockwise = isDown;
    }

    /// <summary>
    /// Pressing sets the flag and engages forward drive at once. Releasing falls back to reverse if
    /// that key is still held, and to the holding motor otherwise.
    /// </summary>
    public void MoveForward(bool isDown)
    {
        if (isVehicleBroken || GameStateManager.gameState != GameStateManager.GameState.PLAY)
        {
            return;
        }


        if (isDown)
        {
            movementDirection.isMovingForward = true;
            SetForward();
        }
        else
        {
            movementDirection.isMovingForward = false;

            if (movementDirection.isMovingBackward)
            {
                SetBackward();
            }
            else
            {
                SetWaiting();
            }
        }
    }

    /// <summary>
    /// Mirrors MoveForward: on release it falls back to forward if that key is still held.
    /// </summary>
    public void MoveBackward(bool isDown)
    {
        if (isVehicleBroken || GameStateManager.gameState != GameStateManager.GameState.PLAY)
        {
            return;
        }

        if (isDown)
        {
            movementDirection.isMovingBackward = true;
            SetBackward();
        }
        else
        {
            movementDirection.isMovingBackward = false;

            if (movementDirection.isMovingForward)
            {
                SetForward();
            }
            else
            {
                SetWaiting();
            }
        }
    }

    /// <summary>
    /// Only the rear wheel is driven; the front wheel's motor is switched off so it rolls freely.
    /// </summary>
    void SetForward()
    {
        rearWheelJoint.motor = motorForward;
        rearWheelJoint.useMotor = true;
        frontWheelJoint.useMotor = false;
    }

    void SetBackward()
    {
        rearWheelJoint.motor = motorBackward;
        rearWheelJoint.useMotor = true;
        frontWheelJoint.useMotor = false;
    }

    void SetWaiting()
    {
        // Does nothing if either wheel joint reference is null.
        if (rearWheelJoint != null && frontWheelJoint != null)
        {
            rearWheelJoint.useMotor = true;
            rearWheelJoint.motor = motorWaiting;
            frontWheelJoint.useMotor = false;
        }
    }

    /// <summary>
    /// Engages both wheels: the rear with the scaled braking motor and the front with the
    /// full-strength one set in InitializeMotors.
    /// </summary>
    void SetBraking()
    {
        if (rearWheelJoint != null && frontWheelJoint != null)
        {
            rearWheelJoint.useMotor = true;
            rearWheelJoint.motor = motorBraking;
            frontWheelJoint.useMotor = true;
        }
    }
}
