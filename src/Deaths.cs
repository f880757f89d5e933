using UnityEngine;

/// <summary>
/// On the tank root; takes damage and kills the tank at 0 health.
/// </summary>
public class Deaths : MonoBehaviour
{
    // No caller shows what the two bools mean; neither is acted on.
    public void DamageTank(float damage, bool first, bool second)
    {
        Initialization tank = gameObject.GetComponent<Initialization>();
        tank.healthCurrent -= damage;

        //Dies once, and its wheel set is destroyed
        if (tank.healthCurrent <= 0 && !tank.isDead)
        {
            tank.isDead = true;
            gameObject.GetComponent<Movement>().DestoryWheels();
        }
    }
}
