/*
 * Plain data: a script holds speaker positions keyed by name and an ordered array of speeches, and
 * each Speech keeps a lowercased owner id and its text as given.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

public class SpeechScript
{
    public enum Position
    {
        Left,
        Right
    }

    public Dictionary<string, Position> positions;
    public Speech[] speechs;
}

public class Speech
{
    public readonly string id;
    public readonly string text;

    public Speech(string owner, string speech)
    {
        id = owner.ToLower();
        text = speech;
    }
}
