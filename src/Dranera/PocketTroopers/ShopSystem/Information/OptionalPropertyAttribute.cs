using System;
using UnityEngine;

namespace Dranera.PocketTroopers.ShopSystem.Information
{
    /// <summary>
    /// Marks a serialized field that may stay empty in the inspector: the component works without
    /// it, so an empty field is not reported as a setup error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class OptionalPropertyAttribute : PropertyAttribute
    {
    }
}
