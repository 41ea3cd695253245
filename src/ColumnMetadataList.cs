/*
 * List of column metadata that can look up a column by lowercased name or find the first column
 * that is not hidden.
 */
using System.Collections.Generic;

public sealed class ColumnMetadataList : List<ColumnMetadata>
{
	public ColumnMetadata FindByName(string name)
	{
		// Only the argument is lowercased, so Tag must equal that lowercased form exactly. The
		// first match is returned, or null when nothing matches.
		name = name.ToLower();
		foreach (ColumnMetadata item in this)
			if (item.Tag == name) return item;
		return null;
	}
	public ColumnMetadata FindFirstSelectable()
	{
		foreach (ColumnMetadata item in this)
		{
			if (item.IsHidden) continue;
			return item;
		}
		return null;
	}
}
