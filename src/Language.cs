/*
 * Serializable pair of lists holding per-language font sizes and translations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Language
{
    public List<string> fontSizes = new List<string>(); // 字体大小
    public List<string> languages = new List<string>(); // 各国语言
}
