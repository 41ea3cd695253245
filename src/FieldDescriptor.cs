#pragma warning disable IDE1006

/// <summary>
/// 字段描述
/// </summary>
public sealed class FieldDescriptor
{
    /// <summary>
    /// 名称
    /// </summary>
    public readonly string name;
    /// <summary>
    /// 小写形式的名称
    /// </summary>
    public readonly string lowerName;
    /// <summary>
    /// 字段类型
    /// </summary>
    public readonly ColumnType kind;
    /// <summary>
    /// 编号
    /// </summary>
    public readonly int id;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="name">名称</param>
    /// <param name="kind">字段类型</param>
    /// <param name="id">编号</param>
    public FieldDescriptor(string name, ColumnType kind, int id)
    {
        this.name = name;
        // Lower-cased once with the current culture, so comparisons need not repeat it. A null
        // name throws here.
        lowerName = name.ToLower();
        this.kind = kind;
        this.id = id;
    }
}
