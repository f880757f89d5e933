using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooting : MonoBehaviour
{
    //Current weapon in use (from the gamecontrol list of weapons)
    public int weapon;

    //Physical copy of the projectile - to differentiate between projectile data and its physical representation to the player
    private GameObject projectile, projectilePhysical;
    //How many times the weapon will shoot in a volley (shots in quick sucession)
    private int volleyCount;
    //How many times lines per volley count will consist of (ex 2 projectiles on each volley)
    private int staggerCount;

    //Reference to tank initialization
    private Initialization tank;
    //Tank barrel, muzzle flash
    private GameObject barrel, muzzleFlash;
    private bool canShoot;
    private bool reloading;

    //Shooting power (for custom weapons, and default weapons)
    public float power = 0;
    private float extraSpread = 0;

    /// <summary>
    /// Picks a weapon with ammo left, either at random or the lowest index. If every count is 0,
    /// the weapon stays as it is.
    /// </summary>
    public void NewWeapon()
    {
        bool noWeapon = true;
        //Counts do not change while picking, so this is read once
        bool anyLeft = System.Array.Exists(gameObject.GetComponent<Inventory>().WeaponCount, count => count != 0);

        //If the user prefrence should be random drops
        if (PlayerPrefs.GetString("AutoWeaponSelect") == "Random")
        {
            // Rejection sampling: it keeps drawing until it hits a slot that is nonzero.
            do
            {
                int x = Random.Range(0, GameControl.WeaponList.GetLength(0));
                if(gameObject.GetComponent<Inventory>().WeaponCount[x] != 0)
                {
                    weapon = x;
                    noWeapon = false;
                }
            } while (noWeapon && anyLeft);
        }
        //if the user pregfrence should be in order
        else
        {
            do
            {
                //Finds the next weapon with any ammount
                for(int x = 0; x < GameControl.WeaponList.GetLength(0); x++)
                {
                    if(gameObject.GetComponent<Inventory>().WeaponCount[x] != 0)
                    {
                        weapon = x;
                        noWeapon = false;
                        break;
                    }
                }
            } while (noWeapon && anyLeft);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        tank = gameObject.GetComponent<Initialization>();
        //Set reference to child objects in tank prefab
        muzzleFlash = tank.muzzleFlash;
        barrel = tank.barrelObject;
    }

    // Update is called once per frame
    void Update()
    {
        //Projectile becomes the data on the current weapon based on the currently selected weapon in the list
        projectile = GameControl.WeaponList[weapon];

        //If player is charging up a shot and canshoot/not reloading and not paused or dead
        if (Input.GetMouseButton(0) && canShoot && !reloading && tank.isPlayer && power < 1 && !tank.paused && !tank.inventoryOpen && gameObject.GetComponent<Inventory>().WeaponCount[weapon] != 0)
        {
            // Charges from 0 to 1 in about a second of held button.
            power += Time.deltaTime;
        }
        else if(power > 1)
        {
            power = 1;
        }

        // Releases under 0.1 fall below the fire check and are discarded as taps.
        if (!Input.GetMouseButton(0) && power < 0.1)
        {
            power = 0;
        }

        //Used for ui display of weapon power
        tank.power = power;

        //On mouse button release, and same debounce as above check
        if (Input.GetMouseButtonUp(0) && canShoot && !reloading && tank.isPlayer && power >= 0.1 && !tank.paused && !tank.inventoryOpen && !tank.isCurrentlyShooting)
        {
            // Set here as well as in the coroutine, so no second release can start a volley this
            // frame.
            tank.isCurrentlyShooting = true;
            //Check volley count - will be 1 in most cases but is needed for things like shotgun blasts or stutter burst
            if (GameControl.WeaponList[weapon].name == "Custom Weapon")
            {
                // The custom volleys and projectiles counts are truncated to int, so 2.9 becomes
                // 2.
                volleyCount = (int)this.GetComponent<CustomWeaponCreation>().volleys;
                staggerCount = (int)this.GetComponent<CustomWeaponCreation>().projectiles;

                //Adding on extra spread + any applied debuffs @ does not currently exist
                extraSpread = this.GetComponent<CustomWeaponCreation>().spread;
            }
            else
            {
                volleyCount = GameControl.WeaponList[weapon].GetComponent<WeaponBasic>().volleyCount;
                staggerCount = GameControl.WeaponList[weapon].GetComponent<WeaponBasic>().projectileCount;

                //Adding on extra spread + any applied debuffs @ does not currently exist
                extraSpread = GameControl.WeaponList[weapon].GetComponent<WeaponBasic>().spread;
            }
            // The coroutine runs its first volley right away, before the ammo decrement below, and
            // reads the projectile chosen this frame.
            StartCoroutine(ShootProjectiles(projectile));
            
            //Reduce ammount of weapons the player currently has
            if(gameObject.GetComponent<Inventory>().WeaponCount[weapon] > -1)
            {
                // Unlimited (-1) slots are never decremented.
                gameObject.GetComponent<Inventory>().WeaponCount[weapon] -= 1;
            }
            //When out of ammo for weapon, choose new one
            if(gameObject.GetComponent<Inventory>().WeaponCount[weapon] == 0)
            {
                // The count reaching 0 swaps the weapon immediately, while the coroutine keeps the
                // projectile it already holds.
                NewWeapon();
            }
        }

        //If the weapon is reloading, start the reload timer
        if (!canShoot && !reloading)
        {
            StartCoroutine(Reloading());
        }
    }

    IEnumerator MuzzleFlashDelay()
    {
        //Suppressed barrel has no muzzle flash
        if (tank.barrel != Initialization.BarrelParts.suppressed)
        {
            // A random roll between 15 and 345 degrees keeps each flash looking different.
            muzzleFlash.transform.Rotate(0,0,Random.Range(15, 345));
            muzzleFlash.GetComponent<MeshRenderer>().enabled = true;
        }

        //Timer for muzzle flash to be on screen
        yield return new WaitForSeconds(.05f);

        //Setting muzzle flash back to being disabled (in gamecontrol, muzzle flashes are optimized to be deactivated when not in use)
        if (tank.barrel != Initialization.BarrelParts.suppressed)
        {
            muzzleFlash.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    IEnumerator Reloading()
    {
        reloading = true;
        // Counts down the tank's shared reloadTime, which ShootProjectiles reset to reloadSpeed,
        // so the reload really begins only after the whole volley sequence ends.
        while (tank.reloadTime >= 0)
        {
            tank.reloadTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        canShoot = true;
        reloading = false;
    }

    IEnumerator ShootProjectiles(GameObject projectile)
    {
        //Starting reload, fixing current shooting state
        tank.reloadTime = tank.reloadSpeed;
        tank.isCurrentlyShooting = true;

        //Loop for each stutter burst
        for (int i = 0; i < volleyCount; i++)
        {
            //Shoot recoil
            if(projectile.name == "Custom Weapon")
            {
                // Recoil scales with charge: full charge gives the full recoil, half charge gives
                // half.
                this.GetComponent<Rigidbody>().AddForce(-barrel.transform.forward * this.GetComponent<CustomWeaponCreation>().recoil * tank.power, ForceMode.VelocityChange);
            }
            else
            {
                //In this case it does not write to instance of projectile, it uses the raw weapon data to calculate how much recoil to apply
                this.GetComponent<Rigidbody>().AddForce(-barrel.transform.forward * projectile.GetComponent<WeaponBasic>().recoil * tank.power, ForceMode.VelocityChange);
            }

            //Looping for each projectile fired at once in a volley
            for (int x = 0; x < staggerCount; x++)
            {
                //Start muzzle flash
                StartCoroutine(MuzzleFlashDelay());

                //Calcultating accuracy via velocity at time of firing
                //The total spread is divided by 2 as the random can be positive or negative
                float spread = tank.accuracy * ((tank.velocity / tank.maxSpeed)*0.5f) / 2;
                //Spread can never be larger than maximum accuracy
                if (spread > tank.accuracy / 2)
                {
                    spread = tank.accuracy / 2;
                }
                //Adding a bit extra spread on top of velocity spread with extra spread from debuffs and weapon data
                spread += extraSpread / 2;

                //Generate random spread from 0 to spread and separating it into x and y
                float spreadUp = Random.Range(-spread, spread);
                float spreadSide = Random.Range(-spread, spread);

                //Setting w reference to the physical projectile, so this instance can be changed
                projectilePhysical = Instantiate(projectile);

                //The location and rotation is always the barrel location of the current tank and its accuracy
                projectilePhysical.transform.position = tank.muzzle.transform.position;
                projectilePhysical.transform.rotation = tank.muzzle.transform.rotation;
                // Degrees, about the muzzle's local X (pitch) and Y (yaw).
                projectilePhysical.transform.Rotate(spreadUp, spreadSide, 0);

                //The initial velocity of a projectile is the tank's velocity, this is so the tank does not catch up to shots
                projectilePhysical.GetComponent<Rigidbody>().velocity = this.GetComponent<Rigidbody>().velocity; 

                //The projectile know which tank it came from to prevent hitting and damaging itself
                projectilePhysical.GetComponent<WeaponBasic>().parentTank = gameObject;

                //Custom weapons are stored in the custom weapon script, default weapons are part of the primary script
                if (projectile.name == "Custom Weapon")
                {
                    //Damage and speed of a projectile is the current weapon's stat multiplied by the tank's current stat
                    projectilePhysical.GetComponent<WeaponBasic>().damage = (Mathf.RoundToInt(this.GetComponent<CustomWeaponCreation>().damage * tank.damageMod));
                    //To more accuratly emulate the tank's velocity and damage, speed is multiplied by "power" (how long the weapon charged for)
                    projectilePhysical.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * this.GetComponent<CustomWeaponCreation>().speed * tank.power, ForceMode.VelocityChange);
                    //Power is also applied to the weapon script also to be added to the projectiles damage calculation (positive for bounce or up close, negative for long range or explosion)
                    projectilePhysical.GetComponent<WeaponBasic>().speed = (this.GetComponent<CustomWeaponCreation>().speed * power);

                }
                else
                {
                    //Same logic as above
                    projectilePhysical.GetComponent<WeaponBasic>().damage = Mathf.RoundToInt(projectilePhysical.GetComponent<WeaponBasic>().damage * tank.damageMod);
                    //To more accuratly emulate the tank's velocity and damage, speed is multiplied by "power" (how long the weapon charged for)
                    projectilePhysical.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * projectile.GetComponent<WeaponBasic>().speed * tank.power, ForceMode.VelocityChange);
                    //Power is also applied to the weapon script also to be added to the projectiles damage calculation (positive for bounce or up close, negative for long range or explosion)
                    projectilePhysical.GetComponent<WeaponBasic>().speed *= power;

                }
            }

            //Delay the charge if it is a multi shot volley
            if(i < volleyCount - 1 && projectile.name == "Custom Weapon")
            {
                //Using the custom weapon delay as an example, but uses the regular weapons script and weapon delays
                yield return new WaitForSeconds(this.GetComponent<CustomWeaponCreation>().volleyDelay);
            }
            else if (i < volleyCount - 1)
            {
                // Uses the last projectile spawned; staggerCount 0 leaves it null or stale from an
                // earlier volley.
                yield return new WaitForSeconds(projectilePhysical.GetComponent<WeaponBasic>().volleyDelay);
            }
        }

        //Set power to zero, which is sent to UI logic and used to charge up again
        power = 0;

        // Cleared only once every volley is done; while it is set, the inventory and firing stay
        // locked.
        tank.isCurrentlyShooting = false;
        canShoot = false;
    }
}
