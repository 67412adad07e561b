/*
 * A Monster subtype with no members of its own, so it behaves as the base Monster.
 */
using UnityEngine;

public class MeleeMinion : Monster
{
}
