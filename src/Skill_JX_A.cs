/*
 * Shooting skill that adds nothing to Skill_Shoot.
 */
using JetBrains.Annotations;
using UnityEngine;

public class Skill_JX_A : Skill_Shoot
{
}
