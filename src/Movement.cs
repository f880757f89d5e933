using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One pair per axle. The colliders are the physics wheels; the Transforms are the visuals that
/// follow them.
/// </summary>
[System.Serializable]
public class WheelInfos
{
    //Determine left and right wheel separately for when tracks is selected
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;

    public Transform leftCollider;
    public Transform rightCollider;

    public bool steering;
}

/// <summary>
/// Four branches: tracks and wheels, each either under player control or parked with a brake held.
/// </summary>
public class Movement : MonoBehaviour
{
    //Wheel info comes from custom weapon creation, or default tank wheels which makeup the tank model
    public List<WheelInfos> wheelInfos;

    //Track info is when user has selected "Tracks" as their tracks, it uses the diferent physics for tracks
    public List<WheelInfos> trackInfos;

    public float maxSteeringAngle;

    private float brakeStrength;

    //reference to tank initialization script
    private Initialization tank;

    //Variables used in the checks to see if speed is being accumulated
    private float maxSpeed;
    private float acceleration;

    void Start()
    {
        tank = gameObject.GetComponent<Initialization>();
        // Brakes scale with acceleration: handbrake 2x, idle wheels 1x, idle tracks 0.5x.
        brakeStrength = tank.acceleration * 2;
    }

    public void FixedUpdate()
    {
        // Speed is the sum of the absolute axis values (Manhattan), not the magnitude: (3,0,4)
        // gives 7, not 5. maxSpeed and the spread are tuned to this measure.
        tank.velocity = Mathf.Abs(gameObject.GetComponent<Rigidbody>().velocity.x) + Mathf.Abs(gameObject.GetComponent<Rigidbody>().velocity.y) + Mathf.Abs(gameObject.GetComponent<Rigidbody>().velocity.z);

        acceleration = tank.acceleration;
        maxSpeed = tank.maxSpeed;
        maxSteeringAngle = tank.turnRate;

        //Check if player userr and player is withing playable limits, and if their tank does not have Tracks as their tracks
        if (tank.isPlayer && tank.healthCurrent > 0 && !tank.paused && tank.tracks != Initialization.TrackParts.wheels)
        {
            // The track branch is skid steering: A/D spin the two sides in opposite directions
            // instead of setting a steer angle.
            foreach (WheelInfos wheelInfo in trackInfos)
            {
                float left = 0.0f;
                float right = 0.0f;

                //Check if A or D are being pressed, as these turn the tnak with tracks
                if (Input.GetKey("a"))
                {
                    if(wheelInfo.leftWheel.isGrounded && wheelInfo.rightWheel.isGrounded)
                    {
                        // A small upward push while turning on the ground, applied once per track
                        // pair each step, helps the tracks pivot instead of gripping.
                        gameObject.GetComponent<Rigidbody>().AddForce(transform.up * .025f, ForceMode.VelocityChange);
                    }
                    left = -acceleration;
                    right = acceleration;
                }
                else if (Input.GetKey("d"))
                {
                    if (wheelInfo.leftWheel.isGrounded && wheelInfo.rightWheel.isGrounded)
                    {
                        gameObject.GetComponent<Rigidbody>().AddForce(transform.up * .025f, ForceMode.VelocityChange);
                    }
                    left = acceleration;
                    right = -acceleration;
                }

                //Check if W or S are pressed for moving forward and backwards, these are stackable with AD
                if (Input.GetKey("w") || Input.GetKey("s"))
                {
                    if (Input.GetKey("w"))
                    {
                        // W stacks with A/D: with A, left becomes 0 and right 2*acceleration, then
                        // it is clamped to acceleration below.
                        left += acceleration;
                        right += acceleration;
                    }

                    else if (Input.GetKey("s"))
                    {
                        // Reverse is weaker, at 75% of forward.
                        left -= acceleration * 0.75f;
                        right -= acceleration * 0.75f;
                    }
                }
                



                //Reset brake variable, and acceleration direction when not being pressed
                if (!Input.GetKey("w") && !Input.GetKey("a") && !Input.GetKey("s") && !Input.GetKey("d"))
                {
                    left = 0;
                    right = 0;
                    //Manual brake strength affected by acceleration, and default brakes used on each wheel
                    wheelInfo.leftWheel.brakeTorque = (brakeStrength/4);
                    wheelInfo.rightWheel.brakeTorque = (brakeStrength/4);
                }

                //When handbrake is pressed return to 0
                if (Input.GetKey("space"))
                {
                    wheelInfo.leftWheel.motorTorque = 0;
                    wheelInfo.rightWheel.motorTorque = 0;
                    //Kept at 0 through the speed check below
                    left = 0;
                    right = 0;
                    // The handbrake is written after the idle brake and overrides it.
                    wheelInfo.leftWheel.brakeTorque = brakeStrength;
                    wheelInfo.rightWheel.brakeTorque = brakeStrength;
                }
                //Stops brake if wheels are manually spun
                else if (Input.GetKey("w") || Input.GetKey("a") || Input.GetKey("s") || Input.GetKey("d"))
                {
                    wheelInfo.leftWheel.brakeTorque = 0;
                    wheelInfo.rightWheel.brakeTorque = 0;
                }

                //If user input is greater than max acceleration, set it back to max acceleration
                if (left > acceleration)
                {
                    left = acceleration;
                }
                else if (left < -acceleration)
                {
                    left = -acceleration;
                }
                if (right > acceleration)
                {
                    right = acceleration;
                }
                else if (right < -acceleration)
                {
                    right = -acceleration;
                }

                //If user is not exceding max speed
                if (tank.velocity < maxSpeed)
                {
                    //Motor torque applied to both the visual tracks, and the colliders which pushes the tank model
                    wheelInfo.leftWheel.motorTorque = left;
                    wheelInfo.rightWheel.motorTorque = right;
                }
                else
                {
                    //air drag naturally slows the tank if it exceeds its max speed
                    wheelInfo.leftWheel.motorTorque = 0;
                    wheelInfo.rightWheel.motorTorque = 0;
                }

                Vector3 position;
                Quaternion rotation;

                //Turning the colliders according to the visual track wheels
                wheelInfo.leftWheel.GetWorldPose(out position, out rotation);
                Vector3 posRight;
                Quaternion rotRight;
                wheelInfo.rightWheel.GetWorldPose(out posRight, out rotRight);

                // Visuals are copied from the physics pose every step, in every branch, so they
                // never lag the colliders.
                wheelInfo.leftCollider.position = position;
                wheelInfo.leftCollider.rotation = rotation;
                wheelInfo.rightCollider.position = posRight;
                wheelInfo.rightCollider.rotation = rotRight;
            }
        }

        //Check if userr and player is withing playable limits, and if user has selected "Tires" as their tracks
        else if (tank.isPlayer && tank.healthCurrent > 0 && !tank.paused && tank.tracks == Initialization.TrackParts.wheels)
        {
            //This is a basic normal wheel system, there is no accumulating speed through turning

            foreach (WheelInfos wheelInfo in wheelInfos)
            {
                //If user is holding W, spin the wheels forward at the max acceleration
                if (Input.GetKey("w"))
                {
                    // Steering does not change the speed check, and the cap applies both forward
                    // and reverse.
                    if (tank.velocity < maxSpeed)
                    {
                        wheelInfo.leftWheel.motorTorque = acceleration;
                        wheelInfo.rightWheel.motorTorque = acceleration;
                    }
                    else
                    {
                        wheelInfo.leftWheel.motorTorque = 0;
                        wheelInfo.rightWheel.motorTorque = 0;
                    }
                }
                //If user is holding S, spin the wheels backwards at the max acceleration
                else if (Input.GetKey("s"))
                {
                    if (tank.velocity < maxSpeed)
                    {
                        wheelInfo.leftWheel.motorTorque = -acceleration;
                        wheelInfo.rightWheel.motorTorque = -acceleration;
                    }
                    else
                    {
                        wheelInfo.leftWheel.motorTorque = 0;
                        wheelInfo.rightWheel.motorTorque = 0;
                    }
                }
                else
                {
                    wheelInfo.leftWheel.motorTorque = 0;
                    wheelInfo.rightWheel.motorTorque = 0;
                    //Manual brake strength affected by acceleration, and default brakes used on each wheel
                    wheelInfo.leftWheel.brakeTorque = (brakeStrength/2);
                    wheelInfo.rightWheel.brakeTorque = (brakeStrength/2);
                }
                
                //Check if the wheels are steering wheels - if not, will not take input
                if (wheelInfo.steering)
                {
                    //If A or D are pressed, it will set the steerAngle to the left (max negative) or right (max positive)
                    if (Input.GetKey("a"))
                    {
                        wheelInfo.leftWheel.steerAngle = -maxSteeringAngle;
                        wheelInfo.rightWheel.steerAngle = -maxSteeringAngle;
                    }
                    else if (Input.GetKey("d"))
                    {
                        wheelInfo.leftWheel.steerAngle = maxSteeringAngle;
                        wheelInfo.rightWheel.steerAngle = maxSteeringAngle;
                    }
                    //If they are not pressed, reset steering angle to 0
                    else
                    {
                        wheelInfo.leftWheel.steerAngle = 0;
                        wheelInfo.rightWheel.steerAngle = 0;
                    }
                }

                //When handbrake is pressed return to 0
                if (Input.GetKey("space"))
                {
                    wheelInfo.leftWheel.motorTorque = 0;
                    wheelInfo.rightWheel.motorTorque = 0;
                    wheelInfo.leftWheel.brakeTorque = brakeStrength;
                    wheelInfo.rightWheel.brakeTorque = brakeStrength;
                }
                //Stops brake if wheels are manually spun
                else if (Input.GetKey("w") || Input.GetKey("s"))
                {
                    wheelInfo.leftWheel.brakeTorque = 0;
                    wheelInfo.rightWheel.brakeTorque = 0;
                }

                Vector3 pos;
                Quaternion rot;
                wheelInfo.leftWheel.GetWorldPose(out pos, out rot);
                Vector3 posRight;
                Quaternion rotRight;
                wheelInfo.rightWheel.GetWorldPose(out posRight, out rotRight);

                //Visual wheels to align to physics wheels
                wheelInfo.leftCollider.position = pos;
                wheelInfo.leftCollider.rotation = rot;
                wheelInfo.rightCollider.position = posRight;
                wheelInfo.rightCollider.rotation = rotRight;


            }
        }

        else if(!tank.isDead && tank.tracks != Initialization.TrackParts.wheels)
        {
            foreach (WheelInfos wheelInfo in trackInfos)
            {
                wheelInfo.leftWheel.motorTorque = 0;
                wheelInfo.rightWheel.motorTorque = 0;
                wheelInfo.leftWheel.brakeTorque = (brakeStrength/2);
                wheelInfo.rightWheel.brakeTorque = (brakeStrength/2);

                Vector3 position;
                Quaternion rotation;

                wheelInfo.leftWheel.GetWorldPose(out position, out rotation);
                Vector3 posRight;
                Quaternion rotRight;
                wheelInfo.rightWheel.GetWorldPose(out posRight, out rotRight);

                wheelInfo.leftCollider.position = position;
                wheelInfo.leftCollider.rotation = rotation;
                wheelInfo.rightCollider.position = posRight;
                wheelInfo.rightCollider.rotation = rotRight;
            }
        }
        else if (!tank.isDead && tank.tracks == Initialization.TrackParts.wheels)
        {
            foreach (WheelInfos wheelInfo in wheelInfos)
            {
                wheelInfo.leftWheel.motorTorque = 0;
                wheelInfo.rightWheel.motorTorque = 0;
                wheelInfo.leftWheel.brakeTorque = (brakeStrength/2);
                wheelInfo.rightWheel.brakeTorque = (brakeStrength/2);

                Vector3 pos;
                Quaternion rot;
                wheelInfo.leftWheel.GetWorldPose(out pos, out rot);
                Vector3 posRight;
                Quaternion rotRight;
                wheelInfo.rightWheel.GetWorldPose(out posRight, out rotRight);

                wheelInfo.leftCollider.position = pos;
                wheelInfo.leftCollider.rotation = rot;
                wheelInfo.rightCollider.position = posRight;
                wheelInfo.rightCollider.rotation = rotRight;
            }
        }
    }

