/*
 * Lists the reports of a ReportRepository in a read-only grid and runs create, copy, delete,
 * preview, print, design, PDF and Excel export, and XML import and export on the selected row
 * through that repository. SetRepository has to come before the form loads, because Load reads the
 * repository's flags to decide which buttons are shown and then binds the list. Each repository
 * call reports failure by returning Guid.Empty or false, and the form then shows the repository's
 * own message. Actions that can change the list rebind it through RefreshList, which reselects a
 * given id and updates the buttons. OK and Cancel only set DialogResult.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using FastReport.Export.Pdf;

/// <summary>
/// レポート管理画面
/// </summary>
internal sealed class ReportManagerForm : Form
{
	
	#region メンバ
	
	private IContainer components;
	private ToolStrip toolStrip;
	private ToolStripButton okButton;
	private ToolStripButton cancelButton;
	private ToolStripSeparator separator;
	private ToolStripButton createButton;
	private ToolStripButton copyButton;
	private ToolStripButton deleteButton;
	private ToolStripButton previewButton;
	private ToolStripButton printButton;
	private ToolStripButton designButton;
	private ToolStripButton pdfButton;
	private ToolStripButton excelButton;
	private ToolStripButton importButton;
	private ToolStripButton exportButton;
	private DataGridView grid;
	/// <summary>
	/// The position of bindingSource is the selection every button acts on, and its PositionChanged
	/// event keeps the buttons' Enabled state in step.
	/// </summary>
	private BindingSource bindingSource;
	
	/// <summary>
	/// レポート管理
	/// </summary>
	private ReportRepository kod_repository;
	
	#endregion

	#region 初期化
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReportManagerForm()
	{
		this.InitializeComponent();
	}
	
	/// <summary>
	/// レポート管理を設定（表示前に呼ぶ）
	/// </summary>
	/// <param name="repository">レポート管理</param>
	public void SetRepository(ReportRepository repository)
	{
		// Load calls the repository with no null check, so a form shown without this call throws
		// while loading.
		this.kod_repository = repository;
	}

	#endregion

	#region 一覧
	
	private void ReportManagerForm_Load(object sender, EventArgs e)
	{
		// If the caption is null or empty, the title set in InitializeComponent stays.
		if (!string.IsNullOrEmpty(this.kod_repository.GetCaption()))
			this.Text = this.kod_repository.GetCaption();
		
		// Managing the stored templates belongs to design mode; print, export and the save dialog
		// have flags of their own.
		bool allow_design = this.kod_repository.GetAllowDesign();
		this.createButton.Visible = allow_design;
		this.copyButton.Visible = allow_design;
		this.deleteButton.Visible = allow_design;
		this.designButton.Visible = allow_design;
		this.importButton.Visible = allow_design;
		this.exportButton.Visible = allow_design;
		this.previewButton.Visible = this.kod_repository.GetShowPreview();
		this.printButton.Visible = this.kod_repository.GetAllowPrint();
		// The PDF and Excel exports get their target path from a save dialog.
		bool allow_export = this.kod_repository.GetAllowExport() && this.kod_repository.GetShowSaveDialog();
		this.pdfButton.Visible = allow_export;
		this.excelButton.Visible = allow_export;
		
		this.RefreshList(Guid.Empty);
	}
	
	/// <summary>
	/// 一覧を読み直し、指定したレポートを選択
	/// </summary>
	/// <param name="reportid">選択するレポートID（Guid.Emptyなら先頭）</param>
	private void RefreshList(Guid reportid)
	{
		// Each refresh binds a new list, so the earlier selection is lost unless MoveToRow below
		// restores it by id.
		this.bindingSource.DataSource = this.kod_repository.GetReportList();
		QueryContainer.RecordQueries.MoveToRow(this.bindingSource, StringResources.ani(2062135072), reportid);
		// The buttons are updated here as well as on PositionChanged, so that their state matches
		// the row selected after the move.
		this.UpdateButtons();
	}
	
	/// <summary>
	/// 選択中のレポートID（未選択ならGuid.Empty）
	/// </summary>
	private Guid GetCurrentReportId()
	{
		// The position is checked rather than Current, which Mono throws on while a new list is
		// being bound.
		int position = this.bindingSource.Position;
		// An empty list leaves the position at -1, so the method returns Guid.Empty and
		// UpdateButtons disables every button that needs a row.
		if (position < 0 || position >= this.bindingSource.Count)
			return Guid.Empty;
		DataRowView current = (DataRowView) this.bindingSource[position];
		// Every row must hold a Guid in the id column; a DBNull there makes this unboxing cast
		// throw InvalidCastException.
		return (Guid) current.Row[StringResources.ani(2062135072)];
	}
	
	private void UpdateButtons()
	{
		// Guid.Empty stands for "no row", so a row whose id is Guid.Empty counts as no selection.
		bool has_row = this.GetCurrentReportId() != Guid.Empty;
		// Create and import need no selection and stay enabled; OK and Cancel are never changed
		// here.
		this.copyButton.Enabled = has_row;
		this.deleteButton.Enabled = has_row;
		this.previewButton.Enabled = has_row;
		this.printButton.Enabled = has_row;
		this.designButton.Enabled = has_row;
		this.pdfButton.Enabled = has_row;
		this.excelButton.Enabled = has_row;
		this.exportButton.Enabled = has_row;
	}
	
	private void bindingSource_PositionChanged(object sender, EventArgs e)
	{
		this.UpdateButtons();
	}
	
	/// <summary>
	/// リポジトリのエラーメッセージを表示
	/// </summary>
	private void ShowRepositoryError()
	{
		// The message describes the repository's latest failure, so this is called straight after
		// the failed call.
		MessageBox.Show(this, this.kod_repository.GetErrorMessage(), StringResources.ani(2062134704), MessageBoxButtons.OK, MessageBoxIcon.Hand);
	}

	#endregion

	#region 操作
	
	private void createButton_Click(object sender, EventArgs e)
	{
		string reportname;
		// Cancelling the name dialog returns before the repository is called.
		if (!ReportManagerForm.AskName(this, this.createButton.Text, out reportname))
			return;
		
		// An empty name is passed on as is; CreateReport decides what it accepts.
		Guid reportid = this.kod_repository.CreateReport(reportname);
		// A failed create passes Guid.Empty to RefreshList, which then selects as it does for no
		// id.
		if (reportid == Guid.Empty)
			this.ShowRepositoryError();
		this.RefreshList(reportid);
	}
	
	private void copyButton_Click(object sender, EventArgs e)
	{
		// The source id is read before the name dialog opens, so the copy is made from the row
		// that was selected at the time of the click.
		Guid source_id = this.GetCurrentReportId();
		string reportname;
		if (!ReportManagerForm.AskName(this, this.copyButton.Text, out reportname))
			return;
		
		// No printer name and one copy, as the repository's own exports load reports.
		Guid reportid = this.kod_repository.DuplicateReport(source_id, reportname, string.Empty, 1);
		if (reportid == Guid.Empty)
			this.ShowRepositoryError();
		// DuplicateReport may leave a new row behind even when it fails.
		this.RefreshList(reportid);
	}
	
	private void deleteButton_Click(object sender, EventArgs e)
	{
		Guid reportid = this.GetCurrentReportId();
		// The list is reloaded even after a failed delete, and the selection moves to the default
		// row rather than to a neighbouring one.
		if (!this.kod_repository.DeleteReport(reportid))
			this.ShowRepositoryError();
		this.RefreshList(Guid.Empty);
	}
	
	private void previewButton_Click(object sender, EventArgs e)
	{
		Guid reportid = this.GetCurrentReportId();
		// Preview and print pass the same empty printer name and single copy as the copy does, and
		// no refresh follows them.
		if (!this.kod_repository.PreviewReport(reportid, string.Empty, 1))
			this.ShowRepositoryError();
	}
	
	private void printButton_Click(object sender, EventArgs e)
	{
		Guid reportid = this.GetCurrentReportId();
		if (!this.kod_repository.PrintReport(reportid, string.Empty, 1))
			this.ShowRepositoryError();
	}
	
	private void designButton_Click(object sender, EventArgs e)
	{
		Guid reportid = this.GetCurrentReportId();
		// The list is refreshed even when the call fails, keeping the same report selected.
		if (!this.kod_repository.DesignReport(reportid, string.Empty, 1))
			this.ShowRepositoryError();
		// Saves made in the designer go into the table, so the listed attributes may have changed.
		this.RefreshList(reportid);
	}
	
	private void pdfButton_Click(object sender, EventArgs e)
	{
		// The id is read before the save dialog opens; cancelling that dialog ends the export with
		// nothing written.
		Guid reportid = this.GetCurrentReportId();
		string filename;
		if (!ReportManagerForm.AskSavePath(this, "pdf", "PDF (*.pdf)|*.pdf", out filename))
			return;
		
		bool result;
		// The export options are the export's own defaults.
		using (PDFExport defaults = new PDFExport())
		{
			result = this.kod_repository.ExportToPdf(reportid, filename, defaults.Compressed, defaults.Background,
				defaults.EmbeddingFonts, defaults.PrintOptimized, defaults.PdfA);
		}
		if (!result)
			this.ShowRepositoryError();
	}
	
	private void excelButton_Click(object sender, EventArgs e)
	{
		Guid reportid = this.GetCurrentReportId();
		string filename;
		if (!ReportManagerForm.AskSavePath(this, "xlsx", "Excel (*.xlsx)|*.xlsx", out filename))
			return;
		
		if (!this.kod_repository.ExportToExcel(reportid, filename))
			this.ShowRepositoryError();
	}
	
	private void importButton_Click(object sender, EventArgs e)
	{
		string sourcepath;
		// The file is chosen first and the name second; cancelling either dialog returns before
		// the repository is called.
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.DefaultExt = "xml";
			dialog.Filter = "XML (*.xml)|*.xml";
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return;
			sourcepath = dialog.FileName;
		}
		
		string reportname;
		if (!ReportManagerForm.AskName(this, this.importButton.Text, out reportname))
			return;
		
		// On failure Guid.Empty is both the error signal and the id passed to RefreshList.
		Guid reportid = this.kod_repository.ImportReportXml(sourcepath, reportname);
		if (reportid == Guid.Empty)
			this.ShowRepositoryError();
		this.RefreshList(reportid);
	}
	
	private void exportButton_Click(object sender, EventArgs e)
	{
		Guid reportid = this.GetCurrentReportId();
		string targetpath;
		if (!ReportManagerForm.AskSavePath(this, "xml", "XML (*.xml)|*.xml", out targetpath))
			return;
		
		// The file holds the report's row and can be read back by the import.
		if (!this.kod_repository.ExportReportRow(reportid, targetpath))
			this.ShowRepositoryError();
	}
	
	private void okButton_Click(object sender, EventArgs e)
	{
		// Setting DialogResult closes the modal form; this handler makes no repository call of its
		// own.
		this.DialogResult = DialogResult.OK;
	}
	
	private void cancelButton_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
	}

	#endregion

	#region 入力
	
	/// <summary>
	/// レポート名の入力
	/// </summary>
	/// <param name="owner">親画面</param>
	/// <param name="caption">見出し</param>
	/// <param name="reportname">入力されたレポート名</param>
	/// <returns>OKで閉じられたか</returns>
	private static bool AskName(IWin32Window owner, string caption, out string reportname)
	{
		// An out parameter must be assigned on every path, so the name stays null when the dialog
		// is cancelled.
		reportname = null;
		using (Form form = new Form())
		using (TextBox textbox = new TextBox())
		using (Button ok = new Button())
		using (Button cancel = new Button())
		{
			textbox.Location = new Point(12, 12);
			textbox.Size = new Size(296, 23);
			ok.Location = new Point(152, 44);
			ok.Size = new Size(75, 25);
			ok.Text = StringResources.ani(2062143008);
			ok.DialogResult = DialogResult.OK;
			cancel.Location = new Point(233, 44);
			cancel.Size = new Size(75, 25);
			cancel.Text = StringResources.ani(2062127658);
			cancel.DialogResult = DialogResult.Cancel;
			form.ClientSize = new Size(320, 81);
			form.Controls.Add(textbox);
			form.Controls.Add(ok);
			form.Controls.Add(cancel);
			// With AcceptButton and CancelButton set, Enter and Escape close the dialog with OK
			// and Cancel, just as the buttons' DialogResult values do when clicked.
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			form.Text = caption;
			if (form.ShowDialog(owner) != DialogResult.OK)
				return false;
			// The text is read inside the using blocks, before the text box is disposed.
			reportname = textbox.Text;
		}
		return true;
	}
	
	/// <summary>
	/// 出力先の選択
	/// </summary>
	/// <param name="owner">親画面</param>
	/// <param name="extension">既定の拡張子</param>
	/// <param name="filter">フィルタ</param>
	/// <param name="filepath">選択されたパス</param>
	/// <returns>OKで閉じられたか</returns>
	private static bool AskSavePath(IWin32Window owner, string extension, string filter, out string filepath)
	{
		// Like the name prompt, this leaves the path null on cancel and returns whether the dialog
		// closed with OK.
		filepath = null;
		using (SaveFileDialog dialog = new SaveFileDialog())
		{
			dialog.DefaultExt = extension;
			dialog.Filter = filter;
			if (dialog.ShowDialog(owner) != DialogResult.OK)
				return false;
			filepath = dialog.FileName;
		}
		return true;
	}

	#endregion
	
	protected override void Dispose(bool disposing)
	{
		// components owns the BindingSource; the grid and the tool strip are disposed with the
		// form's Controls in base.Dispose.
		if (disposing && this.components != null)
			this.components.Dispose();
		base.Dispose(disposing);
	}
	
	/// <summary>
	/// Creates and wires every control: the grid binds through bindingSource, and the Load,
	/// PositionChanged and click handlers are attached here, so any button that is added needs a
	/// field, an entry in AddRange and a handler.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		this.toolStrip = new ToolStrip();
		this.okButton = new ToolStripButton();
		this.cancelButton = new ToolStripButton();
		this.separator = new ToolStripSeparator();
		this.createButton = new ToolStripButton();
		this.copyButton = new ToolStripButton();
		this.deleteButton = new ToolStripButton();
		this.previewButton = new ToolStripButton();
		this.printButton = new ToolStripButton();
		this.designButton = new ToolStripButton();
		this.pdfButton = new ToolStripButton();
		this.excelButton = new ToolStripButton();
		this.importButton = new ToolStripButton();
		this.exportButton = new ToolStripButton();
		this.grid = new DataGridView();
		this.bindingSource = new BindingSource(this.components);
		this.toolStrip.SuspendLayout();
		((ISupportInitialize) this.grid).BeginInit();
		((ISupportInitialize) this.bindingSource).BeginInit();
		this.SuspendLayout();
		this.toolStrip.Items.AddRange(new ToolStripItem[] {
			this.okButton, this.cancelButton, this.separator,
			this.createButton, this.copyButton, this.deleteButton,
			this.previewButton, this.printButton, this.designButton,
			this.pdfButton, this.excelButton, this.importButton, this.exportButton });
		this.toolStrip.Location = new Point(0, 0);
		this.toolStrip.Name = "toolStrip";
		this.toolStrip.Size = new Size(640, 25);
		this.toolStrip.TabIndex = 0;
		this.okButton.Name = "okButton";
		this.okButton.Text = StringResources.ani(2062143008);
		this.okButton.Click += new EventHandler(this.okButton_Click);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Text = StringResources.ani(2062127658);
		this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
		this.separator.Name = "separator";
		this.createButton.Name = "createButton";
		this.createButton.Text = "New";
		this.createButton.Click += new EventHandler(this.createButton_Click);
		this.copyButton.Name = "copyButton";
		this.copyButton.Text = "Copy";
		this.copyButton.Click += new EventHandler(this.copyButton_Click);
		this.deleteButton.Name = "deleteButton";
		this.deleteButton.Text = "Delete";
		this.deleteButton.Click += new EventHandler(this.deleteButton_Click);
		this.previewButton.Name = "previewButton";
		this.previewButton.Text = "Preview";
		this.previewButton.Click += new EventHandler(this.previewButton_Click);
		this.printButton.Name = "printButton";
		this.printButton.Text = "Print";
		this.printButton.Click += new EventHandler(this.printButton_Click);
		this.designButton.Name = "designButton";
		this.designButton.Text = "Design";
		this.designButton.Click += new EventHandler(this.designButton_Click);
		this.pdfButton.Name = "pdfButton";
		this.pdfButton.Text = "PDF";
		this.pdfButton.Click += new EventHandler(this.pdfButton_Click);
		this.excelButton.Name = "excelButton";
		this.excelButton.Text = "Excel";
		this.excelButton.Click += new EventHandler(this.excelButton_Click);
		this.importButton.Name = "importButton";
		this.importButton.Text = "Import";
		this.importButton.Click += new EventHandler(this.importButton_Click);
		this.exportButton.Name = "exportButton";
		this.exportButton.Text = "Export";
		this.exportButton.Click += new EventHandler(this.exportButton_Click);
		this.bindingSource.PositionChanged += new EventHandler(this.bindingSource_PositionChanged);
		this.grid.AllowUserToAddRows = false;
		this.grid.AllowUserToDeleteRows = false;
		this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		this.grid.BackgroundColor = SystemColors.Window;
		this.grid.DataSource = this.bindingSource;
		this.grid.Dock = DockStyle.Fill;
		this.grid.Location = new Point(0, 25);
		this.grid.MultiSelect = false;
		this.grid.Name = "grid";
		this.grid.ReadOnly = true;
		this.grid.RowHeadersVisible = false;
		this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		this.grid.Size = new Size(640, 335);
		this.grid.TabIndex = 1;
		this.AutoScaleDimensions = new SizeF(7f, 15f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(640, 360);
		this.Controls.Add(this.grid);
		this.Controls.Add(this.toolStrip);
		this.MinimizeBox = false;
		this.Name = "ReportManagerForm";
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Reports";
		this.Load += new EventHandler(this.ReportManagerForm_Load);
		this.toolStrip.ResumeLayout(false);
		this.toolStrip.PerformLayout();
		((ISupportInitialize) this.grid).EndInit();
		((ISupportInitialize) this.bindingSource).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
