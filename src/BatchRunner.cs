/*
 * Runs an external table-creation tool once for each entry in files, in list order, and waits for
 * each run to end before starting the next. Each entry's table name is added to both results and
 * the host's log before the tool starts. At the first failure to start, the error is shown, false
 * is returned and the remaining entries are skipped. results still holds the names added up to and
 * including the failing one. An empty list runs nothing and returns true.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
#pragma warning disable IDE1006

/// <summary>
/// 批量建表
/// </summary>
sealed class BatchRunner
{
    private UpdateManager host;
    private List<string> files;
    private List<string> results;
    public BatchRunner(UpdateManager host, List<string> files)
    {
        this.host = host;
        this.files = files;
        this.results = new List<string>();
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
    /// 组GUID
    /// </summary>
    public List<string> GetFiles()
    {
        return files;
    }
    /// <summary>
    /// 组GUID
    /// </summary>
    public void SetFiles(List<string> value)
    {
        files = value;
    }
    /// <summary>
    /// 生成的表名集合
    /// </summary>
    public List<string> GetTableNames()
    {
        return results;
    }
    /// <summary>
    /// 生成的表名集合
    /// </summary>
    public void SetTableNames(List<string> value)
    {
        results = value;
    }
    /// <summary>
    /// 为每个组调用外部程序建表
    /// </summary>
    public bool RunAll()
    {
        object[] arguments;
        string tableName;
        System.Diagnostics.ProcessStartInfo startInfo;
        bool result = false;
        System.Diagnostics.Process exeProcess;
        foreach (string file in GetFiles())
        {
            // The loop blocks the UI thread while each tool runs, so pending window messages are
            // handled between runs.
            System.Windows.Forms.Application.DoEvents();
            // For the entry abc, the name is MNabcBaseTableCreate.
            tableName = string.Format("MN{0}BaseTableCreate", file);
            GetTableNames().Add(tableName);
            GetHost().GetLogMessages().Add(tableName);
            startInfo = new System.Diagnostics.ProcessStartInfo();
            // The output path is joined to the file name with no separator, so it must already end
            // with one.
            startInfo.FileName = GetHost().GetSettings().GetOutputPath() + "createtable.exe";
            arguments = new object[5];
            arguments[0] = QuoteArgument(tableName);
            arguments[1] = QuoteArgument(GetHost().GetSettings().GetFolderKey());
            arguments[2] = QuoteArgument(GetHost().GetSettings().GetPathKey());
            arguments[3] = QuoteArgument(GetHost().GetSettings().GetUser());
            arguments[4] = QuoteArgument(file);
            // Only the last argument is wrapped in brackets, and the brackets sit outside any
            // quotes. With a user alice and the entry a b, the end of the command line is alice
            // ["a b"].
            startInfo.Arguments = string.Format("{0} {1} {2} {3} [{4}]", arguments);
            try
            {
                using (exeProcess = System.Diagnostics.Process.Start(startInfo))
                {
                    // Only a failure to start or wait is handled here. The tool's exit code is not
                    // read, so a run that ends with an error still counts as done.
                    exeProcess.WaitForInputIdle();
                    exeProcess.WaitForExit();
                }
            }
            catch (Exception e)
            {
                GetHost().ShowError(string.Format("启动外部程序{0}失败。\r\n\r\n{1}", startInfo.FileName, Environment.NewLine + Environment.NewLine + e.Message));
                return result;
            }
        }
        result = true;
        return result;
    }
    /// <summary>
    /// 为命令行参数加引号，仅在为空或含空白或引号时
    /// </summary>
    private static string QuoteArgument(object value)
    {
        // Null becomes empty. Text without blanks, tabs or quotes is returned unquoted; empty
        // text is quoted, so it still takes its place in the argument list.
        string text = Convert.ToString(value);
        if (text.Length > 0 && text.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
        {
            return text;
        }
        // Backslashes in front of a quote are doubled and the quote is escaped, so a\"b becomes
        // a\\\"b.
        string escaped = Regex.Replace(text, @"(\\*)""", @"$1$1\""");
        // Trailing backslashes are doubled so they cannot escape the closing quote. For example,
        // C:\my dir\ becomes "C:\my dir\\".
        escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        return "\"" + escaped + "\"";
    }
}
