/*
 * Ordered list of key and SortDirection pairs; AddPair wraps each in a NamedReference.
 */
using System.Collections.Generic;

public sealed class PairList : List<NamedReference>
{
	public void AddPair(string key, SortDirection value)
	{
		base.Add(new NamedReference(key, value));
	}
}
