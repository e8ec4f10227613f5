namespace Dranera.PocketTroopers.Communication
{
    /// <summary>
    /// The errors that the game server reports in <see cref="ResponseError.Code"/>.
    /// </summary>
    public enum ApiErrorCode
    {
        /// <summary>The server failed.</summary>
        InternalServerError,

        /// <summary>The client is too old; a newer one is available.</summary>
        NewClientAvailable,

        /// <summary>No player is registered for the login.</summary>
        LoginOperationPlayerNotFound,

        /// <summary>The login request's signature does not match its data.</summary>
        InvalidSignatureForLoginOperationRequest,

        /// <summary>The login request is malformed.</summary>
        InvalidDtoForLoginOperationRequest,

        /// <summary>The registration request's signature does not match its data.</summary>
        InvalidSignatureForRegistrationOperationRequest,

        /// <summary>The registration request is malformed.</summary>
        InvalidDtoForRegistrationOperationRequest,

        /// <summary>The device is already registered.</summary>
        DeviceAlreadyExist,

        /// <summary>The social network refused the credentials.</summary>
        SocialInvalidSocialPlatformCredentials,

        /// <summary>The social network connect request is malformed.</summary>
        InvalidDtoForConnectToSocialNetworkOperationRequest,

        /// <summary>The device has an army and the social account has another, active one.</summary>
        SocialDeviceAlreadyExistAndHasActiveSocialAccount,

        /// <summary>The device has an army and the social account's army is detached.</summary>
        SocialDeviceAlreadyExistsAndAccountDetached,

        /// <summary>The device may not be relinked any more.</summary>
        SocialDeviceAlreadyReachedRelinkLimit,

        /// <summary>The current social account can not be disconnected.</summary>
        SocialCanNotDisconnectCurrentSocialAccount,

        /// <summary>The store receipt is not valid.</summary>
        InvalidPaymentReceipt,

        /// <summary>The payment was already confirmed.</summary>
        PaymentTransactionExists,

        /// <summary>The boss does not exist.</summary>
        BossNotFound,

        /// <summary>The farm mission does not exist.</summary>
        FarmNotFound,

        /// <summary>The opponent does not exist.</summary>
        OpponentNotFound,

        /// <summary>The opponent is shielded from attacks.</summary>
        OpponentHasShield,

        /// <summary>The raid opponent is shielded from attacks.</summary>
        RaidOpponentHasShield,

        /// <summary>The opponent changed since the battle was prepared.</summary>
        OpponentHasBeenChanged
    }
}
