/*
 * Inspector attribute naming a source field that decides whether the decorated member is shown. It
 * also carries hide, inverse and load-type settings.
 */
using System;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// 字段显隐属性
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    public LoadType loadType;
    public string ConditionalSourceField = string.Empty;
    public bool HideInInspector;
    public bool Inverse;
    /// <summary>
    /// No constructor sets this; it stays empty unless set as a named argument.
    /// </summary>
    public string ConditionalSourceField2 = string.Empty;
    /// <summary>
    /// Shows when false and does not invert the condition.
    /// </summary>
    public ConditionalHideAttribute(string conditionalSourceField)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = false;
        this.Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = inverse;
    }

    /// <summary>
    /// Chains to the two-argument constructor, so Inverse is false whenever a load type is given.
    /// </summary>
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, LoadType loadType) : this(conditionalSourceField, hideInInspector)
    {
        this.loadType = loadType;
    }

}
