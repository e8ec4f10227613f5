namespace Dranera.PocketTroopers.Common
{
    using System;

    /// <summary>
    /// The result of a name check.
    /// </summary>
    public sealed class NameValidatedEventArgs : EventArgs
    {
        public NameValidatedEventArgs(bool isValid, string resultName)
        {
            IsValid = isValid;
            ResultName = resultName;
        }

        public bool IsValid { get; private set; }

        public string ResultName { get; private set; }
    }
}
