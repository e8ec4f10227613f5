/// <summary>
/// String keys for the parameter tables of two camera effects, a fade and a smooth field-of-view
/// change. Callers store values under these keys and the effect code reads them back by the same
/// strings, so a value must match its spelling exactly. Both nested classes use the same strings
/// for the keys they share, such as target, time, delay and the callback keys.
/// </summary>
public static class CameraEffectParams
{
	public static class Fade
	{
		public const string TEXTURE = "texture";

		public const string TARGET = "target";

		public const string AMOUNT = "amount";

		public const string TIME = "time";

		public const string DELAY = "delay";

		public const string LOOPTYPE = "looptype";

		/// <summary>
		/// The constant is named EASYTYPE, but its value is "easetype", and that value is the key
		/// that gets stored.
		/// </summary>
		public const string EASYTYPE = "easetype";

		public const string ON_START = "onstart";

		public const string ON_START_TARGET = "onstarttarget";

		public const string ON_START_PARAMS = "onstartparams";

		public const string ON_UPDATE = "onupdate";

		public const string ON_UPDATE_TARGET = "onupdatetarget";

		public const string ON_UPDATE_PARAMS = "onupdateparams";

		public const string ON_COMPLETE = "oncomplete";

		public const string ON_COMPLETE_TARGET = "oncompletetarget";

		public const string ON_COMPLETE_PARAMS = "oncompleteparams";
	}

	public static class SmoothFOV
	{
		public const string TARGET = "target";

		public const string FROM = "from";

		public const string TO = "to";

		public const string TIME = "time";

		/// <summary>
		/// SmoothFOV offers both a TIME and a SPEED key, while Fade has only TIME.
		/// </summary>
		public const string SPEED = "speed";

		public const string DELAY = "delay";

		public const string EASYTYPE = "easetype";

		public const string LOOPTYPE = "looptype";

		public const string ON_START = "onstart";

		public const string ON_START_TARGET = "onstarttarget";

		public const string ON_START_PARAMS = "onstartparams";

		public const string ON_COMPLETE = "oncomplete";

		public const string ON_COMPLETE_TARGET = "oncompletetarget";

		public const string ON_COMPLETE_PARAMS = "oncompleteparams";
	}
}
