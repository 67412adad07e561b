using Moba;
using Moba.Msg;
using UnityEngine;

public class SiegeMinion : Monster
{
}
