 /// <summary>
 /// Immutable holder for five values, each stored unchanged from the matching constructor argument
 /// in a public read-only field.
 /// </summary>
 public sealed class ColumnInfo
 {
  public readonly string Title;
  public readonly int Size;
  public readonly string Label;
  public readonly string Path;
  public readonly string Mode;
  public ColumnInfo(string title, int size, string label, string path, string mode)
  {
   this.Title = title;
   this.Size = size;
   this.Label = label;
   this.Path = path;
   this.Mode = mode;
  }
 }