    /// <summary>
    /// Only the wheel set matching the current tracks choice is destroyed; FixedUpdate leaves
    /// both sets alone once the tank is dead.
    /// </summary>
    public void DestoryWheels()
    {
        if (tank.tracks != Initialization.TrackParts.wheels)
        {
            foreach (WheelInfos wheelInfo in trackInfos)
            {
                Destroy(wheelInfo.leftWheel.gameObject);
                Destroy(wheelInfo.rightWheel.gameObject);
            }
        }
        else
        {
            foreach (WheelInfos wheelInfo in wheelInfos)
            {
                Destroy(wheelInfo.leftWheel.gameObject);
                Destroy(wheelInfo.rightWheel.gameObject);
            }
        }
    }

    /// <summary>
    /// Stays false from the first damaging contact until some contact ends, so a resting collision
    /// cannot deal damage every step.
    /// </summary>
    private bool collisionStutter = true;

    void OnCollisionEnter(Collision collision)
    {
        //If a tank goes at a certain velocity threshold, it will receive fall or collision damage
        float damage = ((Mathf.Abs(collision.relativeVelocity.x) + Mathf.Abs(collision.relativeVelocity.y) + Mathf.Abs(collision.relativeVelocity.z))/tank.maxSpeed - tank.damageThreshold) * tank.healthMax;

        //Only will work on collsision enter, exit sets collisionStutter back to true
        if(damage > 0 && collisionStutter && collision.gameObject.tag != "Projectile" && !tank.isDead)
        {
            collisionStutter = false;
            gameObject.GetComponent<Deaths>().DamageTank(damage, false, false);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Any exit clears the flag, even from a different object than the one that caused the
        // damage.
        collisionStutter = true;
    }
}
