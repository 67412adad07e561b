/*
 * A placeholder that hides its sprite in Awake and, when Visit is called, generates a monster and
 * parks it at its own position as a child.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class MonsterSpawner : MonoBehaviour
{
	static Transform baseHolder;
	static Dictionary<string, Transform> monsterHolders = new Dictionary<string, Transform>();

	[ReadOnly] Monster monster;
	[SerializeField, TableList] List<SpawnData> spawnDatas;

	[Serializable]
	class SpawnData
    {
		[Range(0f, 1f)] public float spawnRate;
		[ValueDropdown("monsterNameList")] public string monsterName;

		List<string> monsterNameList
		{
			get
			{
				return MonsterTable.GetIds();
			}
		}
	}

	private void Awake()
	{
		var sr = GetComponent<SpriteRenderer>();
		if (sr != null) {
			sr.enabled = false;
		}
	}

	public void Visit()
    {
		// Only the first spawn entry is used, so an empty list throws here.
		var monster = Monster.Generate(spawnDatas[0].monsterName);
		monster.transform.SetParent(transform);
		monster.transform.localPosition = Vector3.zero;
	}
}
