using System;
using System.IO;
using System.Text;

/// <summary>
/// One command to the native engine. The request holds the command name, the token and the flag,
/// then the arguments in the order they are written; Execute hands it to the engine and keeps the
/// reply, which the reads take apart in the order it was written. Every value crosses as its type
/// tag followed by its bytes (little-endian), so the engine can take apart values of any type. The
/// reply holds the bytes alone, in the order the caller reads them, and starts with a status,
/// non-zero for an error followed by its text; only table cells carry a tag.
/// </summary>
public sealed class EncryptedStreamWriter
{
	public enum FieldType : byte
	{
		Null,
		Boolean,
		Integer,
		Long,
		Int64 = Long,
		Decimal,
		Text,
		String = Text,
		Date,
		Time,
		DateTime,
		Bytes,
		Image = Bytes,
		Blob = Bytes,
	}

	/// <summary>
	/// Tags of the two framing values that FieldType has no member for.
	/// </summary>
	private const byte ByteTag = 10;
	private const byte UIntTag = 11;

	private readonly NativeMethods native;
	private readonly MemoryStream request = new MemoryStream();
	private readonly BinaryWriter writer;
	private BinaryReader reader;

	public EncryptedStreamWriter(NativeMethods native, string name, byte[] token, bool flag)
	{
		this.native = native;
		this.writer = new BinaryWriter(this.request, Encoding.UTF8);
		this.Write(name);
		this.Write(token);
		this.Write(flag);
	}

	#region "Request"

	public void Write(int value) { this.Tag(FieldType.Integer); this.writer.Write(value); }
	public void Write(bool value) { this.Tag(FieldType.Boolean); this.writer.Write(value); }
	public void Write(long value) { this.Tag(FieldType.Long); this.writer.Write(value); }
	public void WriteDate(DateTime value) { this.Tag(FieldType.Date); this.writer.Write(value.Ticks); }
	public void WriteTime(DateTime value) { this.Tag(FieldType.Time); this.writer.Write(value.Ticks); }
	public void WriteDateTime(DateTime value) { this.Tag(FieldType.DateTime); this.writer.Write(value.Ticks); }
	public void WriteNull() { this.Tag(FieldType.Null); }

	public void Write(byte value)
	{
		this.writer.Write(ByteTag);
		this.writer.Write(value);
	}

	public void WriteUInt32(uint value)
	{
		this.writer.Write(UIntTag);
		this.writer.Write(value);
	}

	public void Write(decimal value)
	{
		this.Tag(FieldType.Decimal);
		foreach (int part in decimal.GetBits(value))
		{
			this.writer.Write(part);
		}
	}

	/// <summary>
	/// A null text crosses as length -1, so it stays apart from an empty one.
	/// </summary>
	public void Write(string value)
	{
		this.Tag(FieldType.Text);
		this.WriteBlock(value == null ? null : Encoding.UTF8.GetBytes(value));
	}

	public void Write(byte[] value)
	{
		this.Tag(FieldType.Bytes);
		this.WriteBlock(value);
	}

	private void Tag(FieldType type) => this.writer.Write((byte)type);

	private void WriteBlock(byte[] data)
	{
		this.writer.Write(data == null ? -1 : data.Length);
		if (data != null)
		{
			this.writer.Write(data);
		}
	}

	/// <summary>
	/// Sends the request and keeps the reply for the reads. An error status throws with the
	/// engine's text as the detail.
	/// </summary>
	public void Execute()
	{
		this.writer.Flush();
		this.reader = new BinaryReader(new MemoryStream(this.native.Execute(this.request.ToArray())), Encoding.UTF8);
		int status = this.ReadInt32();
		if (status != 0)
		{
			throw new AppErrorException(ErrorCode.msg_NotSuccessSQLCommand, this.ReadString());
		}
	}

	#endregion

	#region "Reply"

	public bool ReadBoolean() => this.reader.ReadBoolean();
	public int ReadInt32() => this.reader.ReadInt32();
	public long ReadInt64() => this.reader.ReadInt64();
	public string ReadString() => this.ReadBlock() is byte[] data ? Encoding.UTF8.GetString(data) : null;
	public DateTime ReadDateTime() => new DateTime(this.reader.ReadInt64());
	public byte ReadByte() => this.reader.ReadByte();
	public uint ReadUInt32() => this.reader.ReadUInt32();

	/// <summary>
	/// The type tag of the next table cell, the one reply value whose type varies; the cell's
	/// value follows.
	/// </summary>
	public byte ReadCellType() => this.reader.ReadByte();
	public byte[] ReadBytes() => this.ReadBlock();

	public decimal ReadDecimal()
	{
		return new decimal(new int[] { this.reader.ReadInt32(), this.reader.ReadInt32(), this.reader.ReadInt32(), this.reader.ReadInt32() });
	}

	private byte[] ReadBlock()
	{
		int length = this.reader.ReadInt32();
		return length < 0 ? null : this.reader.ReadBytes(length);
	}

	#endregion
}
