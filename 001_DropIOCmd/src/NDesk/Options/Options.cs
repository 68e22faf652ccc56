namespace NDesk.Options
{
	using System.Security.Permissions;

	public delegate void OptionAction<TKey, TValue>(TKey key, TValue value);

	/// <summary>
	/// Whether an option takes no value, may take one, or must take one.
	/// </summary>
	public enum OptionValueType
	{
		None,
		Optional,
		Required,
	}
}
