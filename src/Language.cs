/*
 * Serializable data for one language: its name, number and key-to-text pairs, which Unity's
 * serializer can fill.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

[Serializable]
public class Language
{
    public string languageString;
    public int languageID;
    public List<TextKeyValue> textKeyValueList = new List<TextKeyValue>();
}

[Serializable]
public class TextKeyValue
{
    public string key;
    public string value;
}
