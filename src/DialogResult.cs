public enum DialogResult
{
	/// <summary>
	/// Yes is 0, so default(DialogResult) is Yes, not No.
	/// </summary>
	Yes,
	No
}
