 /// <summary>
 /// Immutable record of eleven column settings, filled once by the constructor and exposed as
 /// public read-only fields.
 /// </summary>
 public sealed class ColumnMetadata
 {
  public readonly int Ordinal;
  public readonly string Name;
  public readonly string Caption;
  public readonly string Format;
  public readonly string Unit;
  public readonly string Alias;
  public readonly EngineKind Role;
  public readonly string Group;
  public readonly string Tag;
  public readonly bool IsHidden;
  public readonly string Notes;
  /// <summary>
  /// Arguments are stored by position, not by parameter name: scale goes to Ordinal, alias to Name
  /// and name to Caption, and visible is stored unchanged in IsHidden.
  /// </summary>
  public ColumnMetadata(int scale, string alias, string name, string @class, string dictname, string type, EngineKind dicttable, string dictcols, string defautlvalue, bool visible, string width)
  {
   this.Ordinal = scale;
   this.Name = alias;
   this.Caption = name;
   this.Format = @class;
   this.Unit = dictname;
   this.Alias = type;
   this.Role = dicttable;
   this.Group = dictcols;
   this.Tag = defautlvalue;
   this.IsHidden = visible;
   this.Notes = width;
  }
 }
