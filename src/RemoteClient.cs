using System;

/// <summary>
/// Sends commands to the service through the native layer and tags each one with the token given at
/// construction. Every method follows one order: create the command, write its arguments, call bcl,
/// then read the reply from the same object.
/// </summary>
public class RemoteClient
{
	public RemoteClient(NativeMethods native, byte[] token)
	{
		this.native = native;
		this.token = token;
	}

	public int ReadInt()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137439), false);
		command.bcl();
		return command.bbu();
	}

	public void WriteInt(int value)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137408), false);
		command.akt(value);
		command.bcl();
	}

	public bool ReadBool()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137445), false);
		command.bcl();
		return command.akt();
	}

	public void WriteBool(bool value)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137405), false);
		command.akt(value);
		command.bcl();
	}

	public void Reset()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137537), false);
		command.bcl();
	}

	public void Flush()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137583), false);
		command.bcl();
	}

	public int ReadCount()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137496), false);
		command.bcl();
		return command.bbu();
	}

	public NamedItemList2 ReadEntries()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137479), false);
		command.bcl();
		uint count = command.bcc();
		NamedItemList2 entries = new NamedItemList2();
		// A count above int.MaxValue turns negative in this cast, and setting Capacity then
		// throws.
		entries.Capacity = (int)count;
		for (int i = 0; i < count; i++)
		{
			// Each entry is read as a name followed by three category values, and this order has
			// to match the reply layout.
			string name = command.bby();
			Category2 ruleType = (Category2)command.bbs();
			Category2 optType = (Category2)command.bbs();
			Category2 phaseType = (Category2)command.bbs();
			ColumnKey item = new ColumnKey(name, ruleType, optType, phaseType);
			entries.Add(item);
		}
		return entries;
	}

	public NamedItemList ReadText(string name)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062137522), false);
		command.akt(name);
		command.bcl();
		uint count = command.bcc();
		NamedItemList items = new NamedItemList();
		items.Capacity = (int)count;
		for (int i = 0; i < count; i++)
		{
			string itemName = command.bby();
			ColumnType kind = (ColumnType)command.bbs();
			int id = (int)command.bbw();
			FieldDescriptor item = new FieldDescriptor(itemName, kind, id);
			items.Add(item);
		}
		return items;
	}

	public void Open()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138204), false);
		command.bcl();
	}

	public void Close()
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138183), false);
		command.bcl();
	}

	public void Begin()
	{
		// Begin is the only command here created with the flag set to true.
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138223), true);
		command.bcl();
	}

	public bool SendBool(string name, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138133), false);
		command.akt(name);
		this.Write(command, conditions);
		command.bcl();
		return command.akt();
	}

	public int SendInt(string name, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138112), false);
		command.akt(name);
		this.Write(command, conditions);
		command.bcl();
		return (int)command.bbw();
	}

	/// <summary>
	/// Arguments go out as name, columns, conditions, orders, start, count. The command is handed
	/// to the TableReader without being read, so its rows are consumed later through the reader.
	/// </summary>
	public TableReader Query(string name, RecordList columns, ConditionList conditions, PairList orders, int start, int count)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138158), false);
		command.akt(name);
		this.Write(command, columns);
		this.Write(command, conditions);
		this.Write(command, orders);
		command.akt(start);
		command.akt(count);
		command.bcl();
		return new TableReader(this, command);
	}

	public TableReader Execute(string name, string text)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138144), false);
		command.akt(name);
		command.akt(text);
		command.bcl();
		return new TableReader(this, command);
	}

	public int SendCount(string name, ValueList values)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138315), false);
		command.akt(name);
		this.Write(command, values);
		command.bcl();
		return command.bbu();
	}

	public int SendCountWith(string name, ValueList values, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138364), false);
		command.akt(name);
		this.Write(command, values);
		this.Write(command, conditions);
		command.bcl();
		return command.bbu();
	}

	public int SendIndex(string name, ConditionList conditions)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138349), false);
		command.akt(name);
		this.Write(command, conditions);
		command.bcl();
		return command.bbu();
	}

	public int SendName(string name)
	{
		EncryptedStreamWriter command = this.CreateCommand(StringResources.ani(2062138266), false);
		command.akt(name);
		command.bcl();
		return command.bbu();
	}

	protected EncryptedStreamWriter CreateCommand(string name, bool flag)
	{
		return this.native.alf(name, this.token, flag);
	}

	private void Write(EncryptedStreamWriter writer, RecordList columns)
	{
		// Columns must not be null. Unlike conditions and orders, a null list here is not turned
		// into an empty count.
		writer.aku((uint)columns.Count);
		foreach (TextHolder holder in columns)
		{
			writer.akt(holder.Text);
		}
	}

	private void Write(EncryptedStreamWriter writer, ConditionList conditions)
	{
		// A null list is written as count zero, the same as an empty list.
		if (conditions == null)
		{
			writer.aku(0u);
			return;
		}
		writer.aku((uint)conditions.Count);
		foreach (LicenseEntry entry in conditions)
		{
			writer.akt((byte)entry.category);
			// Only Condition entries carry a title, a tier and nested values. Any other category is
			// sent as its single byte.
			if (entry.category == LicenseKind.Condition)
			{
				writer.akt(entry.title);
				writer.akt((byte)entry.tier);
				this.Write(writer, entry.entries);
			}
		}
	}

	private void Write(EncryptedStreamWriter writer, PairList pairs)
	{
		if (pairs == null)
		{
			writer.aku(0u);
			return;
		}
		writer.aku((uint)pairs.Count);
		foreach (NamedReference pair in pairs)
		{
			writer.akt(pair.key);
			writer.akt((byte)pair.value);
		}
	}

	private void Write(EncryptedStreamWriter writer, ValueList values)
	{
		writer.aku((uint)values.Count);
		foreach (Binding binding in values)
		{
			writer.akt(binding.Key);
			this.Write(writer, binding.Value);
		}
	}

	private void Write(EncryptedStreamWriter writer, EntryList values)
	{
		writer.aku((uint)values.Count);
		foreach (VariantValue value in values)
		{
			this.Write(writer, value);
		}
	}

	private void Write(EncryptedStreamWriter writer, VariantValue value)
	{
		switch (value.GetKind())
		{
		case EncryptedStreamWriter.FieldType.Boolean:
			writer.akt(value.GetBoolean());
			break;
		case EncryptedStreamWriter.FieldType.Integer:
			writer.akt(value.GetInt());
			break;
		case EncryptedStreamWriter.FieldType.Long:
			writer.akt(value.GetLong());
			break;
		case EncryptedStreamWriter.FieldType.Decimal:
			writer.akt(value.GetDecimal());
			break;
		case EncryptedStreamWriter.FieldType.Text:
			writer.akt(value.GetText());
			break;
		case EncryptedStreamWriter.FieldType.Date:
			writer.akt(value.GetDate());
			break;
		case EncryptedStreamWriter.FieldType.Time:
			// A time of day is sent as a DateTime on 1 January 2000 plus the span. For example,
			// 13:30 becomes 2000-01-01 13:30, and a span over 24 hours rolls into later days.
			writer.aku(new DateTime(2000, 1, 1).Add(value.GetTime()));
			break;
		case EncryptedStreamWriter.FieldType.DateTime:
			writer.akv(value.GetDateTime());
			break;
		case EncryptedStreamWriter.FieldType.Bytes:
			writer.akt(value.GetBytes());
			break;
		default:
			// Every kind not listed above goes here, including any added to FieldType later.
			writer.bcb();
			break;
		}
	}

	/// <summary>
	/// Reads one record in a fixed field order: number, five strings, a category, two strings, a
	/// flag and an id. Changing this order puts every later read out of step with the reply.
	/// </summary>
	public ColumnMetadata ReadRecord(EncryptedStreamWriter reader)
	{
		int number = reader.bbu();
		string cid = reader.bby();
		string pver = reader.bby();
		string dbg_formstring = reader.bby();
		string phase = reader.bby();
		string rulename = reader.bby();
		Category2 type = (Category2)reader.bbs();
		string info = reader.bby();
		string result = reader.bby();
		bool auto = reader.akt();
		string id = reader.bby();
		return new ColumnMetadata(number, cid, pver, dbg_formstring, phase, rulename, type, info, result, auto, id);
	}

	private readonly NativeMethods native;

	public bool isOpen;

	private readonly byte[] token;
}
