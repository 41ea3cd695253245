/// <summary>
/// Loads database records into an in-memory table for a selection dialog, shows a model's table in
/// a read-only grid form, makes sure a settings record exists before rewriting it, and wraps a
/// remote native client in typed calls. DataImporter builds its table in the constructor, fills it
/// through LoadRows and passes itself as the model to a modal dialog. ResultsForm reads its table
/// and path from a ColumnEditorModel that must be set before the form loads. ConfigWriter chains
/// SaveTarget, EnsureRecord and UpdateRecord, and each failure is reported through the host's
/// ShowError and makes the chain return false. GuardedTabControl stops the user from changing tabs
/// while still letting code switch them, and NativeWrapper sends one command per call and reads the
/// reply fields in a fixed order.
/// </summary>
internal sealed class DataImporter
{
	private UpdateManager context;

	private System.Data.DataTable table;

	/// <summary>
	/// Chooses whether LoadRows adds an extra condition to its query; only StatusMode.Default does.
	/// </summary>
	private StatusMode status;

	private System.Data.DataRow currentRow;

	/// <summary>
	/// Looked up by FindRow; null or empty means no row is found.
	/// </summary>
	private string key;

	/// <summary>
	/// Shown as an info message when loading returns no rows; when it is empty, an empty table
	/// still opens the dialog.
	/// </summary>
	private string filter;

	public UpdateManager GetContext()
	{
		return context;
	}

	public void SetContext(UpdateManager value)
	{
		context = value;
	}

	public System.Data.DataTable GetTable()
	{
		return table;
	}

	public void SetTable(System.Data.DataTable value)
	{
		table = value;
	}

	public StatusMode GetStatus()
	{
		return status;
	}

	public void SetStatus(StatusMode value)
	{
		status = value;
	}

	public System.Data.DataRow GetCurrentRow()
	{
		return currentRow;
	}

	public void SetCurrentRow(System.Data.DataRow value)
	{
		currentRow = value;
	}

	public string GetKey()
	{
		return key;
	}

	public void SetKey(string value)
	{
		key = value;
	}

	public string GetFilter()
	{
		return filter;
	}

	public void SetFilter(string value)
	{
		filter = value;
	}

