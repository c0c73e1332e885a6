// Stands in for Sirenix.OdinInspector: SerializedMonoBehaviour and inspector attributes (no behaviour).
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Empty here, without the Odin serialization the real class adds for types Unity cannot
    /// serialize.
    /// </summary>
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public enum DictionaryDisplayOptions
    {
        OneLine
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DictionaryDrawerSettingsAttribute : Attribute
    {
        public DictionaryDisplayOptions DisplayMode { get; set; }
    }

    public enum ButtonSizes
    {
        Medium
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size)
        {
        }
    }
}
