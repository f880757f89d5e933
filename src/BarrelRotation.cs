using UnityEngine;

/// <summary>
/// On the tank barrel.
/// </summary>
public class BarrelRotation : MonoBehaviour
{
    public bool scoped;

    //Leaves the scoped view
    public void ScopeOut()
    {
        scoped = false;
    }
}
