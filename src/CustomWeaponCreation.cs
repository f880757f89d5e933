using UnityEngine;

/// <summary>
/// Stats of the tank's "Custom Weapon", on the tank root.
/// </summary>
public class CustomWeaponCreation : MonoBehaviour
{
    public float volleys;
    public float projectiles;
    public float spread;
    public float recoil;
    public float damage;
    public float speed;
    public float volleyDelay;
}
