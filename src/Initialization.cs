using UnityEngine;

/// <summary>
/// The tank's state and stats, on the tank root; the other tank scripts read and write it.
/// </summary>
public class Initialization : MonoBehaviour
{
    public enum TrackParts { tracks, wheels }
    public enum BarrelParts { standard, suppressed }

    //Parts chosen for this tank
    public TrackParts tracks;
    public BarrelParts barrel;

    //State
    public bool inventoryOpen;
    public bool paused;
    public bool isCurrentlyShooting;
    public bool isPlayer;
    public bool isDead;

    //Driving
    public float acceleration;
    public float velocity;
    public float maxSpeed;
    public float turnRate;

    //Health
    public float healthCurrent;
    public float healthMax;
    public float damageThreshold;

    //Shooting
    public float power;
    public float reloadTime;
    public float reloadSpeed;
    public float accuracy;
    public float damageMod;

    //Child objects of the tank
    public GameObject barrelObject;
    public GameObject muzzleFlash;
    public GameObject muzzle;
}
