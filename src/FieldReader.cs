using System.Data;
using System.Windows.Forms;
#pragma warning disable IDE1006

/// <summary>
/// 数据表中单一变量的读写
/// </summary>
sealed class FieldReader
{
    /// <summary>
    /// Each setting is one row keyed by xmlnode and val, with its text in column t. A nonzero filter
    /// value adds a helloinformation match, so one key can hold a separate value for each filter value.
    /// </summary>
    private RecordList fields;
    private ConditionList conditions;
    private ValueList values;
    private RemoteClient connection;
    private string tableName;
    private int filterValue;
    public FieldReader(RemoteClient connection, string tableName, int filterValue)
    {
        SetConnection(connection);
        SetTableName(tableName);
        SetFilterValue(filterValue);
        fields = new RecordList();
        fields.AddDefaultItem();
        conditions = new ConditionList();
        values = new ValueList();
    }
    /// <summary>
    /// 数据库对象
    /// </summary>
    public RemoteClient GetConnection()
    {
        return connection;
    }
    /// <summary>
    /// 数据库对象
    /// </summary>
    public void SetConnection(RemoteClient value)
    {
        connection = value;
    }
    /// <summary>
    /// 数据表名
    /// </summary>
    public string GetTableName()
    {
        return tableName;
    }
    /// <summary>
    /// 数据表名
    /// </summary>
    public void SetTableName(string value)
    {
        tableName = value;
    }
    /// <summary>
    /// 附加筛选值，为0时不使用
    /// </summary>
    public int GetFilterValue()
    {
        return filterValue;
    }
    /// <summary>
    /// 附加筛选值，为0时不使用
    /// </summary>
    public void SetFilterValue(int value)
    {
        filterValue = value;
    }
    /// <summary>
    /// 读取数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="default">默认值</param>
    public string ReadText(string xmlnode, string val, string @default)
    {
        string result = @default;
        // The condition and value lists are shared fields reused by every call, so one instance
        // must not be used by two callers at once.
        conditions.Clear();
        conditions.AddCondition("xmlnode", ComparisonOperator.Equal, VariantValue.FromText(xmlnode));
        conditions.AddCondition("val", ComparisonOperator.Equal, VariantValue.FromText(val));
        if (GetFilterValue() != 0)
        {
            conditions.AddCondition("helloinformation", ComparisonOperator.Equal, VariantValue.FromInt(GetFilterValue()));
        }
        TableReader reader = GetConnection().Query(GetTableName(), fields, conditions, null, 0, -1);
        // When several rows match, only the first one returned is used.
        if (reader.RowCount > 0)
        {
            reader.Read();
            result = reader.GetValue("t").GetText();
        }
        else
        {
            result = @default;
        }
        return result;
    }
    /// <summary>
    /// 读取数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="default">默认值</param>
    public int ReadInt(string xmlnode, string val, int @default)
    {
        int result = @default;
        try
        {
            // An empty default makes a missing row and an empty stored value both fall back to the
            // caller's default.
            string text = ReadText(xmlnode, val, string.Empty);
            if (!string.IsNullOrEmpty(text))
            {
                // Stored text such as abc reads as the default.
                if (!int.TryParse(text, out result))
                {
                    result = @default;
                }
            }
        }
        catch
        {
            result = @default;
        }
        return result;
    }
    /// <summary>
    /// 读取数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="default">默认值</param>
    public bool ReadBool(string xmlnode, string val, bool @default)
    {
        bool result = @default;
        try
        {
            string text = ReadText(xmlnode, val, string.Empty);
            if (!string.IsNullOrEmpty(text))
            {
                // Any non-empty text other than "0" counts as true. WriteBool stores "1" or "0".
                result = text != "0";
            }
        }
        catch
        {
            result = @default;
        }
        return result;
    }
    /// <summary>
    /// 读取数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="default">默认值</param>
    public decimal ReadDecimal(string xmlnode, string val, decimal @default)
    {
        decimal result = @default;
        try
        {
            string text = ReadText(xmlnode, val, string.Empty);
            if (!string.IsNullOrEmpty(text))
            {
                // Parsing uses the current culture, as WriteDecimal's ToString does. The value
                // therefore reads back only under the same culture. Unparsable text gives the
                // default.
                if (!decimal.TryParse(text, out result))
                {
                    result = @default;
                }
            }
        }
        catch
        {
            result = @default;
        }
        return result;
    }
    /// <summary>
    /// 写入数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="t">Text</param>
    public bool WriteText(string xmlnode, string val, string t)
    {
        bool result = false;
        try
        {
            conditions.Clear();
            conditions.AddCondition("xmlnode", ComparisonOperator.Equal, VariantValue.FromText(xmlnode));
            conditions.AddCondition("val", ComparisonOperator.Equal, VariantValue.FromText(val));
            if (GetFilterValue() != 0)
            {
                conditions.AddCondition("helloinformation", ComparisonOperator.Equal, VariantValue.FromInt(GetFilterValue()));
            }
            // If SendBool is true for the key, only t is updated on the matching rows. Otherwise a
            // full row is inserted.
            if (GetConnection().SendBool(GetTableName(), conditions))
            {
                values.Clear();
                values.AddValue("t", VariantValue.FromText(t));
                result = GetConnection().SendCountWith(GetTableName(), values, conditions) > 0;
                return result;
            }
            values.Clear();
            values.AddValue("xmlnode", VariantValue.FromText(xmlnode));
            values.AddValue("val", VariantValue.FromText(val));
            values.AddValue("t", VariantValue.FromText(t));
            if (GetFilterValue() != 0)
            {
                // The insert must carry the same filter column that reads filter on, or ReadText
                // would never find the new row.
                values.AddValue("helloinformation", VariantValue.FromInt(GetFilterValue()));
            }
            GetConnection().SendCount(GetTableName(), values);
            result = true;
        }
        catch
        {
        }
        // Any exception in the update or insert is swallowed and reported as false.
        return result;
    }
    /// <summary>
    /// 写入数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="t">Text</param>
    public bool WriteInt(string xmlnode, string val, int t)
    {
        return WriteText(xmlnode, val, t.ToString());
    }
    /// <summary>
    /// 写入数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="t">Text</param>
    public bool WriteBool(string xmlnode, string val, bool t)
    {
        // Stored as "1" or "0" to match ReadBool, which treats everything except "0" as true.
        return WriteText(xmlnode, val, (!t) ? "0" : "1");
    }
    /// <summary>
    /// 写入数据表中的单一变量
    /// </summary>
    /// <param name="xmlnode">第一键头</param>
    /// <param name="val">第二键头</param>
    /// <param name="t">Text</param>
    public bool WriteDecimal(string xmlnode, string val, decimal t)
    {
        // Uses the current culture. A comma decimal separator is written as it stands.
        return WriteText(xmlnode, val, t.ToString());
    }
}
