using UnityEngine;

namespace Dranera.PocketTroopers.Common.Models
{
    /// <summary>
    /// Draws a titled separator above a field in the inspector.
    /// </summary>
    public sealed class SeparatorAttribute : PropertyAttribute
    {
        public SeparatorAttribute(string title)
        {
            this.Title = title;
        }

        public string Title { get; private set; }
    }
}
