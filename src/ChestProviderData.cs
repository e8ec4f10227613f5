/// <summary>
/// Base for chest providers; the server identifies each one by Id.
/// </summary>
public class ChestProviderData
{
    public ChestProviderData() { }

	/// <summary>
	/// <para>- Don't change to string Name</para>
	/// </summary>
	public string Id { get; set; }
}