	/// <summary>
	/// Returns true only when the dialog closes with OK. A load failure, or an empty table while a
	/// filter is set, returns false without opening the dialog.
	/// </summary>
	public bool ShowSelectionDialog(System.Windows.Forms.Form owner)
	{
		bool result = false;
		if (!LoadRows())
		{
			return result;
		}
		// The filter text itself becomes the message, so the user sees it instead of an empty
		// list.
		if (GetTable().Rows.Count < 1 && !string.IsNullOrEmpty(GetFilter()))
		{
			GetContext().ShowInfo(GetFilter());
			return result;
		}
		using (SearchResultForm form = new SearchResultForm())
		{
			form.SetModel(this);
			if (form.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Appends to the existing table and never clears it, so a second call adds every record again.
	/// A null reader leaves the table unchanged, and the method returns true in both cases.
	/// </summary>
	public bool LoadRows()
	{
		// In non-default status GetStatusCondition returns an empty string, so the format argument
		// is blank. The final arguments 0 and -1 are the same pair GetMaxId uses with 0 and 1 for
		// a single row.
		TableReader reader = DataLoader.LoadRecord(GetContext().GetSettings().GetConnection(), StringResources.GetString(2062145221), DataLoader.Conditions.Create(new string[1]
		{
			string.Format(StringResources.GetString(2062145271), GetStatusCondition())
		}), null, null, 0, -1);
		if (reader != null)
		{
			// The do-while reads the current record before calling Read, so a non-null reader must
			// already be positioned on its first record.
			do
			{
				System.Data.DataRow dataRow = GetTable().NewRow();
				// Every load gives each row a new Guid, so the same database record loaded twice
				// gets two different ids.
				dataRow[StringResources.GetString(2062135072)] = System.Guid.NewGuid();
				dataRow[StringResources.GetString(2062127430)] = reader.GetValue(StringResources.GetString(2062127430)).GetText();
				dataRow[StringResources.GetString(2062127442)] = reader.GetValue(StringResources.GetString(2062127442)).GetText();
				dataRow[StringResources.GetString(2062145633)] = reader.GetValue(StringResources.GetString(2062145633)).GetText();
				GetTable().Rows.Add(dataRow);
			}
			while (reader.Read());
		}
		return true;
	}

	public System.Data.DataRow FindRow()
	{
		System.Data.DataRow dataRow = null;
		// Returns the first match only; an empty key, or no match, yields null.
		if (!string.IsNullOrEmpty(GetKey()))
		{
			// Doubling single quotes keeps the key a valid string literal in the DataTable filter
			// expression; for example, O'Neil becomes O''Neil.
			System.Data.DataRow[] array = GetTable().Select(string.Format(StringResources.GetString(2062145253), GetKey().Replace("'", "''")));
			if (array.Length > 0)
			{
				dataRow = array[0];
			}
		}
		return dataRow;
	}

	private string GetStatusCondition()
	{
		if (GetStatus() == StatusMode.Default)
		{
			return StringResources.GetString(2062145167);
		}
		return string.Empty;
	}

	/// <summary>
	/// The column names and types must match the ones LoadRows writes. The constructor calls this
	/// method so that GetTable is never null afterward.
	/// </summary>
	private void CreateTable()
	{
		SetTable(new System.Data.DataTable());
		GetTable().Columns.Add(StringResources.GetString(2062135072), typeof(System.Guid));
		GetTable().Columns.Add(StringResources.GetString(2062127430), typeof(string));
		GetTable().Columns.Add(StringResources.GetString(2062127442), typeof(string));
		GetTable().Columns.Add(StringResources.GetString(2062145633), typeof(string));
	}

	/// <summary>
	/// Context and status must be set before any LoadRows call, because the query reads both.
	/// </summary>
	public DataImporter(UpdateManager context, StatusMode status)
	{
		SetContext(context);
		SetStatus(status);
		CreateTable();
	}
}
internal sealed class ResultsForm : System.Windows.Forms.Form
{
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.ToolStrip toolStrip;

	private System.Windows.Forms.ToolStripButton closeButton;

	private System.Windows.Forms.ToolStripButton openButton;

	private System.Windows.Forms.Panel mainPanel;

	private lcdgv.LCGrid grid;

	private System.Windows.Forms.Panel headerPanel;

	private System.Windows.Forms.Label statusLabel;

	private System.Windows.Forms.PictureBox statusPicture;

	/// <summary>
	/// InitializeGrid and OpenFile dereference this model, so it must be set before the form loads.
	/// </summary>
	private ColumnEditorModel model;

	public ColumnEditorModel GetDataSource()
	{
		return model;
	}

	public void SetDataSource(ColumnEditorModel value)
	{
		model = value;
	}

	private void CloseButton_Click(object sender, System.EventArgs e)
	{
		CloseForm();
	}

	private void CloseForm()
	{
		// On a modal form, setting DialogResult closes the dialog and returns Cancel to
		// ShowDialog.
		base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	}

	private void ResultsForm_Shown(object sender, System.EventArgs e)
	{
		// Processes pending window messages once the form is first shown.
		System.Windows.Forms.Application.DoEvents();
	}

	private void ResultsForm_Load(object sender, System.EventArgs e)
	{
		InitializeGrid();
	}

	private void InitializeGrid()
	{
		// True when at least one table row matches the filter expression. In that case the open
		// button is shown and the status text is red; otherwise the button is hidden and the text
		// is green.
		bool hasMatches = GetDataSource().GetTable().Select(StringResources.GetString(2062129155)).Length > 0;
		openButton.Visible = hasMatches;
		if (hasMatches)
		{
			statusLabel.Text = StringResources.GetString(2062129194);
			statusLabel.ForeColor = System.Drawing.Color.Red;
		}
		else
		{
			statusLabel.Text = StringResources.GetString(2062130013);
			statusLabel.ForeColor = System.Drawing.Color.Green;
		}
		grid.InterlockingSignal = StringResources.GetString(2062129936);
		grid.SetGridSimpleColors();
		grid.UseClasicDataGridViewMouseWheel = true;
		grid.AddColumn(StringResources.GetString(2062129924), StringResources.GetString(2062129973), true, 300);
		grid.AddColumn(StringResources.GetString(2062129957), StringResources.GetString(2062130131), true, 200);
		// Column 1 takes the remaining width, so the fixed width of 200 only works as a starting
		// value.
		grid.dgwMain.Columns[1].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
		// Subscribed once, since InitializeGrid runs only from the Load handler.
		grid.dgwMain.CellFormatting += Grid_CellFormatting;
		System.Windows.Forms.BindingSource bindingSource = new System.Windows.Forms.BindingSource();
		bindingSource.DataSource = GetDataSource().GetTable();
		// Binding is done last, after the columns and the formatting handler exist, so the first
		// paint already uses them.
		grid.dgwMain.DataSource = bindingSource;
	}

	private void Grid_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
	{
		if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
		{
			System.Data.DataRowView dataRowView = grid.MainGrid.Rows[e.RowIndex].DataBoundItem as System.Data.DataRowView;
			if (dataRowView != null)
			{
				System.Drawing.Color color = System.Drawing.Color.Black;
				// The cast requires a non-null boolean in that column; a DBNull value would throw
				// here. False colors the whole row red.
				if (!(bool)dataRowView[StringResources.GetString(2062130064)])
				{
					color = System.Drawing.Color.Red;
				}
				e.CellStyle.ForeColor = color;
			}
		}
	}

	private void ResultsForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		// Both Enter and Escape close the form with Cancel. KeyPreview lets the form see
		// these keys before the grid does.
		if (e.KeyValue == (int)System.Windows.Forms.Keys.Enter)
		{
			// PerformClick routes through CloseButton_Click, so the keyboard and the button share
			// one close path.
			closeButton.PerformClick();
		}
		if (e.KeyValue == (int)System.Windows.Forms.Keys.Escape)
		{
			closeButton.PerformClick();
		}
	}

	private void OpenButton_Click(object sender, System.EventArgs e)
	{
		OpenFile();
	}

	/// <summary>
	/// Any exception from starting the process is caught and shown with the path and the message,
	/// separated by a blank line; the form stays open.
	/// </summary>
	private void OpenFile()
	{
		System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
		processStartInfo.FileName = GetDataSource().GetPath();
		try
		{
			System.Diagnostics.Process.Start(processStartInfo);
		}
		catch (System.Exception ex)
		{
			GetDataSource().GetContext().ShowError(string.Format(StringResources.GetString(2062130051), GetDataSource().GetPath(), System.Environment.NewLine + System.Environment.NewLine + ex.Message));
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Wires the Load, Shown and KeyDown handlers and sets KeyPreview, so the constructor must call
	/// this method before the form is shown.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ResultsForm));
		toolStrip = new System.Windows.Forms.ToolStrip();
		closeButton = new System.Windows.Forms.ToolStripButton();
		openButton = new System.Windows.Forms.ToolStripButton();
		mainPanel = new System.Windows.Forms.Panel();
		grid = new lcdgv.LCGrid();
		headerPanel = new System.Windows.Forms.Panel();
		statusPicture = new System.Windows.Forms.PictureBox();
		statusLabel = new System.Windows.Forms.Label();
		toolStrip.SuspendLayout();
		mainPanel.SuspendLayout();
		headerPanel.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)statusPicture).BeginInit();
		SuspendLayout();
		toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[2] { closeButton, openButton });
		toolStrip.Location = new System.Drawing.Point(0, 0);
		toolStrip.Name = StringResources.GetString(2062131308);
		toolStrip.Size = new System.Drawing.Size(675, 25);
		toolStrip.TabIndex = 0;
		toolStrip.Text = StringResources.GetString(2062131297);
		closeButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(StringResources.GetString(2062131164));
		closeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		closeButton.Name = StringResources.GetString(2062131145);
		closeButton.Size = new System.Drawing.Size(57, 22);
		closeButton.Text = StringResources.GetString(2062131969);
		closeButton.Click += CloseButton_Click;
		openButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(StringResources.GetString(2062129670));
		openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		openButton.Name = StringResources.GetString(2062129711);
		openButton.Size = new System.Drawing.Size(62, 22);
		openButton.Text = StringResources.GetString(2062129882);
		openButton.Click += OpenButton_Click;
		mainPanel.Controls.Add(grid);
		mainPanel.Controls.Add(headerPanel);
		mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		mainPanel.Location = new System.Drawing.Point(0, 25);
		mainPanel.Name = StringResources.GetString(2062129548);
		mainPanel.Size = new System.Drawing.Size(675, 359);
		mainPanel.TabIndex = 1;
		grid.AllowInsertKeyForSelectRows = false;
		grid.AllowRowHeaderClickForSelectRows = true;
		grid.AllowSearch = true;
		grid.AllowSelectColumns = true;
		grid.AllowSelectRows = false;
		grid.AllowSortColumns = true;
		grid.AllowSpaceBarKeyForSelectRows = false;
		grid.AllowUserEditCells = false;
		grid.AlwaysVisibleColNames = (System.Collections.Generic.List<string>)componentResourceManager.GetObject(StringResources.GetString(2062129871));
		grid.CustomBackColorSelection = System.Drawing.SystemColors.AppWorkspace;
		grid.Dock = System.Windows.Forms.DockStyle.Fill;
		grid.FirstVisibleDisplayIndexForMoveCursor = 0;
		grid.Font = new System.Drawing.Font(StringResources.GetString(2062134618), 9f);
		grid.FullRowGridColor = System.Drawing.Color.FromArgb(176, 196, 222);
		grid.FullText = false;
		grid.InterlockingSignal = null;
		grid.Location = new System.Drawing.Point(0, 45);
		grid.Name = StringResources.GetString(2062129891);
		grid.PrimaryGUIDKeyName = StringResources.GetString(2062135072);
		grid.SelectionGridColor = System.Drawing.Color.FromArgb(0, 32, 96);
		grid.Size = new System.Drawing.Size(675, 314);
		grid.TabIndex = 1;
		grid.UseClasicDataGridViewMouseWheel = false;
		grid.UseMoveCursorRightAfterEnterKeyPress = false;
		grid.UseSimpleBackColor = false;
		grid.VisibleFullTextButton = true;
		grid.VisibleSearchColumnCaption = true;
		grid.ZebraGridColor = System.Drawing.Color.WhiteSmoke;
		headerPanel.BackColor = System.Drawing.Color.White;
		headerPanel.Controls.Add(statusPicture);
		headerPanel.Controls.Add(statusLabel);
		headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
		headerPanel.Location = new System.Drawing.Point(0, 0);
		headerPanel.Name = StringResources.GetString(2062131779);
		headerPanel.Size = new System.Drawing.Size(675, 45);
		headerPanel.TabIndex = 0;
		statusPicture.Image = (System.Drawing.Image)componentResourceManager.GetObject(StringResources.GetString(2062129805));
		statusPicture.Location = new System.Drawing.Point(7, 14);
		statusPicture.Name = StringResources.GetString(2062129848);
		statusPicture.Size = new System.Drawing.Size(16, 16);
		statusPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		statusPicture.TabIndex = 1;
		statusPicture.TabStop = false;
		statusLabel.AutoSize = true;
		statusLabel.Font = new System.Drawing.Font(StringResources.GetString(2062134618), 9f, System.Drawing.FontStyle.Bold);
		statusLabel.Location = new System.Drawing.Point(33, 14);
		statusLabel.Name = StringResources.GetString(2062129837);
		statusLabel.Size = new System.Drawing.Size(15, 15);
		statusLabel.TabIndex = 0;
		statusLabel.Text = StringResources.GetString(2062131713);
		base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(675, 384);
		base.Controls.Add(mainPanel);
		base.Controls.Add(toolStrip);
		base.Font = new System.Drawing.Font(StringResources.GetString(2062134618), 9f);
		base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject(StringResources.GetString(2062137656));
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = StringResources.GetString(2062128479);
		base.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		Text = StringResources.GetString(2062128451);
		base.Load += ResultsForm_Load;
		base.Shown += ResultsForm_Shown;
		KeyDown += ResultsForm_KeyDown;
		toolStrip.ResumeLayout(false);
		toolStrip.PerformLayout();
		mainPanel.ResumeLayout(false);
		headerPanel.ResumeLayout(false);
		headerPanel.PerformLayout();
		((System.ComponentModel.ISupportInitialize)statusPicture).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	public ResultsForm()
	{
		InitializeComponent();
	}
}
internal sealed class ConfigWriter
{
	private UpdateManager host;

