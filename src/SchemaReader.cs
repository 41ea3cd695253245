/*
 * Adds schema commands to a RemoteClient. Each method creates a command named by a resource
 * string, writes its arguments, executes it and, where there is a reply, reads it back from the
 * same command stream. ReadDateRanges decodes a count followed by that many fixed-layout records
 * into BookingInfo items, which DataLoader's booking lookups scan. ColumnKey pairs a column name
 * with its lowercase copy and three engine kinds.
 */
using System;

/// <summary>
/// Immutable column descriptor; LowerName is lowered once at construction, where a null name
/// throws.
/// </summary>
public sealed class ColumnKey
{
    public readonly string Name;
    public readonly string LowerName;
    public readonly EngineKind PrimaryKind;
    public readonly EngineKind SecondaryKind;
    public readonly EngineKind TertiaryKind;

    public ColumnKey(string name, EngineKind primaryKind, EngineKind secondaryKind, EngineKind tertiaryKind)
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
        // The second CreateCommand argument is false for every command in this class.
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137850), false);
        command.Write(key);
        command.Execute();
    }

    public void SendGuid(Guid key) 
    {
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137834), false);
        // The Guid is sent as text, formatted with a format string taken from the resources.
        command.Write(key.ToString(StringResources.GetString(2062137748)));
        command.Execute();
    }

    public ColumnMetadata Execute()
    {
        // The reply is read from this same command after Execute, so that order must be kept.
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137740), false);
        command.Execute();
        return ReadRecord(command);
    }

    public DateRangeList ReadDateRanges()
    {
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137777), false);
        command.Execute();

        // The reply starts with an unsigned count; each record then holds, in this order, an int
        // id, start and end DateTime, a one-byte kind and a string description, and reading any
        // field out of order would misalign every later record.
        uint count = command.ReadUInt32();
        DateRangeList result = new DateRangeList();
        result.Capacity = (int)count;

        for (int i = 0; i < count; i++)
        {
            int id = command.ReadInt32();
            DateTime startDate = command.ReadDateTime();
            DateTime endDate = command.ReadDateTime();
            EngineKind category = (EngineKind)command.ReadByte();
            string description = command.ReadString();

            BookingInfo info = new BookingInfo(id, startDate, endDate, category, description);
            result.Add(info);
        }

        return result;
    }
}
