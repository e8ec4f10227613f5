/// <summary>
/// Reasons an authorization or social-account request can fail; NotSpecified is the zero default.
/// </summary>
public enum AuthorizationFailureReason
{
	NotSpecified,
	PlayerNotFound,
	InvalidRequestSignature,
	SocialAccountSkipOrRelink,
	InvalidSocialCredentials,
	DeviceAlreadyExist,
	SocialAccountSwitchOrRelink,
	SocialAccountCanNotBeDisconnected,
	InvalidRequestDTO,
	SocialAccountRelinkLimitExceeded
}
