using UnityEngine;

/// <summary>
/// Game-wide settings shared by every tank.
/// </summary>
public class GameControl : MonoBehaviour
{
    //Every weapon a tank can hold, in the order of Inventory.WeaponCount
    public static GameObject[] WeaponList;

    public static GameMode gameMode;

    public enum GameMode { Solo, Versus }

    //Modifiers applied by hazards (see ModifierHandler)
    public enum Debuffs { slowed, inaccurate }
    public enum Buffs { speed, damage }
}
