namespace Tutorial
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Gives a serialized field the name the inspector shows for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FieldNameAttribute : PropertyAttribute
    {
        public FieldNameAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the name shown for the field.
        /// </summary>
        public string Name { get; private set; }
    }
}
