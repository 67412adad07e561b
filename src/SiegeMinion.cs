using UnityEngine;

public class SiegeMinion : Monster
{
}
