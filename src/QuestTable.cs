/*
 * Builds a list of QuestData rows from a JSON text field and finds them by id. UpdateDataText
 * reads dataText as an array of rows and takes columns 0 to 6 by position: two integers, then five
 * strings lowercased. It runs when the text is edited in the inspector, on Initialize and on every
 * Update. GetQuestData scans the list in order and throws when no row has the id.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class QuestTable : SingletonScriptableObject<QuestTable>
{
    public struct QuestData
    {
        public int id;
        public int nid;
        public string champion;
        public string type;
        public string value;
        public string reward;
        public string tierLimit;
    }

	[OnValueChanged(nameof(UpdateDataText), false), SerializeField]
	string dataText;
	
    [TableList, SerializeField]
	List<QuestData> datas;

    public static QuestData GetQuestData(int id)
    {
        for (int i = 0; i < instance.datas.Count; i++)
        {
            if (instance.datas[i].id == id)
                return instance.datas[i];
        }

        throw new Exception("Can't Find Quest " + id);
    }

    [SerializeField]
    void UpdateDataText()
    {
        // The list is rebuilt from scratch on each call, so any edits made to it directly are
        // lost.
        datas = new List<QuestData>();

        var table = new JSONObject(dataText, -2, false, false);
        foreach (var json in table.list)
        {
            try
            {
                var qd = new QuestData()
                {
                    id = (int)json[0].f,
                    nid = (int)json[1].f,
                    champion = json[2].str.ToLower(),
                    type = json[3].str.ToLower(),
                    value = json[4].str.ToLower(),
                    reward = json[5].str.ToLower(),
                    tierLimit = json[6].str.ToLower(),
                };
                datas.Add(qd);
            }
            catch (Exception)
            {
                Debug.LogError(json);
                var qd = new QuestData()
                {
                    id = (int)json[0].f,
                    nid = (int)json[1].f,
                    champion = json[2].str.ToLower(),
                    type = json[3].str.ToLower(),
                    value = json[4].str.ToLower(),
                    reward = json[5].str.ToLower(),
                    tierLimit = json[6].str.ToLower(),
                };
                // Parsing stops at the first row that fails, and the rows parsed before it stay in
                // datas.
                return;
            }
        }
    }

    protected override void Update()
    {
		// The whole text is parsed again on every call.
		UpdateDataText();
    }

    protected override void Initialize()
    {
		UpdateDataText();
    }
}
