/*
 * Reads a table from the stream. The constructor reads the row count and, when that is not zero,
 * the column count and one name per column. Each Read call decodes one row, reading a type code
 * and then a value for every column into a list of VariantValue objects. Rows therefore come
 * strictly in order, and GetValue sees only the current row. Column lookup by name ignores case.
 */
using System.Collections.Generic;

 public sealed class TableReader
 {
  private readonly RemoteClient client;
  private readonly EncryptedStreamWriter reader;
  private int rowIndex;
  private readonly List<string> columns = new List<string>();
  public readonly int ColumnCount;
  public readonly int RowCount;
  private EntryList values = new EntryList();
  public TableReader(RemoteClient client, EncryptedStreamWriter reader)
  {
   this.client = client;
   this.reader = reader;
   this.ColumnCount = 0;
   // Starts before the first row, so the first Read moves to row 0.
   this.rowIndex = -1;
   this.RowCount = (int)reader.ReadUInt32();
   // An empty table has no header, which leaves ColumnCount at 0 and the column list empty.
   if (this.RowCount != 0)
   {
    this.ColumnCount = (int)reader.ReadUInt32();
    this.columns.Capacity = this.ColumnCount;
    for (int i = 0; i < this.ColumnCount; i++)
    {
     this.columns.Add(reader.ReadString());
    }
   }
  }
  public string GetColumnName(int index)
  {
   if (index >= 0 && index < this.ColumnCount)
   {
    return this.columns[index];
   }
   return string.Empty;
  }
  public bool Read()
  {
   // The previous row's values are dropped first, so values holds only the current row.
   this.values.Clear();
   this.rowIndex++;
   if (this.rowIndex >= this.RowCount)
   {
    return false;
   }
   for (int i = 0; i < this.columns.Count; i++)
   {
    VariantValue value = new VariantValue();
    // Each cell carries its own type code; a code outside these cases adds an unset VariantValue.
    switch ((EncryptedStreamWriter.FieldType)this.reader.ReadCellType())
    {
    case EncryptedStreamWriter.FieldType.Int64:
     value.SetLong(this.reader.ReadInt64());
     break;
    case EncryptedStreamWriter.FieldType.Decimal:
     value.SetDecimal(this.reader.ReadDecimal());
     break;
    case EncryptedStreamWriter.FieldType.String:
     value.SetText(this.reader.ReadString());
     break;
    case EncryptedStreamWriter.FieldType.Boolean:
     value.SetBoolean(this.reader.ReadBoolean());
     break;
    case EncryptedStreamWriter.FieldType.Integer:
     value.SetInt(this.reader.ReadInt32());
     break;
    case EncryptedStreamWriter.FieldType.Date:
     value.SetDate(this.reader.ReadDateTime());
     break;
    case EncryptedStreamWriter.FieldType.Time:
     // Time cells arrive as a full date-time, and only the time of day is kept.
     value.SetTime(this.reader.ReadDateTime().TimeOfDay);
     break;
    case EncryptedStreamWriter.FieldType.DateTime:
     value.SetDateTime(this.reader.ReadDateTime());
     break;
    case EncryptedStreamWriter.FieldType.Blob:
     value.SetBytes(this.reader.ReadBytes());
     break;
    }
    this.values.Add(value);
   }
   return true;
  }
  public VariantValue GetValue(string name)
  {
   name = name.ToLower();
   for (int i = 0; i < this.columns.Count; i++)
   {
    if (string.Equals(this.columns[i], name, System.StringComparison.OrdinalIgnoreCase))
    {
     return this.values[i];
    }
   }
   // An unknown column name throws while the client is open and yields an empty VariantValue
   // otherwise.
   if (this.client.isOpen)
   {
    throw new AppErrorException(ErrorCode.ColumnNotFound, string.Empty);
   }
   return new VariantValue();
  }
 }
