/*
 * Exposes service operations as typed methods over commands built by NativeMethods. Arguments go
 * out through private Write overloads that prefix every list with a 32-bit count and recurse into
 * nested values. The byte layout is therefore fixed by the order of calls in each method. Query
 * and Execute hand the executed command to a TableReader instead of reading it here. ReadRecord
 * decodes one fixed-layout record from such a reply.
 */
using System;

/// <summary>
/// Sends commands to the service through the native layer and tags each one with the token given at
/// construction. Every method follows one order: create the command, write its arguments, call Execute,
/// then read the reply from the same object.
/// </summary>
public class RemoteClient
{
	/// <summary>
	/// The token array is stored as given, not copied, so later changes to it by the caller reach
	/// every subsequent command.
	/// </summary>
	public RemoteClient(NativeMethods native, byte[] token)
	{
		this.native = native;
		this.token = token;
	}

	public int ReadInt()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137439), false);
		command.Execute();
		return command.ReadInt32();
	}

	public void WriteInt(int value)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137408), false);
		command.Write(value);
		command.Execute();
	}

	public bool ReadBool()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137445), false);
		command.Execute();
		return command.ReadBoolean();
	}

	public void WriteBool(bool value)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137405), false);
		command.Write(value);
		command.Execute();
	}

	public void Reset()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137537), false);
		command.Execute();
	}

	public void Flush()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137583), false);
		command.Execute();
	}

	public int ReadCount()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137496), false);
		command.Execute();
		return command.ReadInt32();
	}

	public ColumnKeyList ReadEntries()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137479), false);
		command.Execute();
		// A count above int.MaxValue turns negative in the cast, and setting Capacity to a
		// negative value then throws ArgumentOutOfRangeException.
		uint count = command.ReadUInt32();
		ColumnKeyList entries = new ColumnKeyList();
		entries.Capacity = (int)count;
		for (int i = 0; i < count; i++)
		{
			// Each entry is a string followed by three single bytes, read in this order and cast
			// to EngineKind without a range check.
			string name = command.ReadString();
			EngineKind ruleType = (EngineKind)command.ReadByte();
			EngineKind optType = (EngineKind)command.ReadByte();
			EngineKind phaseType = (EngineKind)command.ReadByte();
			ColumnKey item = new ColumnKey(name, ruleType, optType, phaseType);
			entries.Add(item);
		}
		return entries;
	}

	public NamedItemList ReadFields(string name)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137522), false);
		command.Write(name);
		command.Execute();
		uint count = command.ReadUInt32();
		NamedItemList items = new NamedItemList();
		items.Capacity = (int)count;
		for (int i = 0; i < count; i++)
		{
			string itemName = command.ReadString();
			ColumnType kind = (ColumnType)command.ReadByte();
			// The id arrives as 64 bits and the cast keeps only the low 32, so ids beyond the int
			// range change value.
			int id = (int)command.ReadInt64();
			FieldDescriptor item = new FieldDescriptor(itemName, kind, id);
			items.Add(item);
		}
		return items;
	}

	public void Open()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138204), false);
		command.Execute();
	}

	public void Close()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138183), false);
		command.Execute();
	}

	public void Begin()
	{
		// Begin is the only command created with the flag set to true.
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138223), true);
		command.Execute();
	}

	public bool SendBool(string name, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138133), false);
		command.Write(name);
		this.Write(command, conditions);
		command.Execute();
		return command.ReadBoolean();
	}

	public int SendInt(string name, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138112), false);
		command.Write(name);
		this.Write(command, conditions);
		command.Execute();
		// This reply is read as 64 bits and truncated to int, whereas SendCount, SendCountWith,
		// SendIndex and SendName read 32 bits. The read width must match what the service writes
		// for each command.
		return (int)command.ReadInt64();
	}

	/// <summary>
	/// Columns must not be null, because its Write overload reads Count without a check. Null
	/// conditions or orders are sent as an empty list.
	/// </summary>
	public TableReader Query(string name, RecordList columns, ConditionList conditions, PairList orders, int start, int count)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138158), false);
		command.Write(name);
		this.Write(command, columns);
		this.Write(command, conditions);
		this.Write(command, orders);
		command.Write(start);
		command.Write(count);
		command.Execute();
		// The reply is not read here; the TableReader receives both this client and the executed
		// command.
		return new TableReader(this, command);
	}

	public TableReader Execute(string name, string text)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138144), false);
		command.Write(name);
		command.Write(text);
		command.Execute();
		return new TableReader(this, command);
	}

	public int SendCount(string name, ValueList values)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138315), false);
		command.Write(name);
		this.Write(command, values);
		command.Execute();
		return command.ReadInt32();
	}

	public int SendCountWith(string name, ValueList values, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138364), false);
		command.Write(name);
		this.Write(command, values);
		this.Write(command, conditions);
		command.Execute();
		return command.ReadInt32();
	}

	public int SendIndex(string name, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138349), false);
		command.Write(name);
		this.Write(command, conditions);
		command.Execute();
		return command.ReadInt32();
	}

	public int SendName(string name)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138266), false);
		command.Write(name);
		command.Execute();
		return command.ReadInt32();
	}

	/// <summary>
	/// Every command carries the stored token, and the flag is passed through unchanged.
	/// </summary>
	protected EncryptedStreamWriter CreateCommand(string name, bool flag)
	{
		return this.native.CreateCommand(name, this.token, flag);
	}

	private void Write(EncryptedStreamWriter writer, RecordList columns)
	{
		writer.WriteUInt32((uint)columns.Count);
		foreach (TextHolder holder in columns)
		{
			writer.Write(holder.Text);
		}
	}

	private void Write(EncryptedStreamWriter writer, ConditionList conditions)
	{
		// A null list and an empty list produce the same bytes: a single zero count.
		if (conditions == null)
		{
			writer.WriteUInt32(0u);
			return;
		}
		writer.WriteUInt32((uint)conditions.Count);
		foreach (ConditionEntry entry in conditions)
		{
			writer.Write((byte)entry.kind);
			// Only Condition entries carry a title, a tier and nested values. Any other category is
			// sent as its single byte.
			if (entry.kind == ConditionKind.Condition)
			{
				// Written in the order column, comparison byte, then nested entries. The entries
				// go through the EntryList overload, which has no null check.
				writer.Write(entry.column);
				writer.Write((byte)entry.comparison);
				this.Write(writer, entry.entries);
			}
		}
	}

	private void Write(EncryptedStreamWriter writer, PairList pairs)
	{
		if (pairs == null)
		{
			writer.WriteUInt32(0u);
			return;
		}
		writer.WriteUInt32((uint)pairs.Count);
		foreach (NamedReference pair in pairs)
		{
			writer.Write(pair.key);
			writer.Write((byte)pair.value);
		}
	}

	private void Write(EncryptedStreamWriter writer, ValueList values)
	{
		// Each binding is its key followed by one variant. A null ValueList throws because Count
		// is read directly.
		writer.WriteUInt32((uint)values.Count);
		foreach (Binding binding in values)
		{
			writer.Write(binding.Key);
			this.Write(writer, binding.Value);
		}
	}

	private void Write(EncryptedStreamWriter writer, EntryList values)
	{
		writer.WriteUInt32((uint)values.Count);
		foreach (VariantValue value in values)
		{
			this.Write(writer, value);
		}
	}

	private void Write(EncryptedStreamWriter writer, VariantValue value)
	{
		// Chooses the write call by the value's kind; any kind not listed falls through to
		// WriteNull.
		switch (value.GetKind())
		{
		case EncryptedStreamWriter.FieldType.Boolean:
			writer.Write(value.GetBoolean());
			break;
		case EncryptedStreamWriter.FieldType.Integer:
			writer.Write(value.GetInt());
			break;
		case EncryptedStreamWriter.FieldType.Long:
			writer.Write(value.GetLong());
			break;
		case EncryptedStreamWriter.FieldType.Decimal:
			writer.Write(value.GetDecimal());
			break;
		case EncryptedStreamWriter.FieldType.Text:
			writer.Write(value.GetText());
			break;
		case EncryptedStreamWriter.FieldType.Date:
			writer.WriteDate(value.GetDate());
			break;
		case EncryptedStreamWriter.FieldType.Time:
			// The TimeSpan is added to a fixed base day to form the DateTime that WriteTime takes.
			// A span of 26 hours lands at 02:00 on the following day.
			writer.WriteTime(new DateTime(2000, 1, 1).Add(value.GetTime()));
			break;
		case EncryptedStreamWriter.FieldType.DateTime:
			writer.WriteDateTime(value.GetDateTime());
			break;
		case EncryptedStreamWriter.FieldType.Bytes:
			writer.Write(value.GetBytes());
			break;
		default:
			writer.WriteNull();
			break;
		}
	}

	/// <summary>
	/// Reads eleven values in a fixed order: an int, five strings, an EngineKind byte, two strings,
	/// a bool and a final string. Moving any read shifts every field after it.
	/// </summary>
	public ColumnMetadata ReadRecord(EncryptedStreamWriter reader)
	{
		int number = reader.ReadInt32();
		string cid = reader.ReadString();
		string pver = reader.ReadString();
		string dbg_formstring = reader.ReadString();
		string phase = reader.ReadString();
		string rulename = reader.ReadString();
		EngineKind type = (EngineKind)reader.ReadByte();
		string info = reader.ReadString();
		string result = reader.ReadString();
		bool auto = reader.ReadBoolean();
		string id = reader.ReadString();
		return new ColumnMetadata(number, cid, pver, dbg_formstring, phase, rulename, type, info, result, auto, id);
	}

	/// <summary>
	/// Builds every command through CreateCommand.
	/// </summary>
	private readonly NativeMethods native;

	public bool isOpen;

	private readonly byte[] token;
}
