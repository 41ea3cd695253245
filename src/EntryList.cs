/*
 * A named List of VariantValue that adds no members.
 */
using System.Collections.Generic;

public sealed class EntryList : List<VariantValue>
{
}
