/// <summary>
/// Both fields are readonly, so the pairing is fixed at construction.
/// </summary>
public sealed class NamedReference
{
	public readonly string key;
	public readonly QueryValue value;
	public NamedReference(string key, QueryValue value)
	{
		this.key = key;
		this.value = value;
	}
}
