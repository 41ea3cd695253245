/// <summary>
/// Immutable pairing of a string key with a sort direction.
/// </summary>
public sealed class NamedReference
{
	public readonly string key;
	public readonly SortDirection value;
	public NamedReference(string key, SortDirection value)
	{
		this.key = key;
		this.value = value;
	}
}
