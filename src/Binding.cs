#pragma warning disable IDE1006

/// <summary>
/// 键值绑定
/// </summary>
public sealed class Binding
{
    /// <summary>
    /// 键
    /// </summary>
    public readonly string Key;
    /// <summary>
    /// 值
    /// </summary>
    public readonly VariantValue Value;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="key">键</param>
    /// <param name="value">值</param>
    public Binding(string key, VariantValue value)
    {
        // Both fields are readonly, so a binding cannot change after construction. Neither
        // argument is checked for null.
        Key = key;
        Value = value;
    }
}
