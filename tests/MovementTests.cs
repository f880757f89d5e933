/*
 * Checks the tank's drive, steering, braking and crash damage by holding keys for single frames
 * and reading torques, steer angles and health off the scene. Tracked tanks turn by stopping one
 * side, and wheeled tanks steer the front axle. The Hit and Leave helpers send collisions straight
 * to the tank with SendMessage.
 */
using UnityEngine;
using Xunit;

public class MovementTests : Play
{
    [Fact]
    public void TracksTurnDriveBrakeAndStopAtMaxSpeed()
    {
        Build();
        WheelInfos axle = scene.FirstAxle;
        Engine.Frame("w", "a");
        // Holding w and a turns left by giving the right side the full 400 and the left none, with
        // the brake off.
        Assert.Equal(0, axle.leftWheel.motorTorque);
        Assert.Equal(400, axle.rightWheel.motorTorque);
        Assert.Equal(0, axle.leftWheel.brakeTorque);
        Assert.Equal(axle.leftWheel.transform.position.x, axle.leftCollider.position.x);
        Assert.Equal(axle.rightWheel.transform.position.z, axle.rightCollider.position.z);

        // Reverse gives -300, less than the 400 forward, and a frame with no key brakes at 200.
        Engine.Frame("s");
        Assert.Equal(-300, axle.leftWheel.motorTorque);
        Engine.Frame();
        Assert.Equal(200, axle.leftWheel.brakeTorque);
        Engine.Frame("space");
        Assert.Equal(0, axle.rightWheel.motorTorque);
        Assert.Equal(800, axle.rightWheel.brakeTorque);

        // A speed of about 14.4 from (12, 0, -8) already stops w from adding torque.
        scene.tank.GetComponent<Rigidbody>().velocity = new Vector3(12, 0, -8);
        Engine.Frame("w");
        Assert.Equal(0, axle.leftWheel.motorTorque);
    }

    [Fact]
    public void WheelsDriveSteerTheFrontAxleAndBrake()
    {
        Build(wheels: true);
        Engine.Frame("w", "a");
        Assert.All(scene.movement.wheelInfos, axle => Assert.Equal(400, axle.rightWheel.motorTorque));
        Assert.Equal(-30, scene.movement.wheelInfos[0].leftWheel.steerAngle);
        Assert.Equal(0, scene.movement.wheelInfos[1].leftWheel.steerAngle);

        Engine.Frame("s", "d");
        Assert.Equal(-400, scene.FirstAxle.leftWheel.motorTorque);
        Assert.Equal(30, scene.FirstAxle.rightWheel.steerAngle);
        // With no key the wheels get zero torque and a 400 brake, which space doubles to 800.
        Engine.Frame();
        Assert.Equal(0, scene.FirstAxle.leftWheel.motorTorque);
        Assert.Equal(400, scene.FirstAxle.leftWheel.brakeTorque);
        Engine.Frame("space");
        Assert.Equal(800, scene.FirstAxle.leftWheel.brakeTorque);
    }

    [Fact]
    public void ATankNotDrivenHoldsStill()
    {
        Build();
        scene.state.isPlayer = false;
        Engine.Frame("w");
        Assert.Equal(0, scene.FirstAxle.leftWheel.motorTorque);
        Assert.Equal(400, scene.FirstAxle.leftWheel.brakeTorque);
    }

    void Hit(float speed, string tag = "Untagged")
    {
        scene.tank.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, speed, 0), new GameObject("Obstacle") { tag = tag }));
    }

    void Leave()
    {
        scene.tank.SendMessage("OnCollisionExit", new Collision(new Vector3(), new GameObject("Obstacle")));
    }

    [Fact]
    public void CrashesDamageAndAHardOneKillsAndDropsTheWheels()
    {
        Build();
        // A 30 hit costs 50 health, and Leave ends that contact before the 60 hit, which kills
        // after one frame.
        Hit(30);
        Assert.Equal(50, scene.state.healthCurrent);
        Leave();
        Hit(60);
        Engine.Frame();
        Assert.True(scene.state.isDead);
        Assert.True(Engine.IsDestroyed(scene.FirstAxle.leftWheel.gameObject));
        // FirstAxle and wheelInfos[0] hold different wheel objects here, since only the first's
        // left wheel is destroyed.
        Assert.False(Engine.IsDestroyed(scene.movement.wheelInfos[0].leftWheel.gameObject));
        //The next steps leave the destroyed wheels alone
        Engine.Frame("w");
    }

    [Fact]
    public void SoftHitsRepeatsProjectilesAndTheDeadTakeNoDamage()
    {
        Build();
        Hit(20);
        Assert.Equal(100, scene.state.healthCurrent);
        // The second 25 hit comes without a Leave and takes nothing, while 20 does no harm at all.
        Hit(25);
        Hit(25);
        Assert.Equal(75, scene.state.healthCurrent);
        Leave();
        Hit(25, "Projectile");
        Assert.Equal(75, scene.state.healthCurrent);
        // After the projectile contact no Leave is needed before this untagged hit takes 25 again.
        Hit(25);
        Assert.Equal(50, scene.state.healthCurrent);
        Leave();
        scene.state.isDead = true;
        Hit(25);
        Assert.Equal(50, scene.state.healthCurrent);
    }
}
