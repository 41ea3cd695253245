 public sealed class ColumnInfo
 {
  public readonly string Name;
  public readonly int Size;
  public readonly string Caption;
  public readonly string Format;
  public readonly string Description;
  public ColumnInfo(string title, int size, string label, string path, string mode)
  {
   this.Name = title;
   this.Size = size;
   this.Caption = label;
   this.Format = path;
   this.Description = mode;
  }
 }