	/// <summary>
	/// Set by SaveTarget; EnsureRecord reads it twice, once to pick the lookup values and once to
	/// decide whether to update.
	/// </summary>
	private AccessMode target;

	public ConfigWriter(UpdateManager host)
	{
		SetHost(host);
	}

	public UpdateManager GetHost()
	{
		return host;
	}

	public void SetHost(UpdateManager value)
	{
		host = value;
	}

	public AccessMode GetTarget()
	{
		return target;
	}

	public void SetTarget(AccessMode value)
	{
		target = value;
	}

	/// <summary>
	/// Returns true only when the target is AccessMode.Default and both the record lookup or insert
	/// and UpdateRecord succeed.
	/// </summary>
	public bool SaveTarget(AccessMode value)
	{
		bool result = false;
		SetTarget(value);
		result = EnsureRecord();
		return result;
	}

	private bool EnsureRecord()
	{
		int id = 0;
		ValueList values = null;
		bool result = false;
		string text = string.Empty;
		string text2 = string.Empty;
		// For any other target, both lookup values stay empty strings.
		if (GetTarget() == AccessMode.Default)
		{
			text = StringResources.GetString(2062102188);
			text2 = StringResources.GetString(2062100829);
		}
		TableReader reader = DataLoader.LoadRecord(GetHost().GetSettings().GetConnection(), StringResources.GetString(2062100821), DataLoader.Conditions.Create(new string[2]
		{
			string.Format(StringResources.GetString(2062100804), text2),
			string.Format(StringResources.GetString(2062145253), text)
		}), null, null, 0, -1);
		// An existing record supplies its own id, and no insert is made.
		if (reader != null)
		{
			id = reader.GetValue(StringResources.GetString(2062128675)).GetInt();
		}
		else
		{
			// The new id is one past the highest stored id. For example, a highest id of 7 gives
			// 8, and an empty table gives 0 + 1 = 1.
			id = GetMaxId() + 1;
			values = new ValueList();
			values.AddValue(StringResources.GetString(2062128675), VariantValue.FromInt(id));
			values.AddValue(StringResources.GetString(2062100850), VariantValue.FromText(text2));
			values.AddValue(StringResources.GetString(2062127430), VariantValue.FromText(text));
			try
			{
				GetHost().GetSettings().GetConnection().SendCount(StringResources.GetString(2062100821), values);
			}
			catch
			{
				// An insert failure ends the call with false, so UpdateRecord is never reached.
				GetHost().ShowError(StringResources.GetString(2062100840));
				return result;
			}
		}
		// A non-default target returns false even after a successful insert.
		if (GetTarget() == AccessMode.Default)
		{
			result = UpdateRecord(id);
		}
		return result;
	}

