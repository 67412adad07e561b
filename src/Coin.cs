/*
 * Coin pickup: when touched, it calls the champion's AcquireCoin.
 */
using UnityEngine;

public class Coin : Item
{
    protected override void Active(Champion champion)
    {
        champion.AcquireCoin();
    }
}
