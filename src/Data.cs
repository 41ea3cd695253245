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
    public SchemaReader(NativeMethods native, byte[] token) : base(native, token)
    {
    }

    public void SendText(string key) 
    {
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137850), false);
        command.akt(key);
        command.bcl();
    }

    public void SendGuid(Guid key) 
    {
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137834), false);
        command.akt(key.ToString(StringResources.GetString(2062137748)));
        command.bcl();
    }

    /// <summary>
    /// The reply is read back from the same writer after execute.
    /// </summary>
    public ColumnMetadata Execute()
    {
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137740), false);
        command.bcl();
        return ReadRecord(command);
    }

    public DateRangeList ReadColumns()
    {
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137777), false);
        command.bcl();

        // The reply is an unsigned count, then for each entry its id, start, end, kind and
        // description. The reads must follow that order.
        uint count = command.bcc();
        DateRangeList result = new DateRangeList();
        result.Capacity = (int)count;

        for (int i = 0; i < count; i++)
        {
            int id = command.bbu();
            DateTime startDate = command.aky();
            DateTime endDate = command.aky();
            Category2 category = (Category2)command.bbs();
            string description = command.bby();

            BookingInfo info = new BookingInfo(id, startDate, endDate, category, description);
            result.Add(info);
        }

        return result;
    }
}