	/// <summary>
	/// Sorts by id in descending order and asks for one row, so the first row holds the maximum; no
	/// rows gives 0.
	/// </summary>
	private int GetMaxId()
	{
		int result = 0;
		PairList pairs = new PairList();
		pairs.AddPair(StringResources.GetString(2062128675), SortDirection.Descending);
		TableReader reader = DataLoader.LoadRecord(GetHost().GetSettings().GetConnection(), StringResources.GetString(2062100821), null, null, pairs, 0, 1);
		if (reader != null)
		{
			result = reader.GetValue(StringResources.GetString(2062128675)).GetInt();
		}
		return result;
	}

	/// <summary>
	/// Copies the file first and updates the record only after the copy succeeds, so a failed copy
	/// leaves the database untouched.
	/// </summary>
	private bool UpdateRecord(int id)
	{
		ValueList values = null;
		bool result = false;
		string sourcePath = GetHost().GetLocalConfigPath() + StringResources.GetString(2062100895);
		string targetPath = GetHost().GetSettings().GetPath() + StringResources.GetString(2062100873);
		try
		{
			// true overwrites an existing target file.
			System.IO.File.Copy(sourcePath, targetPath, true);
		}
		catch (System.Exception ex)
		{
			GetHost().ShowError(string.Format(StringResources.GetString(2062100567), sourcePath, targetPath, ex.Message));
			return result;
		}
		values = new ValueList();
		values.AddValue(StringResources.GetString(2062127442), VariantValue.FromText(StringResources.GetString(2062100518)));
		values.AddValue(StringResources.GetString(2062100673), VariantValue.FromBoolean(true));
		values.AddValue(StringResources.GetString(2062100727), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062100710), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062100637), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062100623), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062100608), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062100656), VariantValue.FromText(string.Empty));
		// Stores the same suffix that was appended to the target path above.
		values.AddValue(StringResources.GetString(2062100642), VariantValue.FromText(StringResources.GetString(2062100873)));
		values.AddValue(StringResources.GetString(2062101335), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062101321), VariantValue.FromBoolean(true));
		values.AddValue(StringResources.GetString(2062101370), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062101354), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062101277), VariantValue.FromText(string.Empty));
		values.AddValue(StringResources.GetString(2062101263), VariantValue.FromText(StringResources.GetString(2062101308)));
		values.AddValue(StringResources.GetString(2062101300), VariantValue.FromText(StringResources.GetString(2062101308)));
		values.AddValue(StringResources.GetString(2062101285), VariantValue.FromBoolean(true));
		try
		{
			// The condition limits the update to the record with the given id.
			GetHost().GetSettings().GetConnection().SendCountWith(StringResources.GetString(2062100821), values, DataLoader.Conditions.Create(new string[1]
			{
				string.Format(StringResources.GetString(2062128737), id)
			}));
			result = true;
		}
		catch
		{
			GetHost().ShowError(StringResources.GetString(2062101466));
			return result;
		}
		return result;
	}
}
/// <summary>
/// An immutable record, since every field is readonly and assigned once in the constructor.
/// </summary>
public sealed class BookingInfo
{
	public readonly int Id;

