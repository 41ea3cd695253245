/*
 * Immutable pair of a name and a value that also keeps the name lowercased.
 */
using System;

public sealed class CaseKeyPair
{
	public readonly string name, lowerName, value;
	public CaseKeyPair(string name, string value)
	{
		this.name = name;
		this.lowerName = name.ToLower();
		this.value = value;
	}
}
