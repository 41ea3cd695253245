/*
 * Exports the selected records and their line rows as one XML file, runs that file through a
 * BatchRunner, then marks and shows the results. RunBackup drives each step in order: read the
 * settings section, let the user pick in a dialog that gets this exporter as its Context, save the
 * settings, write the file, save the target, run the batch, then mark rows and open the results
 * dialog. Any failing step ends the run with false. WriteExportFile adds one row to the result
 * table for each exported record, and MarkExported later updates those rows from a database
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Data;
using System.Windows.Forms;

internal sealed class BackupExporter
{
    private UpdateManager context;
    private ImportController database;
    private String annotation;
    private bool exportAll;
    private String outputPath;
    private String resultName;
    private DataTable table;
    /// <summary>
    /// One instance serves every CreateFileName call, so names made in quick succession do not
    /// share a seed.
    /// </summary>
    private Random random = new Random();
    /// <summary>
    /// Section name built in the constructor; LoadSettings and SaveSettings both use it, so they
    /// read and write the same keys.
    /// </summary>
    private String section = String.Empty;
    public BackupExporter(UpdateManager context, ImportController database)
    {
        SetContext(context);
        SetDatabase(database);
        // Reads settings through GetContext, so SetContext must already have run.
        section = StringResources.Get(2062146918) + GetContext().GetSettings().GetEncodedName();
        CreateTable();
    }

    public UpdateManager GetContext()
    {
        return this.context;
    }

    public void SetContext(UpdateManager value)
    {
        this.context = value;
    }

    public ImportController GetDatabase()
    {
        return this.database;
    }

    public void SetDatabase(ImportController value)
    {
        this.database = value;
    }

    public String GetAnnotation()
    {
        return this.annotation;
    }

    public void SetAnnotation(String value)
    {
        this.annotation = value;
    }

    public bool GetExportAll()
    {
        return this.exportAll;
    }

    public void SetExportAll(bool value)
    {
        this.exportAll = value;
    }

    public String GetOutputPath()
    {
        return this.outputPath;
    }

    private void SetOutputPath(String value)
    {
        this.outputPath = value;
    }

    public String GetResultName()
    {
        return this.resultName;
    }

    private void SetResultName(String value)
    {
        this.resultName = value;
    }

    public DataTable GetTable()
    {
        return this.table;
    }

    public void SetTable(DataTable value)
    {
        this.table = value;
    }

    /// <summary>
    /// Returns true only when every step succeeds. The progress display opens after the picker
    /// closes, and each later early return hides it again.
    /// </summary>
    public bool RunBackup(Form owner)
    {
        bool result = false;
        if(!LoadSettings())
	{
		return result;
	}
        if(!SelectRecords(owner))
	{
		return result;
	}
        GetContext().ShowProgress(StringResources.Get(2062146826), false);
        // Runs after the picker closes, so values the picker may have set through its Context are
        // the ones stored.
        if(!SaveSettings())
	{
		GetContext().HideProgress();
		return result;
	}
        if(!WriteExportFile(owner))
	{
		GetContext().HideProgress();
		return result;
	}
        ConfigWriter writer = new ConfigWriter(GetContext());
        if(!writer.SaveTarget(AccessMode.Default))
	{
		GetContext().HideProgress();
		return result;
	}
        List< String> files = new List< String>();
        files.Add(GetOutputPath());
        BatchRunner runner = new BatchRunner(GetContext(), files);
        if(!runner.RunAll())
	{
		GetContext().HideProgress();
		return result;
	}
        // Only the first table name is kept; if the runner reports none, the result name keeps its
        // earlier value, null on a first run.
        if (runner.GetTableNames().Count > 0)
        {
            SetResultName(runner.GetTableNames()[0]);
        }
        result = true;
        // Rows are marked only after the batch run succeeded.
        MarkExported();
        GetContext().HideProgress();
        ColumnEditorModel editor = new ColumnEditorModel(GetContext(), GetTable(), GetOutputPath(), GetResultName());
        editor.ShowResultsDialog(owner);
        return result;
    }

    /// <summary>
    /// Missing keys fall back to an empty annotation and false. This method always returns true.
    /// </summary>
    public bool LoadSettings()
    {
        XmlConfig config = new XmlConfig(GetContext().GetSettingsPath(), true);
        SetAnnotation(config.GetText(section, StringResources.Get(2062146975), string.Empty));
        SetExportAll(config.GetBool(section, StringResources.Get(2062146956), false));
        config.Close();
        config = null;
        return true;
    }

    /// <summary>
    /// Writes the same section and keys LoadSettings reads, and saves before closing.
    /// </summary>
    public bool SaveSettings()
    {
        XmlConfig config = new XmlConfig(GetContext().GetSettingsPath(), true);
        config.SetText(section, StringResources.Get(2062146975), GetAnnotation(), false);
        config.SetBool(section, StringResources.Get(2062146956), GetExportAll(), false);
        config.Save();
        config.Close();
        config = null;
        return true;
    }

    /// <summary>
    /// For each non-deleted result row, looks up one record by three conditions: the booking info
    /// Id, a fixed condition and the row's file name as set by AddResultRow. On a match the flag
    /// column becomes true and the text column takes the record's value; rows without a match keep
    /// false and the empty string. AcceptChanges also ends the edit begun with BeginEdit.
    /// </summary>
    private bool MarkExported()
    {
        foreach ( DataRow row in GetTable().Rows)
        {
            if(row.RowState == DataRowState.Deleted)
	{
		continue;
	}
            SchemaReader connection = GetContext().GetSettings().GetConnection();
            String tableName = StringResources.Get(2062146996);
            String[] conditions = new String[3];
            conditions[0] = string.Format(StringResources.Get(2062146983), GetContext().GetSettings().GetBookingInfo().Id);
            conditions[1] = StringResources.Get(2062146644);
            conditions[2] = string.Format(StringResources.Get(2062146625), row[StringResources.Get(2062146662)].ToString());
            TableReader record = DataLoader.LoadRecord(connection, tableName, DataLoader.Conditions.Create(conditions), null, null, 0, -1);
            if(record == null)
	{
		continue;
	}
            row.BeginEdit();
            row[StringResources.Get(2062130064)] = true;
            row[StringResources.Get(2062129957)] = record.GetValue(StringResources.Get(2062146579)).GetText();
            row.AcceptChanges();
        }
        return true;
    }

    /// <summary>
    /// Parts are passed as strings, so no zero padding applies: month 3 yields "3", not "03".
    /// Random.Next excludes its upper bound, so the suffix ranges from 1 to 99999.
    /// </summary>
    private String CreateFileName()
    {
        String format = StringResources.Get(2062146564);
        object[] parts = new object[8];
        parts[0] = DateTime.Now.Year.ToString();
        parts[1] = DateTime.Now.Month.ToString();
        parts[2] = DateTime.Now.Day.ToString();
        parts[3] = DateTime.Now.Hour.ToString();
        parts[4] = DateTime.Now.Minute.ToString();
        parts[5] = DateTime.Now.Second.ToString();
        parts[6] = DateTime.Now.Millisecond.ToString();
        parts[7] = random.Next(1, 100000).ToString();
        return string.Format(format, parts);
    }

    /// <summary>
    /// The picker receives this exporter as Context, is disposed even if ShowDialog throws, and
    /// only OK counts as success.
    /// </summary>
    private bool SelectRecords( Form owner)
    {
        bool result = false; RecordPickerForm picker = new RecordPickerForm(); try { picker.Context = this;
        if(picker.ShowDialog(owner) == DialogResult.OK)
	{
		result = true;
	} } finally { picker.Dispose(); }
        return result;
    }

    /// <summary>
    /// Builds declaration, root and entries container, then adds one entry per qualifying record.
    /// It saves the document under a new GUID in the temp directory. A validation failure aborts
    /// the whole file before anything is saved. Result rows already added for earlier records stay
    /// in the table.
    /// </summary>
    private bool WriteExportFile( Form owner)
    {
        XmlNode element; XmlDocument document; XmlNode valueNode, entry; bool result = false;
        document = new XmlDocument();
        XmlNode lineNode;
        List< DataRow> lines;
        XmlNode root, entries;
        String fileName;
        XmlNode declaration = document.CreateXmlDeclaration(StringResources.Get(2062146599), StringResources.Get(2062146781), 
        null);
        document.AppendChild(declaration);
        root = document.CreateElement(StringResources.Get(2062146760));
        document.AppendChild(root);
        entries = document.CreateElement(StringResources.Get(2062146808));
        root.AppendChild(entries);
        foreach ( DataRow record in GetDatabase().GetDataSet().Tables[StringResources.Get(2062128958)].Select())
        {
            if(record.RowState != DataRowState.Deleted)
	{
		// When exportAll is false every record qualifies; when true, only records whose flag
		// column is nonzero.
		if(!GetExportAll() || (int) record[StringResources.Get(2062128675)] != 0)
	{
		lines = GetLines(record);
		// Records with no live lines get no entry and no result row.
		if(lines.Count != 0)
	{
		// Checked before any element for this record is created.
		if(!ValidateQueries(record, lines, owner))
	{
		return result;
	}
		entry = document.CreateElement(StringResources.Get(2062146791));
		entries.AppendChild(entry);
		fileName = CreateFileName();
		AddResultRow(fileName, record[StringResources.Get(2062127114)].ToString());
		// The annotation element is written only when the annotation is non-empty.
		if(!String.IsNullOrEmpty(GetAnnotation()))
	{
		element = document.CreateElement(StringResources.Get(2062146712));
		element.InnerText = GetAnnotation();
		entry.AppendChild(element);
	}
		element = document.CreateElement(StringResources.Get(2062146697));
		element.InnerText = fileName;
		entry.AppendChild(element);
		// The same flag as the filter adds a value element taken from the record and a fixed-text
		// element.
		if((int) record[StringResources.Get(2062128675)] != 0)
	{
		element = document.CreateElement(StringResources.Get(2062146742));
		entry.AppendChild(element);
		valueNode = document.CreateElement(StringResources.Get(2062128792));
		valueNode.InnerText = record[StringResources.Get(2062127260)].ToString();
		element.AppendChild(valueNode);
		element = document.CreateElement(StringResources.Get(2062146731));
		element.InnerText = StringResources.Get(2062137794);
		entry.AppendChild(element);
	}
		foreach ( DataRow line in lines)
	{
		lineNode = document.CreateElement(StringResources.Get(2062147419));
		element = document.CreateElement(StringResources.Get(2062147405));
		// XmlConvert writes the decimal culture-independently, e.g. 1.5 rather than "1,5".
		element.InnerText = XmlConvert.ToString((decimal) line[StringResources.Get(2062127507)]);
		lineNode.AppendChild(element);
		element = document.CreateElement(StringResources.Get(2062128749));
		lineNode.AppendChild(element);
		valueNode = document.CreateElement(StringResources.Get(2062128792));
		valueNode.InnerText = line[StringResources.Get(2062128876)].ToString();
		element.AppendChild(valueNode);
		element = document.CreateElement(StringResources.Get(2062147455));
		lineNode.AppendChild(element);
		valueNode = document.CreateElement(StringResources.Get(2062128792));
		valueNode.InnerText = line[StringResources.Get(2062128826)].ToString();
		element.AppendChild(valueNode);
		entry.AppendChild(lineNode);
	}
	}
	}
	}
        }
        // The GUID is appended directly to the temp directory text, so that text must already end
        // with a path separator for the file to land inside it.
        SetOutputPath(GetContext().GetTempDirectory() + Guid.NewGuid().ToString());
        // On a save error, shows the path and exception message and returns false.
        try { document.Save(GetOutputPath());
        } catch ( Exception ex) { GetContext().ShowError(string.Format(StringResources.Get(2062147441), GetOutputPath(), 
        ex.Message));
        return result; }
        GetContext().GetLogMessages().Add(GetOutputPath());
        result = true;
        return result;
    }

    /// <summary>
    /// Collects a message for each locked value before deciding: the record's value when its flag
    /// is nonzero, plus both value columns of every line. This reports all locks at once. If any is
    /// locked, it hides progress, shows the messages in a read-only dialog and returns false.
    /// </summary>
    private bool ValidateQueries( DataRow record, List< DataRow> lines, Form owner)
    {
        bool result = false;
        StringBuilder message = new StringBuilder(StringResources.Get(2062147570));
        message.AppendLine();
        message.AppendLine();
        bool blocked = false;
        if((int) record[StringResources.Get(2062128675)] != 0)
	{
		if(QueryContainer.RecordQueries.IsLocked(record[StringResources.Get(2062127260)].ToString()))
	{
		message.AppendLine(string.Format(StringResources.Get(2062147298), record[StringResources.Get(2062127114)].ToString()));
		blocked = true;
	}
	}
        foreach ( DataRow line in lines)
	{
		if(QueryContainer.RecordQueries.IsLocked(line[StringResources.Get(2062128876)].ToString()))
	{
		message.AppendLine(string.Format(StringResources.Get(2062147237), line[StringResources.Get(2062127442)].ToString()));
		blocked = true;
	}
		if(QueryContainer.RecordQueries.IsLocked(line[StringResources.Get(2062128826)].ToString()))
	{
		message.AppendLine(string.Format(StringResources.Get(2062145812), line[StringResources.Get(2062127442)].ToString()));
		blocked = true;
	}
	}
        if(blocked)
	{
		GetContext().HideProgress();
		ParameterDialogModel dialog = new ParameterDialogModel(GetContext(), StringResources.Get(2062134704), message.ToString());
		dialog.SetAllowEdit(false);
		dialog.ShowEditDialog(owner);
		return result;
	}
        result = true;
        return result;
    }

    /// <summary>
    /// The last two columns start empty and false; MarkExported fills them for rows it can match.
    /// </summary>
    private void AddResultRow(String fileName, String recordName)
    {
        DataRow row = GetTable().NewRow();
        row[StringResources.Get(2062135072)] = Guid.NewGuid();
        row[StringResources.Get(2062129924)] = recordName;
        row[StringResources.Get(2062146662)] = fileName;
        row[StringResources.Get(2062129957)] = string.Empty;
        row[StringResources.Get(2062130064)] = false;
        GetTable().Rows.Add(row);
    }

    /// <summary>
    /// Formats the filter with the record's Guid id and drops deleted line rows.
    /// </summary>
    private List< DataRow> GetLines( DataRow record)
    {
        List< DataRow> lines = new List< DataRow>();
        DataTable lineTable = GetDatabase().GetDataSet().Tables[StringResources.Get(2062128930)];
        String filter = StringResources.Get(2062146041);
        Guid id = (Guid) record[StringResources.Get(2062135072)];
        DataRow[] rows = lineTable.Select(string.Format(filter, id.ToString()));
        foreach ( DataRow line in rows)
        {
            if(line.RowState != DataRowState.Deleted)
	{
		lines.Add(line);
	}
        }
        return lines;
    }

    /// <summary>
    /// The five column names must match those used by AddResultRow and MarkExported.
    /// </summary>
    private void CreateTable()
    {
        SetTable(new DataTable());
        GetTable().Columns.Add(StringResources.Get(2062135072), typeof(Guid));
        GetTable().Columns.Add(StringResources.Get(2062129924), typeof(String));
        GetTable().Columns.Add(StringResources.Get(2062146662), typeof(String));
        GetTable().Columns.Add(StringResources.Get(2062129957), typeof(String));
        GetTable().Columns.Add(StringResources.Get(2062130064), typeof(bool));
    }


}
