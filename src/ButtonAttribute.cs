/*
 * Marks a method with a function string and a display name for a button; AllowMultiple lets one
 * method carry several buttons.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method,
    Inherited = true,
    AllowMultiple = true)]
public sealed class ButtonAttribute : PropertyAttribute
{
    public ButtonAttribute(string _function, string _name)
    {
        buttonFunction = _function;
        buttonName = _name;
    }
    public string buttonFunction;
    public string buttonName;
}
