public enum Easing
{
	/// <summary>
	/// Linear is 1; the default 0 matches no easing.
	/// </summary>
	Linear = 1,
	OutSine,
	InOutSine
}
