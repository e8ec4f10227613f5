namespace Dranera.Unity.Tools
{
    /// <summary>
    /// Asks the player for an Android permission as a step of a flow. The flow goes on when the
    /// answer has come; a required permission that is denied stops the flow.
    /// </summary>
    public sealed class PermissionGrantAction : ExecutingAction
    {
        private readonly PermissionGranter.AndroidPermission permission;

        private readonly bool isRequired;

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionGrantAction"/> class.
        /// </summary>
        /// <param name="permission">The permission to ask for.</param>
        /// <param name="isRequired">Whether the flow stops when the permission is denied.</param>
        public PermissionGrantAction(PermissionGranter.AndroidPermission permission, bool isRequired)
        {
            this.permission = permission;
            this.isRequired = isRequired;
        }

        /// <summary>
        /// Asks for the permission.
        /// </summary>
        public override void Execute()
        {
            if (IsInterrupted)
            {
                return;
            }

            // Subscribed before asking, because the answer comes at once when it is already known.
            PermissionGranter.PermissionGranted += PermissionGranter_PermissionGranted;
            PermissionGranter.GrantPermission(permission);
        }

        private void PermissionGranter_PermissionGranted(bool isGranted)
        {
            PermissionGranter.PermissionGranted -= PermissionGranter_PermissionGranted;
            if (isGranted || !isRequired)
            {
                InvokeNextActions();
            }
            else
            {
                Logger.LogWarning(string.Format("Permission {0} is denied; the flow stops.", permission));
            }
        }
    }
}
