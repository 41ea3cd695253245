/*
 * Sends a single value to the remote side through the RemoteClient base. Each method creates a
 * named command, writes one string and executes it. SetId writes the GUID in "D" form, which is 32
 * hex digits with hyphens, for example 00000000-0000-0000-0000-000000000000.
 */
using System;

#pragma warning disable IDE1006

/// <summary>
/// 数据库专项方法
/// </summary>
public sealed class ValueSetter : RemoteClient
{
    public ValueSetter(NativeMethods native, byte[] token) : base(native, token)
    {
    }

    /// <summary>
    /// 发送文本值。
    /// </summary>
    /// <param name="value">值</param>
    public void SetText(string value)
    {
        EncryptedStreamWriter command = CreateCommand("settinginternalerrors", false);
        command.Write(value);
        command.Execute();
    }
    /// <summary>
    /// 发送GUID值。
    /// </summary>
    public void SetId(Guid id)
    {
        EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062137834), false);
        command.Write(id.ToString("D"));
        command.Execute();
    }
}
