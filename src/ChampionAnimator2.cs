/*
 * Drives a champion through two separate Animators, one for the legs and one for the body.
 * Walking, idling and jumping act on the legs, while attacks act on the body, and death and
 * resurrection fire on both. The Button attributes expose each action as an inspector button.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class ChampionAnimator2 : ChampionAnimator
{
    [SerializeField]
    Animator leg;
    [SerializeField]
    Animator body;
    [SerializeField]
    bool useMove = true;

    public void SetTriggerBody(string trigger)
    {
        body.SetTrigger (trigger);
    }

    public void SetTriggerLeg(string trigger)
    {
        leg.SetTrigger (trigger);
    }

    [Button()]
    public override void Move()
    {
        leg.SetBool ("isIdle", false);
        body.SetBool ("isIdle", false);
    }

    [Button()]
    public override void Stop()
    {
        // With useMove off, Stop leaves both isIdle bools unchanged, whereas Move still clears
        // them.
        if (!useMove)
        {
            return;
        }
        leg.SetBool ("isIdle", true);
        body.SetBool ("isIdle", true);
    }

    [Button()]
    public override void Attack()
    {
        body.SetTrigger ("attack");
    }

    [Button()]
    public override void Jump()
    {
        // The jump bool stays set until Ground clears it.
        leg.SetBool ("jump", true);
    }

    [Button()]
    public override void Ground()
    {
        leg.SetBool ("jump", false);
    }

    [Button()]
    public override bool Dead()
    {
        body.SetTrigger ("dead");
        leg.SetTrigger ("dead");

        // Returns true every time, after firing both dead triggers.
        return true;
    }

    [Button()]
    public override void Resurrection()
    {
        body.SetTrigger ("resurrection");
        leg.SetTrigger ("resurrection");
    }
}
