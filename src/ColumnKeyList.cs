/*
 * A named List of ColumnKey that adds no members.
 */
using System.Collections.Generic;

public sealed class ColumnKeyList : List<ColumnKey>
{
}
