/*
 * In Awake, instantiates the jungle monster chosen by monsterId as a child at this spot, exposes
 * it as monster, and hides the placeholder sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(SpriteRenderer))]
public class JungleMonsterSpawner : MonoBehaviour
{
	public JungleMonster monster { get; private set; }

	[ValueDropdown("GetMonsterIds")] [SerializeField] string monsterId;

	void Awake()
	{
		monster = Instantiate(JungleMonsterTable.GetPrefab(monsterId), transform);
		monster.transform.localPosition = Vector3.zero;
		GetComponent<SpriteRenderer>().enabled = false;
	}

	List<string> GetMonsterIds()
    {
		return JungleMonsterTable.GetIds();
    }
}
