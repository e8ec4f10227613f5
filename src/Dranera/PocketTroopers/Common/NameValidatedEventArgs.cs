using System;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Tells that a name was checked, and the name the server returned.
    /// </summary>
    public sealed class NameValidatedEventArgs : EventArgs
    {
        public NameValidatedEventArgs(bool isValid, string resultName)
        {
            this.IsValid = isValid;
            this.ResultName = resultName;
        }

        public bool IsValid { get; private set; }

        public string ResultName { get; private set; }
    }
}
