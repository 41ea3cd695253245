using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// 选择数据源
/// </summary>
internal sealed class SelectionForm : Form
{
    private IContainer components;
    private ToolStrip toolStrip;
    private ToolStripButton acceptButton;
    private ToolStripButton cancelButton;
    private DataGridView grid;
    private BindingSource bindingSource;
    private ImportTask selectedSource;
    public SelectionForm() : base()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The list is bound on Load, so the source must be set before the form is shown.
    /// </summary>
    public void SetSelectedSource(ImportTask value)
    {
        selectedSource = value;
    }

    private void FormLoad(object sender, EventArgs e)
    {
        LoadRows();
    }

    private void LoadRows()
    {
        bindingSource.DataSource = selectedSource.GetTable();
        grid.DataSource = bindingSource;
        // SelectedId holds the page number (not a row index) of the page picked last time;
        // when no row holds it the first row stays current.
        QueryContainer.RecordQueries.MoveToRow(bindingSource, StringResources.ani(2062128675), selectedSource.GetSelectedId());
        UpdateButtons();
    }

    /// <summary>
    /// The id column is a Guid made on each load and means nothing to the user.
    /// </summary>
    private void GridDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
    {
        DataGridViewColumn idColumn = grid.Columns[StringResources.ani(2062135072)];
        if (idColumn != null)
        {
            idColumn.Visible = false;
        }
    }

    private void UpdateButtons()
    {
        acceptButton.Enabled = bindingSource.Count > 0;
    }

    private void GridCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        // RowIndex -1 is the column header row, which holds no record to accept.
        if (e.RowIndex == -1)
        {
            return;
        }

        Accept();
    }

    private void AcceptButtonClick(object sender, EventArgs e)
    {
        Accept();
    }

    /// <summary>
    /// Without a current row nothing is selected and the dialog closes as cancelled, since
    /// ShowSelectionDialog's callers read CurrentRow whenever it returns true.
    /// </summary>
    private void Accept()
    {
        DataRowView current = bindingSource.Current as DataRowView;
        if (current == null)
        {
            selectedSource.SetCurrentRow(null);
            DialogResult = DialogResult.Cancel;
            return;
        }

        selectedSource.SetCurrentRow(current.Row);
        DialogResult = DialogResult.OK;
    }

    private void CancelButtonClick(object sender, EventArgs e)
    {
        Cancel();
    }

    private void Cancel()
    {
        DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Enter and Escape are taken here, before the grid would use Enter to move down a row.
    /// PerformClick does nothing while the button is disabled.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == Keys.Enter)
        {
            acceptButton.PerformClick();
            return true;
        }

        if (keyData == Keys.Escape)
        {
            cancelButton.PerformClick();
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
        toolStrip = new ToolStrip();
        acceptButton = new ToolStripButton();
        cancelButton = new ToolStripButton();
        grid = new DataGridView();
        bindingSource = new BindingSource(components);
        toolStrip.SuspendLayout();
        ((ISupportInitialize)grid).BeginInit();
        ((ISupportInitialize)bindingSource).BeginInit();
        this.SuspendLayout();
        toolStrip.Items.AddRange(new ToolStripItem[] { acceptButton, cancelButton });
        toolStrip.Location = new Point(0, 0);
        toolStrip.Name = "toolStrip";
        toolStrip.Size = new Size(434, 25);
        toolStrip.TabIndex = 0;
        acceptButton.Name = "acceptButton";
        acceptButton.Size = new Size(43, 22);
        acceptButton.Text = StringResources.Get(2062143008);
        acceptButton.Click += new EventHandler(AcceptButtonClick);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new Size(62, 22);
        cancelButton.Text = StringResources.Get(2062127658);
        cancelButton.Click += new EventHandler(CancelButtonClick);
        grid.AllowUserToAddRows = false;
        grid.AllowUserToDeleteRows = false;
        grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        grid.BackgroundColor = SystemColors.Window;
        grid.Dock = DockStyle.Fill;
        grid.Location = new Point(0, 25);
        grid.MultiSelect = false;
        grid.Name = "grid";
        grid.ReadOnly = true;
        grid.RowHeadersVisible = false;
        grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        grid.Size = new Size(434, 286);
        grid.TabIndex = 1;
        grid.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(GridCellMouseDoubleClick);
        grid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(GridDataBindingComplete);
        this.AutoScaleDimensions = new SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(434, 311);
        this.Controls.Add(grid);
        this.Controls.Add(toolStrip);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SelectionForm";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Select";
        this.Load += new EventHandler(FormLoad);
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        ((ISupportInitialize)grid).EndInit();
        ((ISupportInitialize)bindingSource).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
