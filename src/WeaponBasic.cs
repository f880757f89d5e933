using UnityEngine;

/// <summary>
/// Weapon data, on each weapon prefab in GameControl.WeaponList and on each projectile fired from it.
/// </summary>
public class WeaponBasic : MonoBehaviour
{
    public Sprite image;
    public string weaponName;

    //Volleys fired per shot, and projectiles in each volley
    public int volleyCount;
    public int projectileCount;

    public int damage;
    public float spread;
    public float recoil;
    public float speed;
    public float volleyDelay;

    //Tank that fired this projectile
    public GameObject parentTank;
}
