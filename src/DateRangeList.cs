/*
 * A named List of BookingInfo that adds no members.
 */
using System.Collections.Generic;

public sealed class DateRangeList : List<BookingInfo>
{
}