	public readonly System.DateTime StartDate;

	public readonly System.DateTime EndDate;

	public readonly EngineKind Kind;

	public readonly string Description;

	public BookingInfo(int id, System.DateTime startDate, System.DateTime endDate, EngineKind kind, string description)
	{
		Id = id;
		StartDate = startDate;
		EndDate = endDate;
		Kind = kind;
		Description = description;
	}
}
public sealed class GuardedTabControl : System.Windows.Forms.TabControl
{
	/// <summary>
	/// True only during SetSelectedIndex and SetSelectedTab, so HandleSelecting lets changes made
	/// by code through while user changes are blocked.
	/// </summary>
	private bool selectingInCode;

	private bool allowSelecting = true;

	public GuardedTabControl()
	{
		Selecting += HandleSelecting;
	}

	public bool GetAllowSelecting()
	{
		return allowSelecting;
	}

	public void SetAllowSelecting(bool value)
	{
		allowSelecting = value;
	}

	public int GetSelectedIndex()
	{
		return base.SelectedIndex;
	}

	public void SetSelectedIndex(int value)
	{
		// The flag wraps the base assignment, so the Selecting event raised by that assignment
		// sees it set; it is cleared right after.
		selectingInCode = true;
		base.SelectedIndex = value;
		selectingInCode = false;
	}

