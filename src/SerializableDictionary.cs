/*
 * String-to-Language dictionary that Unity can serialize: entries are copied into two parallel
 * lists before saving and rebuilt from them after loading.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dictionary序列化
/// </summary>
[System.Serializable]
public class SerializableDictionary : Dictionary<string, Language>, ISerializationCallbackReceiver
{
    [SerializeField]
    private List<string> _keys = new List<string>();

    [SerializeField]
    private List<Language> _values = new List<Language>();

    public void OnBeforeSerialize()
    {
        _keys.Clear();
        _values.Clear();
        foreach (var kvp in this)
        {
            _keys.Add(kvp.Key);
            _values.Add(kvp.Value);
        }
    }
    public void OnAfterDeserialize()
    {
        this.Clear();
        // Only pairs up to the shorter list are restored; a repeated key makes Add throw.
        for (int i = 0; i < Mathf.Min(_keys.Count, _values.Count); i++)
            this.Add(_keys[i], _values[i]);
    }
}
