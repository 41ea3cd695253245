/*
 * Lists the available data sources in a three-column table (a Guid, a name and an int) and lets
 * the user pick one in SelectionForm. The constructor creates the table columns, LoadRows adds one
 * row per source, and ShowSelectionDialog fills the rows before handing this object to the form.
 * The dialog reports success only when it closes with OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
#pragma warning disable IDE1006

/// <summary>
/// 选择数据源
/// </summary>
sealed class ImportTask
{
    private UpdateManager host;
    private DataTable table;
    private bool includeAll;
    private DataRow currentRow;
    private int selectedId;
    public ImportTask(UpdateManager host, bool includeAll)
    {
        SetHost(host);
        SetIncludeAll(includeAll);
        CreateTable();
    }
    /// <summary>
    /// 设置
    /// </summary>
    public UpdateManager GetHost()
    {
        return host;
    }
    /// <summary>
    /// 设置
    /// </summary>
    public void SetHost(UpdateManager value)
    {
        host = value;
    }
    /// <summary>
    /// 数据项列表
    /// </summary>
    public DataTable GetTable()
    {
        return table;
    }
    /// <summary>
    /// 数据项列表
    /// </summary>
    public void SetTable(DataTable value)
    {
        table = value;
    }
    /// <summary>
    /// 是否包含所有记录
    /// </summary>
    public bool GetIncludeAll()
    {
        return includeAll;
    }
    /// <summary>
    /// 是否包含所有记录
    /// </summary>
    public void SetIncludeAll(bool value)
    {
        includeAll = value;
    }
    /// <summary>
    /// 选中的行
    /// </summary>
    public DataRow GetCurrentRow()
    {
        return currentRow;
    }
    /// <summary>
    /// 选中的行
    /// </summary>
    public void SetCurrentRow(DataRow value)
    {
        currentRow = value;
    }
    /// <summary>
    /// 选中的索引
    /// </summary>
    public int GetSelectedId()
    {
        return selectedId;
    }
    /// <summary>
    /// 选中的索引
    /// </summary>
    public void SetSelectedId(int value)
    {
        selectedId = value;
    }
    /// <summary>
    /// 显示选择对话框
    /// </summary>
    /// <param name="owner">Owner</param>
    public bool ShowSelectionDialog(Form owner)
    {
        bool result = false;
        if (!LoadRows())
        {
            return result;
        }
        // The using block disposes the form once ShowDialog returns, because closing a modal form
        // does not dispose it.
        using (SelectionForm form = new SelectionForm())
        {
            form.SetSelectedSource(this);
            // Any other result, such as Cancel or closing from the title bar, leaves result false.
            if (form.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
            {
                result = true;
            }
        }
        return result;
    }
    /// <summary>
    /// 获取数据项
    /// </summary>
    public bool LoadRows()
    {
        DataRow dr;
        TableReader dataBases = DataLoader.LoadRecord(GetHost().GetSettings().GetConnection(), StringResources.GetString(2062128641), null, null, null, 0, -1);
        // A null reader adds no rows, yet LoadRows still returns true.
        if (dataBases != null)
        {
            // The first record is read before Read is called, so the reader must already be on a
            // row. The loop ends when Read reports there are no more records.
            do
            {
                // With IncludeAll set, every source is listed. Otherwise only sources whose
                // resource-named flag column is false are listed.
                if (GetIncludeAll() || !dataBases.GetValue(StringResources.GetString(2062143565)).GetBoolean())
                {
                    dr = GetTable().NewRow();
                    // Each row gets a new Guid. The table is not cleared first, so calling
                    // LoadRows again appends every source a second time with new ids.
                    dr[StringResources.ani(2062135072)] = Guid.NewGuid();
                    dr[StringResources.ani(2062127114)] = dataBases.GetValue("name").GetText();
                    dr[StringResources.ani(2062128675)] = dataBases.GetValue("internal").GetInt();
                    GetTable().Rows.Add(dr);
                }
            } while (dataBases.Read());
        }
        return true;
    }
    /// <summary>
    /// 创建数据表结构
    /// </summary>
    private void CreateTable()
    {
        SetTable(new DataTable());
        // These column names come from the same resource ids that LoadRows uses to index rows. If
        // the two drift apart, that indexing fails.
        GetTable().Columns.Add(StringResources.ani(2062135072), typeof(Guid));
        GetTable().Columns.Add(StringResources.ani(2062127114), typeof(string));
        GetTable().Columns.Add(StringResources.ani(2062128675), typeof(int));
    }
}
