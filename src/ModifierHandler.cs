using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//To be put on objects with modifiers - only to be used very select thus far such as hazards or the flag
public class ModifierHandler : MonoBehaviour
{
    /// <summary>
    /// The fields below are inspector test inputs; ticking an apply box fires one timed effect.
    /// </summary>
    [SerializeField]
    private GameControl.Debuffs debuff;

    [SerializeField]
    private float debuffStrength, debuffDuration;

    [SerializeField]
    private bool applyDebuff = false;

    [Space(5)]

    [SerializeField]
    private GameControl.Buffs buff;

    [SerializeField]
    private float buffStrength, buffDuration;

    [SerializeField]
    private bool applyBuff = false;

    /// <summary>
    /// Right now the effect only logs its start and end; it changes no tank stats. Calls can
    /// overlap, each with its own coroutine.
    /// </summary>
    public void ApplyDebuff(GameControl.Debuffs debuff, float strength, float duration)
    {
        StartCoroutine(DebuffTimer(debuff, strength, duration));
    }
    public void ApplyBuff(GameControl.Buffs buff, float strength, float duration)
    {
        StartCoroutine(BuffTimer(buff, strength, duration));
    }

    //Timer used for the debuffs duration
    IEnumerator DebuffTimer(GameControl.Debuffs debuff, float strength, float duration)
    {
        Debug.Log("Applied " + debuff.ToString() + " at " + strength + " strength for " + duration + " seconds.");
        // Scaled time, so pausing through timeScale stretches the effect.
        yield return new WaitForSeconds(duration);
        Debug.Log("Effect " + debuff.ToString() + " at " + strength + " ended");
    }

    //Timer used for the buffs duration
    IEnumerator BuffTimer(GameControl.Buffs buff, float strength, float duration)
    {
        Debug.Log("Applied " + buff.ToString() + " at " + strength + " strength for " + duration + " seconds.");
        yield return new WaitForSeconds(duration);
        Debug.Log("Effect " + buff.ToString() + " at " + strength + " ended");
    }

    //Applies the modifiers toggled in the inspector
    void Update()
    {
        // The flag is cleared before the call so each tick applies once. When both boxes are
        // ticked, the buff waits one frame behind the debuff.
        if(applyDebuff)
        {
            applyDebuff = false;
            ApplyDebuff(debuff, debuffStrength, debuffDuration);
        }
        else if(applyBuff)
        {
            applyBuff = false;
            ApplyBuff(buff, buffStrength, buffDuration);
        }
    }
}
