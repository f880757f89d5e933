/*
 * Builds in code the objects a scene would hold. Four weapon prefabs and an inventory-entry prefab
 * go under an inactive holder. The player tank gets its scripts, its barrel parts, two axle sets
 * and a hidden inventory screen, and a hazard carries a ModifierHandler. Private serialized fields
 * are filled through Engine.SetField, and everything is in place before the first Engine.Frame, so
 * each script's Start sees these values. The remaining methods read back what the scripts built:
 * the axle in use, and the inventory entries under the item list with their name and count texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The scene, as the editor would have laid it out: weapon prefabs, the player tank and a hazard.
/// The start and the tests both build it.
/// </summary>
public class TankScene
{
    public GameObject tank, itemList, hazard;
    public Initialization state;
    public Inventory inventory;
    public Shooting shooting;
    public Movement movement;
    public BarrelRotation barrel;
    public GameObject muzzleFlash;

    public TankScene(bool wheels, bool suppressed, GameControl.GameMode mode)
    {
        //Prefabs sit under an inactive holder so they never run
        Transform prefabs = new GameObject("Prefabs").transform;
        // Each prefab itself stays active, so Instantiate, which copies the object's own active
        // flag, gives live copies even though the holder is inactive.
        prefabs.gameObject.SetActive(false);
        GameControl.gameMode = mode;
        // Array order is the weapon number used by Shooting's weapon index, Inventory.WeaponCount
        // and the hover and click inputs. Arguments run name, shown name, volleys, projectiles per
        // volley, damage, spread, recoil, speed and volley delay, so the Shotgun fires one volley
        // of five 8-damage projectiles.
        GameControl.WeaponList = new[]
        {
            Weapon(prefabs, "Cannon", "Cannon", 1, 1, 20, 0, 2, 40, 0.1f),
            Weapon(prefabs, "Shotgun", "Shotgun", 1, 5, 8, 10, 3, 30, 0.1f),
            Weapon(prefabs, "Burst", "Burst Rifle", 3, 1, 10, 1, 1, 50, 0.1f),
            Weapon(prefabs, "Custom Weapon", "Custom Weapon", 0, 0, 0, 0, 0, 0, 0),
        };

        GameObject entry = Child(prefabs, "Inventory Weapon");
        // AddComponent wakes the script at once, so the fields set next are in place by Start but
        // not during Awake.
        InventoryWeapon entryScript = entry.AddComponent<InventoryWeapon>();
        // The children are named Name, Image and Count because Shown looks them up by those names
        // in each copy.
        Engine.SetField(entryScript, "weaponNameObject", Child(entry.transform, "Name").AddComponent<TextMeshProUGUI>());
        Engine.SetField(entryScript, "weaponImageObject", Child(entry.transform, "Image").AddComponent<Image>());
        Engine.SetField(entryScript, "weaponCountObject", Child(entry.transform, "Count").AddComponent<TextMeshProUGUI>());

        tank = new GameObject("Player Tank");
        tank.AddComponent<Rigidbody>();
        state = tank.AddComponent<Initialization>();
        state.isPlayer = true;
        state.tracks = wheels ? Initialization.TrackParts.wheels : Initialization.TrackParts.tracks;
        state.barrel = suppressed ? Initialization.BarrelParts.suppressed : Initialization.BarrelParts.standard;
        state.acceleration = 400;
        state.maxSpeed = 20;
        state.turnRate = 30;
        state.healthMax = state.healthCurrent = 100;
        state.damageThreshold = 1;
        state.reloadSpeed = 0.5f;
        state.accuracy = 4;
        state.damageMod = 1.5f;
        state.barrelObject = Child(tank.transform, "Barrel");
        barrel = state.barrelObject.AddComponent<BarrelRotation>();
        barrel.scoped = true;
        state.muzzle = Child(state.barrelObject.transform, "Muzzle");
        muzzleFlash = state.muzzleFlash = Child(state.muzzle.transform, "Muzzle Flash");
        // The flash starts hidden; Status reports whether this renderer is enabled.
        muzzleFlash.AddComponent<MeshRenderer>().enabled = false;

        movement = tank.AddComponent<Movement>();
        // Both sets are built whatever part is chosen. Index 0 is the front axle at z 1, and only
        // the first wheel axle steers.
        movement.trackInfos = new List<WheelInfos> { Axle("Track 1", false, 1), Axle("Track 2", false, -1) };
        movement.wheelInfos = new List<WheelInfos> { Axle("Wheel 1", true, 1), Axle("Wheel 2", false, -1) };
        shooting = tank.AddComponent<Shooting>();

        GameObject screen = Child(tank.transform, "Inventory");
        // InventoryScroll finds this object by the names Background and Item List under the
        // inventory screen, so these names must stay as they are.
        itemList = Child(Child(screen.transform, "Background").transform, "Item List");
        screen.SetActive(false);
        inventory = tank.AddComponent<Inventory>();
        inventory.inventoryScreen = screen;
        // Copies of this entry prefab are what Entries reads back from the item list.
        Engine.SetField(inventory, "inventoryWeaponPrefab", entry);
        Engine.SetField(inventory, "inventoryDividerPrefab", Child(prefabs, "Divider"));
        tank.AddComponent<InventoryScroll>().scrollSpeed = 500;
        tank.AddComponent<Deaths>();
        CustomWeaponCreation custom = tank.AddComponent<CustomWeaponCreation>();
        custom.volleys = 2;
        custom.projectiles = 3;
        custom.spread = 5;
        custom.recoil = 1;
        custom.damage = 12;
        custom.speed = 60;
        custom.volleyDelay = 0.2f;

        hazard = new GameObject("Hazard");
        ModifierHandler modifiers = hazard.AddComponent<ModifierHandler>();
        // The slowed debuff has strength 0.5 for 0.1 seconds, which is five frames of 0.02
        // seconds; the speed buff has strength 2 for 0.2 seconds, which is ten frames.
        Engine.SetField(modifiers, "debuff", GameControl.Debuffs.slowed);
        Engine.SetField(modifiers, "debuffStrength", 0.5f);
        Engine.SetField(modifiers, "debuffDuration", 0.1f);
        Engine.SetField(modifiers, "buff", GameControl.Buffs.speed);
        Engine.SetField(modifiers, "buffStrength", 2f);
        Engine.SetField(modifiers, "buffDuration", 0.2f);

        //In play the cursor is locked to the game view
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>The axle of the set in use, as Movement picks it.</summary>
    public WheelInfos FirstAxle
    {
        // The choice follows the same tracks setting that the wheels flag sets; index 0 is the
        // front axle, placed at z 1.
        get { return state.tracks == Initialization.TrackParts.wheels ? movement.wheelInfos[0] : movement.trackInfos[0]; }
    }

    /// <summary>The inventory entry shown for a weapon, if any.</summary>
    public InventoryWeapon Entry(int weapon)
    {
        // Gives null when no entry with that weapon number is in the list, and Program prints that
        // instead of acting.
        return Entries().Find(entry => entry.weaponNumber == weapon);
    }

    /// <summary>The inventory entries in the item list, row by row.</summary>
    public List<InventoryWeapon> Entries()
    {
        List<InventoryWeapon> entries = new List<InventoryWeapon>();
        // The item list holds rows and each row holds entries, so only grandchildren are gathered:
        // top row first, then in child order within each row.
        foreach (Transform row in itemList.transform)
        {
            foreach (Transform entry in row)
            {
                entries.Add(entry.GetComponent<InventoryWeapon>());
            }
        }
        return entries;
    }

    /// <summary>Each entry as shown: its name and count texts.</summary>
    public string[] Shown()
    {
        // Each string is the entry's Name text, a space, then its Count text, read from children
        // found by name.
        return Entries().ConvertAll(entry => entry.transform.Find("Name").GetComponent<TextMeshProUGUI>().text + " "
            + entry.transform.Find("Count").GetComponent<TextMeshProUGUI>().text).ToArray();
    }

    static GameObject Weapon(Transform prefabs, string name, string shown, int volleys, int projectiles, int damage, float spread, float recoil, float speed, float delay)
    {
        GameObject weapon = Child(prefabs, name);
        weapon.AddComponent<Rigidbody>();
        WeaponBasic stats = weapon.AddComponent<WeaponBasic>();
        stats.weaponName = shown;
        stats.image = new Sprite();
        stats.volleyCount = volleys;
        stats.projectileCount = projectiles;
        stats.damage = damage;
        stats.spread = spread;
        stats.recoil = recoil;
        stats.speed = speed;
        stats.volleyDelay = delay;
        return weapon;
    }

    /// <summary>
    /// Places the left and right wheels at x -1 and 1 at the given z, and makes separate Visual
    /// objects that are stored in leftCollider and rightCollider.
    /// </summary>
    WheelInfos Axle(string name, bool steering, float z)
    {
        return new WheelInfos { leftWheel = Wheel(name + " L", -1, z), rightWheel = Wheel(name + " R", 1, z),
            leftCollider = Child(tank.transform, name + " L Visual").transform, rightCollider = Child(tank.transform, name + " R Visual").transform, steering = steering };
    }

    WheelCollider Wheel(string name, float x, float z)
    {
        WheelCollider wheel = Child(tank.transform, name).AddComponent<WheelCollider>();
        wheel.transform.localPosition = new Vector3(x, 0, z);
        // Set by hand, because nothing here runs physics to ground the wheel.
        wheel.isGrounded = true;
        return wheel;
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        // SetParent keeps the world position. New objects start at the origin and every parent
        // here sits there too, so local positions start at zero.
        child.transform.SetParent(parent);
        return child;
    }
}
