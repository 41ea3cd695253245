using System.Collections.Generic;

public sealed class RecordList : List<TextHolder>
{
	/// <summary>
	/// Adds the marker that stands for every column the service describes.
	/// </summary>
	public void AddDefaultItem()
	{
		base.Add(new TextHolder(StringResources.GetString(2062137166)));
	}
}
