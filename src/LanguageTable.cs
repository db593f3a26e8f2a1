/*
 * Resource asset types that describe the translation table and the fixed texts an object picks by
 * language index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言中有关字体的配置文件
/// </summary>
[Serializable]
public class LanguageTable : ScriptableObject
{
    public SerializableDictionary languageDic; // 多语言中文及字体大小信息
    public List<string> languageList; // 语言分类
}

[Serializable]
public class LanguageString
{
    public string key;
    public int[] values;
}