	public System.Windows.Forms.TabPage GetSelectedTab()
	{
		return base.SelectedTab;
	}

	public void SetSelectedTab(System.Windows.Forms.TabPage value)
	{
		selectingInCode = true;
		base.SelectedTab = value;
		selectingInCode = false;
	}

	protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
	{
		// Clears the flag so a tab change triggered by a key press is handled as a user action.
		selectingInCode = false;
		return base.ProcessCmdKey(ref msg, keyData);
	}

	/// <summary>
	/// Cancels only the Selecting action, and only when selecting is disallowed, the control is not
	/// in design mode and the change does not come from code.
	/// </summary>
	public void HandleSelecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
	{
		if (allowSelecting || DesignMode || selectingInCode)
		{
			return;
		}
		if (e.Action == System.Windows.Forms.TabControlAction.Selecting)
		{
			e.Cancel = true;
		}
	}

	protected override void WndProc(ref System.Windows.Forms.Message m)
	{
		// Exceptions thrown while handling any message, including those from the base handler,
		// go to the application's thread exception handler.
		try
		{
			// While user selection is blocked outside design mode, this single message number gets
			// a result of 1 and never reaches the base handler.
			if (!GetAllowSelecting() && m.Msg == 4904 && !DesignMode)
			{
				m.Result = (System.IntPtr)1;
			}
			else
			{
				base.WndProc(ref m);
			}
		}
		catch (System.Exception ex)
		{
			System.Windows.Forms.Application.OnThreadException(ex);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Detaches the handler added in the constructor.
			Selecting -= HandleSelecting;
		}
		base.Dispose(disposing);
	}
}
public sealed class NamedItemList : System.Collections.Generic.List<FieldDescriptor>
{
	/// <summary>
	/// Returns the first item whose kind is Active, or null.
	/// </summary>
	public FieldDescriptor FindActiveItem()
	{
		foreach (FieldDescriptor item in this)
		{
			if (item.kind == ColumnType.Active)
			{
				return item;
			}
		}
		return null;
	}

