public enum DialogResult
{
	/// <summary>
	/// Yes is 0, so default(DialogResult) is Yes, not No.
	/// </summary>
	Yes,
	No,

	/// <summary>
	/// The confirming answer under its other names.
	/// </summary>
	OK = Yes,
	Ok = Yes,
	Confirmed = Yes
}
