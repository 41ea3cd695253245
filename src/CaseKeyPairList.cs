/*
 * Returns the first entry whose lowerName equals the lower-cased name, or null when no entry
 * matches.
 */
using System.Collections.Generic;

public sealed class CaseKeyPairList : List<CaseKeyPair>
{
	public CaseKeyPair Find(string name)
	{
		name = name.ToLower();
		foreach (CaseKeyPair entry in this)
		{
			if (entry.lowerName == name)
			{
				return entry;
			}
		}
		return null;
	}
}
