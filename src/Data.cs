using System;

/// <summary>
/// LowerName is computed once so lookups can compare without case. The name must not be null, since
/// ToLower is called on it.
/// </summary>
public sealed class ColumnKey
{
    public readonly string Name;
    public readonly string LowerName;
    public readonly Category2 PrimaryKind;
    public readonly Category2 SecondaryKind;
    public readonly Category2 TertiaryKind;

    public ColumnKey(string name, Category2 primaryKind, Category2 secondaryKind, Category2 tertiaryKind)
    {
        Name = name;
        LowerName = name.ToLower();
        PrimaryKind = primaryKind;
        SecondaryKind = secondaryKind;
        TertiaryKind = tertiaryKind;
    }
}

public sealed class SchemaReader : RemoteClient
{
    public void SendText(string key) 
    {
        EncryptedStreamWriter _gedapMemory = prepare(StringResources.GetString(2062137850), false);
        _gedapMemory.append(key);
        _gedapMemory.execute();
    }

    public void SendGuid(Guid key) 
    {
        EncryptedStreamWriter _gedapMemory = prepare(StringResources.GetString(2062137834), false);
        _gedapMemory.append(key.ToString(StringResources.GetString(2062137748)));
        _gedapMemory.execute();
    }

    /// <summary>
    /// The reply is read back from the same writer after execute.
    /// </summary>
    public ColumnMetadata Execute()
    {
        EncryptedStreamWriter _gedapMemory = prepare(StringResources.GetString(2062137740), false);
        _gedapMemory.execute();
        return ReadRecord(_gedapMemory);
    }

    public DateRangeList ReadColumns()
    {
        EncryptedStreamWriter _gedapMemory = prepare(StringResources.GetString(2062137777), false);
        _gedapMemory.execute();

        // The reply is an unsigned count, then for each entry its id, start, end, kind and
        // description. The reads must follow that order.
        uint count = _gedapMemory.readUInt();
        DateRangeList result = new DateRangeList();
        result.Capacity = (int)count;

        for (int i = 0; i < count; i++)
        {
            int id = _gedapMemory.readInt();
            DateTime startDate = _gedapMemory.readDateTime();
            DateTime endDate = _gedapMemory.readDateTime();
            Category2 category = (Category2)_gedapMemory.readKind();
            string description = _gedapMemory.readString();

            BookingInfo info = new BookingInfo(id, startDate, endDate, category, description);
            result.Add(info);
        }

        return result;
    }
}
