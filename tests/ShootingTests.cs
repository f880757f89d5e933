/*
 * Drives the shooting script through Play's Fire helper, which holds the left mouse button for
 * some frames and then releases it. The tests read the results off the projectiles found in the
 * scene, the tank's rigidbody, the muzzle flash renderer and the inventory counts. Frames(30) or
 * Frames(40) wait out the reload between shots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests : Play
{
    [Fact]
    public void AChargedReleaseFiresTheWeapon()
    {
        Build();
        Fire();
        WeaponBasic shot = Assert.Single(Projectiles());
        Assert.Same(scene.tank, shot.parentTank);
        Assert.Equal(30, shot.damage);
        Assert.Equal(40, shot.speed, 1);
        //The tank's velocity after recoil, plus speed x power
        Assert.Equal(-2, scene.tank.GetComponent<Rigidbody>().velocity.z, 1);
        // The tank's -2 plus 40 gives the shot's 38 along z.
        Assert.Equal(38, shot.GetComponent<Rigidbody>().velocity.z, 1);
        Assert.True(scene.muzzleFlash.GetComponent<MeshRenderer>().enabled);
        // A count of -1 is left unchanged by the shot.
        Assert.Equal(-1, scene.inventory.WeaponCount[0]);
        Frames(3);
        Assert.False(scene.muzzleFlash.GetComponent<MeshRenderer>().enabled);

        //A barrel turned to the right fires to the right
        Frames(30);
        scene.tank.GetComponent<Rigidbody>().velocity = new Vector3();
        // With the velocity zeroed and barrel and muzzle both turned 90 degrees about y, the 38 is
        // again 40 less 2 of recoil, now all along x.
        scene.state.barrelObject.transform.rotation = scene.state.muzzle.transform.rotation = new Quaternion(0, 90, 0);
        Fire();
        Vector3 turned = Projectiles()[1].GetComponent<Rigidbody>().velocity;
        Assert.Equal(38, turned.x, 1);
        Assert.Equal(0, turned.z, 1);
    }

    [Fact]
    public void TheCustomWeaponTakesTheTanksStats()
    {
        Build();
        scene.shooting.weapon = 3;
        Fire();
        Assert.Equal(3, Projectiles().Length);
        // The release gives three projectiles and ten frames later there are six, each at 18
        // damage and speed 60.
        Frames(10);
        Assert.Equal(6, Projectiles().Length);
        Assert.All(Projectiles(), shot => Assert.Equal(18, shot.damage));
        Assert.Equal(60, Projectiles()[0].speed, 1);
    }

    [Fact]
    public void ShotsTakeAmmoAndAnEmptyWeaponSwitchesInOrderOrAtRandom()
    {
        Build(mode: GameControl.GameMode.Versus);
        Assert.All(scene.inventory.WeaponCount, count => Assert.Equal(0, count));
        //With no ammo there is nothing to charge or fire
        Fire();
        Assert.Empty(Projectiles());
        Assert.Equal(0, scene.inventory.WeaponCount[0]);
        scene.inventory.WeaponCount = new[] { 1, 0, 2, 5 };
        // The single round of weapon 0 is spent, and with weapon 1 empty the switch goes on to
        // weapon 2.
        Fire();
        Assert.Equal(new[] { 0, 0, 2, 5 }, scene.inventory.WeaponCount);
        Assert.Equal(2, scene.shooting.weapon);

        //A burst's last round switches the weapon, yet its later volleys stay the burst's own
        Frames(40);
        scene.inventory.WeaponCount = new[] { 1, 0, 1, 0 };
        // The 30 is the earlier cannon shot still in the scene, and the one burst round gives
        // three 15-damage projectiles, switching to weapon 0 after the last.
        Fire();
        Frames(12);
        Assert.Equal(0, scene.shooting.weapon);
        Assert.Equal(new[] { 30, 15, 15, 15 }, Projectiles().Select(shot => shot.damage));
        //The last round of all leaves the weapon as it is
        Frames(40);
        // Firing weapon 0's only round leaves every count at zero, and the weapon stays 0.
        Fire();
        Assert.Equal(0, scene.shooting.weapon);
        Assert.Equal(5, Projectiles().Length);

        Build(mode: GameControl.GameMode.Versus);
        PlayerPrefs.SetString("AutoWeaponSelect", "Random");
        for (int i = 0; i < 5; i++)
        {
            scene.inventory.WeaponCount = new[] { 1, 0, 0, 0 };
            // Each pass leaves ammo only in weapon 0 and in one of weapons 1 to 3, so the random
            // switch can land only on that one.
            scene.inventory.WeaponCount[i % 3 + 1] = 1;
            scene.shooting.weapon = 0;
            Fire();
            Assert.Equal(i % 3 + 1, scene.shooting.weapon);
            Frames(40);
        }
    }

    [Fact]
    public void TapsAreDroppedAndNoShotComesBeforeTheReload()
    {
        Build();
        // A three-frame tap fires nothing and keeps no power.
        Fire(3);
        Assert.Empty(Projectiles());
        Assert.Equal(0, scene.shooting.power);

        Fire();
        Frames(5);
        // Five frames after a shot, ten frames of charge still fire nothing, while after thirty
        // more a full charge fires the second.
        Fire(10);
        Assert.Single(Projectiles());
        Frames(30);
        Fire();
        Assert.Equal(2, Projectiles().Length);
    }

    [Fact]
    public void ASuppressedBarrelShowsNoFlash()
    {
        Build(suppressed: true);
        Fire(30);
        Assert.Single(Projectiles());
        Assert.False(scene.muzzleFlash.GetComponent<MeshRenderer>().enabled);
    }
}
