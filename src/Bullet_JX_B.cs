/*
 * A Bullet subtype with no members of its own, so it behaves as the base Bullet.
 */
using UnityEngine;

public class Bullet_JX_B : Bullet
{

}