	public FieldDescriptor FindByName(string name)
	{
		// The given name is lowercased and compared with each item's lowerName; a null name throws
		// at ToLower.
		name = name.ToLower();
		foreach (FieldDescriptor item in this)
		{
			if (item.lowerName == name)
			{
				return item;
			}
		}
		return null;
	}
}
/// <summary>
/// Each call creates a command, writes its arguments, runs Execute and then reads the reply values
/// in the order the other side sends them.
/// </summary>
public sealed class NativeWrapper : RemoteClient
{
	public NativeWrapper(NativeMethods native, byte[] token) : base(native, token)
	{
	}

	public NativeStatus ReadStatus()
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136327), false);
		command.Execute();
		return (NativeStatus)command.ReadByte();
	}

	public string ReadStringFromPointer(System.IntPtr pointer)
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136365), false);
		// The pointer is written at the process's width: 8 bytes in a 64-bit process, 4 bytes in a
		// 32-bit one.
		if (System.Environment.Is64BitProcess)
		{
			command.Write(pointer.ToInt64());
		}
		else
		{
			command.Write(pointer.ToInt32());
		}
		command.Execute();
		return command.ReadString();
	}

	public string ReadStringByName(string name)
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136539), false);
		command.Write(name);
		command.Execute();
		return command.ReadString();
	}

	public bool CheckExists(string name)
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136515), false);
		command.Write(name);
		command.Execute();
		return command.ReadBoolean();
	}

	public void Reset2()
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136567), false);
		command.Execute();
	}

	public ColumnInfo ReadInfo()
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136552), false);
		command.Execute();
		// The read order (title, size, label, path, mode) must match the reply layout; reading in
		// a different order would misread every field after the change.
		string title = command.ReadString();
		int size = command.ReadInt32();
		string label = command.ReadString();
		string path = command.ReadString();
		string mode = command.ReadString();
		return new ColumnInfo(title, size, label, path, mode);
	}

	public CaseKeyPairList ReadPairs()
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136470), false);
		command.Execute();
		// The reply starts with an unsigned count followed by that many name and description
		// pairs; setting Capacity first avoids regrowing the list.
		uint count = command.ReadUInt32();
		CaseKeyPairList list = new CaseKeyPairList();
		list.Capacity = (int)count;
		for (int i = 0; i < count; i++)
		{
			string name = command.ReadString();
			string description = command.ReadString();
			CaseKeyPair pair = new CaseKeyPair(name, description);
			list.Add(pair);
		}
		return list;
	}

	public ColumnMetadataList ReadItems()
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136450), false);
		command.Execute();
		uint count = command.ReadUInt32();
		ColumnMetadataList list = new ColumnMetadataList();
		list.Capacity = (int)count;
		for (int i = 0; i < count; i++)
		{
			// Each record is parsed by the base class's ReadRecord from the same command stream,
			// one after another.
			ColumnMetadata item = ReadRecord(command);
			list.Add(item);
		}
		return list;
	}

	public ColumnMetadata ReadItemByName(string name)
	{
		EncryptedStreamWriter command = CreateCommand(StringResources.GetString(2062136492), false);
		command.Write(name);
		command.Execute();
		return ReadRecord(command);
	}
}
