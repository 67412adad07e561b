/*
 * Builds SpeechScript objects from translated text and keeps a speaker position map for each
 * script in a serialized list. GetSpeechScript gets the text stored under "script_" plus the id,
 * splits it on newlines and reads each line as "name: speech". A line that does not match keeps
 * its whole text and has no speaker. GetPositions returns the stored map for an id, and first adds
 * an empty one if there is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sirenix.OdinInspector;
using UnityEngine;

public class SpeechTable : SingletonScriptableObject<SpeechTable>
{
    struct PositionKV
    {
        public string id;
        public Dictionary<string, SpeechScript.Position> positions;
    }

    [TableList, SerializeField]
    List<PositionKV> positions;

    Dictionary<string, SpeechScript.Position> GetPositions(string id)
    {
        foreach (var kv in instance.positions)
        {
            if (kv.id == id)
                return kv.positions;
        }

        instance.positions.Add(new PositionKV() { id = id, positions = new Dictionary<string, SpeechScript.Position>() });
        // PositionKV is a struct, but its dictionary is a reference, so changes to the returned
        // map stay in the stored entry.
        return instance.positions.Where(kv => kv.id == id).Single().positions;
    }

    public static SpeechScript GetSpeechScript(string scriptId)
    {
        // For example, "hero : Hello" gives the name "hero" and the speech "Hello"; a line without
        // a colon, or with spaces inside the name, does not match.
        var regex = new Regex(@"^(?<name>[\w_\d]+)\s*:(?<speech>.*)$");
        var text = Translator.GetText("script_" + scriptId);

        // Only "\n" splits lines, so a trailing "\r" stays on any line that does not match; Trim
        // removes it from lines that do.
        var lines = Regex.Split(text, "\n");
        var speechs = new Speech[lines.Length];

        for (int i = 0; i < lines.Length; i++)
        {
            var line = lines[i];
            if (!regex.IsMatch(line))
            {
                speechs[i] = new Speech(string.Empty, lines[i]);
                continue;
            }

            var match = regex.Match(line);
            var groups = match.Groups;

            var name = groups["name"].Value.Trim();
            var speech = groups["speech"].Value.Trim();

            speechs[i] = new Speech(name, speech);
        }

        var script = new SpeechScript();
        script.positions = SpeechTable.instance.GetPositions(scriptId);
        script.speechs = speechs;

        return script;
    }
}
