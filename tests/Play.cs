using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the start's scene on a reset engine and drives it frame by frame.</summary>
public abstract class Play
{
    protected TankScene scene;

    protected void Build(bool wheels = false, bool suppressed = false, GameControl.GameMode mode = GameControl.GameMode.Solo)
    {
        Engine.Reset();
        scene = new TankScene(wheels, suppressed, mode);
        Engine.Frame();
    }

    protected static void Frames(int count, params string[] held)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(held);
        }
    }

    /// <summary>Charges for that many frames, then releases.</summary>
    protected static void Fire(int charge = 50)
    {
        Frames(charge, "mouse 0");
        Engine.Frame();
    }

    protected static WeaponBasic[] Projectiles()
    {
        return Object.FindObjectsOfType<WeaponBasic>().Where(p => p.parentTank != null).ToArray();
    }
}
