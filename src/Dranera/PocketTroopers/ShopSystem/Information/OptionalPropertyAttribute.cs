namespace Dranera.PocketTroopers.ShopSystem.Information
{
    using UnityEngine;

    /// <summary>
    /// Marks an inspector field that may be left empty.
    /// </summary>
    public sealed class OptionalPropertyAttribute : PropertyAttribute
    {
    }
}
