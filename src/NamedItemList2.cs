using System.Collections.Generic;

public sealed class NamedItemList2 : List<ColumnKey>
{
}
