 public sealed class ColumnInfo
 {
  public readonly string Name;
  public readonly int Size;
  public readonly string Caption;
  public readonly string Format;
  public readonly string Description;
  public ColumnInfo(string alias, int size, string type, string param, string defvalue)
  {
   this.Name = alias;
   this.Size = size;
   this.Caption = type;
   this.Format = param;
   this.Description = defvalue;
  }
 }
