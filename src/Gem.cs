/*
 * Gem pickup: when touched, it calls the champion's AcquireGem.
 */
using UnityEngine;

public class Gem : Item
{
    protected override void Active(Champion champion)
    {
        champion.AcquireGem();
    }
}
