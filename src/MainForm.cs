/*
 * Shows three linked grids over tables in the DataSet that ImportController supplies: a left
 * parent grid, a middle grid and a right detail grid. SetContext must be called before
 * InitializeGrids. InitializeGrids defines the columns, restores panel visibility, the right
 * grid's sort and its column layout from an XmlConfig file, and then calls BindGrids. BindGrids
 * rebuilds two named DataRelations to match the visible panels and chains BindingSources, so the
 * current row of a parent grid filters the grid beside it. Toolbar buttons edit or remove the
 * current right-grid row, run a backup, or copy the visible data into a new DataSet for
 * ReportRepository. SaveSettings writes panel and right-grid state back when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

internal sealed class MainForm : Form
{
    /// <summary>
    /// Backing flag for the left panel. SetLeftPanelVisible keeps it in step with the panel's
    /// Visible property and the toggle button text.
    /// </summary>
    private bool leftPanelVisible;

    private bool middlePanelVisible;

    /// <summary>
    /// The six sort fields below are updated by the Sorted handlers and reapplied by BindGrids each
    /// time a grid is rebound. Only the right pair is saved in SaveSettings. The middle and right
    /// pairs also build the report's sort expressions.
    /// </summary>
    private string leftSortColumn;

    private ListSortDirection leftSortDirection;

    private string middleSortColumn;

    private ListSortDirection middleSortDirection;

    private string rightSortColumn;

    private ListSortDirection rightSortDirection;

    private IContainer components;

    private ToolStrip toolStrip;

    private Panel messagePanel;

    private Panel leftPanel;

    private Splitter leftSplitter;

    private Panel middlePanel;

    private Splitter middleSplitter;

    private Panel rightPanel;

    private Panel leftHeaderPanel;

    private Label leftHeaderLabel;

    private Panel middleHeaderPanel;

    private Label middleHeaderLabel;

    private Panel rightHeaderPanel;

    private Label rightHeaderLabel;

    private lcdgv.LCGrid leftGrid;

    private lcdgv.LCGrid middleGrid;

    private lcdgv.LCGrid rightGrid;

    private ToolStripButton toggleLeftButton;

    private ToolStripButton toggleMiddleButton;

    private ToolStripSeparator toolStripSeparator;

    private ToolStripButton backupButton;

    private ImageList rowMarkerImages;

    private PictureBox messagePicture;

    private Label messageLabel;

    private ToolStripButton removeButton;

    private ToolStripButton editButton;

    private ToolStripButton reportButton;

    /// <summary>
    /// Null until SetContext is called. InitializeGrids, BindGrids and every toolbar action read it
    /// without a null check.
    /// </summary>
    private ImportController context;

    public MainForm()
    {
        this.InitializeComponent();
    }

    public ImportController GetContext()
    {
        return this.context;
    }

    public void SetContext(ImportController value)
    {
        this.context = value;
    }

    private bool GetLeftPanelVisible()
    {
        return this.leftPanelVisible;
    }

    /// <summary>
    /// Hiding the left panel also hides the middle toggle button and the middle panel. Showing it
    /// makes the middle panel visible again, whatever its earlier state. For example, with left on
    /// and middle off, toggling left off and then on leaves middle on. This does not rebind, so
    /// callers follow it with BindGrids.
    /// </summary>
    private void SetLeftPanelVisible(bool value)
    {
        leftPanelVisible = value;

        if (leftPanelVisible)
        {
            toggleLeftButton.Text = StringResources.ani(2062149120);
        }
        else
        {
            toggleLeftButton.Text = StringResources.ani(2062149163);
        }

        leftPanel.Visible = leftPanelVisible;
        toggleMiddleButton.Visible = leftPanelVisible;
        SetMiddlePanelVisible(leftPanelVisible);
    }

    private bool GetMiddlePanelVisible()
    {
        return this.middlePanelVisible;
    }

    /// <summary>
    /// Changes only the flag, the button text and the panel. The DataRelations stay as they are
    /// until BindGrids runs.
    /// </summary>
    private void SetMiddlePanelVisible(bool value)
    {
        middlePanelVisible = value;

        if (middlePanelVisible)
        {
            toggleMiddleButton.Text = StringResources.ani(2062149329);
        }
        else
        {
            toggleMiddleButton.Text = StringResources.ani(2062149362);
        }

        middlePanel.Visible = middlePanelVisible;
    }

    /// <summary>
    /// Columns must exist before BindGrids binds data and reapplies sorts, so column setup comes
    /// first. The method returns true on every path that does not throw.
    /// </summary>
    public bool InitializeGrids()
    {
        this.leftGrid.InterlockingSignal = StringResources.ani(2062129936);
        this.leftGrid.SetGridSimpleColors();
        this.leftGrid.UseClasicDataGridViewMouseWheel = true;
        this.leftGrid.VisibleSearchColumnCaption = false;
        this.leftGrid.AddColumn(StringResources.ani(2062127114), StringResources.ani(2062149266), true, 300);
        // Assumes the single column just added sits at index 0, and lets it fill the grid's width.
        this.leftGrid.dgwMain.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.leftGrid.Sorted += new EventHandler(this.LeftGridSorted);
        // Draws a row marker image in the header cell of each data row (see
        // PaintLeftGridRowMarker).
        this.leftGrid.dgwMain.CellPainting += new DataGridViewCellPaintingEventHandler(this.PaintLeftGridRowMarker);
        // Copies the cell style to the row headers so the headers blend with the data cells.
        this.leftGrid.dgwMain.RowHeadersDefaultCellStyle = this.leftGrid.dgwMain.DefaultCellStyle;
        this.leftGrid.dgwMain.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        this.middleGrid.InterlockingSignal = StringResources.ani(2062129936);
        this.middleGrid.SetGridSimpleColors();
        this.middleGrid.UseClasicDataGridViewMouseWheel = true;
        this.middleGrid.VisibleSearchColumnCaption = false;
        this.middleGrid.AddColumn(StringResources.ani(2062127114), StringResources.ani(2062149309), true, 300);
        this.middleGrid.dgwMain.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.middleGrid.Sorted += new EventHandler(this.MiddleGridSorted);
        this.middleGrid.dgwMain.CellPainting += new DataGridViewCellPaintingEventHandler(this.PaintMiddleGridRowMarker);
        this.middleGrid.dgwMain.RowHeadersDefaultCellStyle = this.middleGrid.dgwMain.DefaultCellStyle;
        this.middleGrid.dgwMain.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        this.rightGrid.InterlockingSignal = StringResources.ani(2062129936);
        this.rightGrid.SetGridSimpleColors();
        this.rightGrid.UseClasicDataGridViewMouseWheel = true;
        this.rightGrid.AllowSelectRows = true;
        this.rightGrid.AddColumn(StringResources.ani(2062127442), StringResources.ani(2062127442), true, 300);
        this.rightGrid.AddColumn(StringResources.ani(2062127430), StringResources.ani(2062127430), false, 150);
        this.rightGrid.AddColumn(StringResources.ani(2062127468), StringResources.ani(2062127468), true, 150);
        this.rightGrid.AddColumn(StringResources.ani(2062127390), StringResources.ani(2062149289), false, 150);
        this.rightGrid.AddColumn(StringResources.ani(2062127365), StringResources.ani(2062127365), false, 100);
        this.rightGrid.AddColumn(StringResources.ani(2062127402), StringResources.ani(2062127583), false, 50);
        this.rightGrid.AddColumn(StringResources.ani(2062128930), StringResources.ani(2062147916), new DataGridViewTextBoxCell(), DataGridViewContentAlignment.TopRight, StringResources.ani(2062147962), false, 100);
        this.rightGrid.AddColumn(StringResources.ani(2062127572), StringResources.ani(2062129054), new DataGridViewTextBoxCell(), DataGridViewContentAlignment.TopRight, StringResources.ani(2062147962), false, 100);
        this.rightGrid.AddColumn(StringResources.ani(2062129038), StringResources.ani(2062147955), new DataGridViewTextBoxCell(), DataGridViewContentAlignment.TopRight, StringResources.ani(2062147962), false, 100);
        this.rightGrid.AddColumn(StringResources.ani(2062127554), StringResources.ani(2062147939), new DataGridViewTextBoxCell(), DataGridViewContentAlignment.TopRight, StringResources.ani(2062147962), true, 100);
        this.rightGrid.AddColumn(StringResources.ani(2062127601), StringResources.ani(2062127601), new DataGridViewTextBoxCell(), DataGridViewContentAlignment.TopRight, StringResources.ani(2062147962), true, 100);
        this.rightGrid.AddColumn(StringResources.ani(2062127507), StringResources.ani(2062147902), new DataGridViewTextBoxCell(), DataGridViewContentAlignment.TopRight, StringResources.ani(2062147962), true, 100);
        this.rightGrid.AddColumn(StringResources.ani(2062127589), StringResources.ani(2062147883), new DataGridViewTextBoxCell(), DataGridViewContentAlignment.TopRight, StringResources.ani(2062147962), false, 100);
        this.rightGrid.Sorted += new EventHandler(this.RightGridSorted);
        this.rightGrid.ScrollDataChanged += new EventHandler(this.RightGridScrollDataChanged);
        this.rightGrid.dgwMain.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.RightGridCellMouseDoubleClick);
        this.rightGrid.dgwMain.KeyPress += new KeyPressEventHandler(this.RightGridKeyPress);
        // Opened here and closed after the last read, before any binding happens.
        XmlConfig config = new XmlConfig(this.GetContext().GetHost().GetSettingsPath(), true);
        // The middle setting is applied after the left one so that the stored middle value
        // overrides the one SetLeftPanelVisible just cascaded.
        this.SetLeftPanelVisible(config.GetBool(StringResources.ani(2062148049), StringResources.ani(2062148092), true));
        this.SetMiddlePanelVisible(config.GetBool(StringResources.ani(2062148049), StringResources.ani(2062148075), true));
        this.leftSortColumn = StringResources.ani(2062127114);
        this.leftSortDirection = ListSortDirection.Ascending;
        this.middleSortColumn = StringResources.ani(2062127114);
        this.middleSortDirection = ListSortDirection.Ascending;
        this.rightSortColumn = config.GetText(StringResources.ani(2062148049), StringResources.ani(2062147988), StringResources.ani(2062127442));
        // Stored as an int by SaveSettings. The default 0 casts to ListSortDirection.Ascending.
        this.rightSortDirection = (ListSortDirection)config.GetInt(StringResources.ani(2062148049), StringResources.ani(2062148027), 0);
        // Applies the saved column layout string to the right grid. An empty default is passed
        // when nothing has been stored.
        QueryContainer.RecordQueries.ApplyColumnLayout(this.rightGrid.dgwMain, config.GetText(StringResources.ani(2062148049), StringResources.ani(2062147679), string.Empty));
        config.Close();
        this.BindGrids();
        // Select() with no filter returns every row of the table that the right grid shows when no
        // parent panel is visible, ignoring any parent filtering.
        bool hasItems = this.GetContext().GetDataSet().Tables[StringResources.ani(2062128930)].Select().Length > 0;
        this.backupButton.Enabled = hasItems;
        if (hasItems)
            this.HideMessage();
        else
            this.ShowMessage(StringResources.ani(2062147651));
        // Lets pending paint messages run before the method returns.
        Application.DoEvents();
        return true;
    }

    private void RightGridCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        // RowIndex -1 is the column header row, so only double-clicks on data rows reach the edit
        // path.
        if (e.RowIndex != -1)
            this.editButton.PerformClick();
    }

    private void RightGridKeyPress(object sender, KeyPressEventArgs e)
    {
        // '\r' is the Enter key, which uses the same path as the Edit button.
        if (e.KeyChar == '\r')
            this.editButton.PerformClick();
    }

    /// <summary>
    /// Keeps the Remove and Edit buttons in step with the right grid's row count whenever the grid
    /// reports a data change.
    /// </summary>
    private void RightGridScrollDataChanged(object sender, EventArgs e)
    {
        this.UpdateButtons();
    }

    private void ShowMessage(string text)
    {
        this.messageLabel.Text = text;
        this.messagePanel.Visible = true;
        // Processes pending messages so the panel shows at once, even while the UI thread is busy.
        Application.DoEvents();
    }

    private void HideMessage()
    {
        this.messagePanel.Visible = false;
        Application.DoEvents();
    }

    protected void PaintLeftGridRowMarker(object sender, DataGridViewCellPaintingEventArgs e)
    {
        // ColumnIndex -1 selects the row header cell and RowIndex -1 the column header, so only
        // data-row headers are handled here.
        if (e.RowIndex > -1 && e.ColumnIndex < 0)
        {
            DataRowView dataRowView = this.leftGrid.MainGrid.Rows[e.RowIndex].DataBoundItem as DataRowView;
            // Rows not backed by a DataRowView keep the default header painting.
            if (dataRowView != null)
            {
                e.PaintBackground(e.ClipBounds, false);
                Point point = e.CellBounds.Location;
                point.X += 2;
                this.rowMarkerImages.Draw(e.Graphics, point, 0);
                // Setting Handled stops the grid from painting its own header glyph over the
                // image.
                e.Handled = true;
            }
        }
    }

    protected void PaintMiddleGridRowMarker(object sender, DataGridViewCellPaintingEventArgs e)
    {
        if (e.RowIndex > -1 && e.ColumnIndex < 0)
        {
            DataRowView dataRowView = this.middleGrid.MainGrid.Rows[e.RowIndex].DataBoundItem as DataRowView;
            if (dataRowView != null)
            {
                e.PaintBackground(e.ClipBounds, false);
                Point point = e.CellBounds.Location;
                point.X += 2;
                // Same as the left grid, but draws image index 1 of rowMarkerImages.
                this.rowMarkerImages.Draw(e.Graphics, point, 1);
                e.Handled = true;
            }
        }
    }

    private void LeftGridSorted(object sender, EventArgs e)
    {
        // Remembers the grid's current sort so that BindGrids can reapply it after rebinding.
        leftSortColumn = this.leftGrid.SortedColumnName;
        leftSortDirection = this.leftGrid.SortStyle;
    }

    private void MiddleGridSorted(object sender, EventArgs e)
    {
        middleSortColumn = this.middleGrid.SortedColumnName;
        middleSortDirection = this.middleGrid.SortStyle;
    }

    private void RightGridSorted(object sender, EventArgs e)
    {
        rightSortColumn = this.rightGrid.SortedColumnName;
        rightSortDirection = this.rightGrid.SortStyle;
    }

    private void ToggleLeftButtonClick(object sender, EventArgs e)
    {
        // A rebind is needed because the relation chain depends on which panels are visible.
        SetLeftPanelVisible(!GetLeftPanelVisible());
        BindGrids();
    }

    private void ToggleMiddleButtonClick(object sender, EventArgs e)
    {
        SetMiddlePanelVisible(!GetMiddlePanelVisible());
        BindGrids();
    }

    /// <summary>
    /// Detaches all three grids first, then removes both relations by name if present.
    /// Relations.Add throws on a duplicate name, so the removal must come before rebuilding. Four
    /// layouts are possible: left, middle and right; left and right; middle and right; or right
    /// alone. A child BindingSource whose DataMember is a relation name lists only the rows related
    /// to its parent's current row. For example, if the current left row's key is K, the middle
    /// grid shows rows whose linked column equals K. The right grid then shows rows linked to the
    /// current middle row.
    /// </summary>
    private void BindGrids()
    {
        this.leftGrid.dgwMain.DataSource = null;
        this.middleGrid.dgwMain.DataSource = null;
        this.rightGrid.dgwMain.DataSource = null;
        if (this.GetContext().GetDataSet().Relations.Contains(StringResources.ani(2062148424)))
            this.GetContext().GetDataSet().Relations.Remove(StringResources.ani(2062148424));
        if (this.GetContext().GetDataSet().Relations.Contains(StringResources.ani(2062148468)))
            this.GetContext().GetDataSet().Relations.Remove(StringResources.ani(2062148468));
        if (this.GetLeftPanelVisible())
        {
            if (this.GetMiddlePanelVisible())
            {
                this.GetContext().GetDataSet().Relations.Add(new DataRelation(StringResources.ani(2062148424), this.GetContext().GetDataSet().Tables[StringResources.ani(2062128958)].Columns[StringResources.ani(2062135072)], this.GetContext().GetDataSet().Tables[StringResources.ani(2062128655)].Columns[StringResources.ani(2062129090)]));
                this.GetContext().GetDataSet().Relations.Add(new DataRelation(StringResources.ani(2062148468), this.GetContext().GetDataSet().Tables[StringResources.ani(2062128655)].Columns[StringResources.ani(2062135072)], this.GetContext().GetDataSet().Tables[StringResources.ani(2062128930)].Columns[StringResources.ani(2062128855)]));
                BindingSource leftSource = new BindingSource();
                leftSource.DataSource = this.GetContext().GetDataSet();
                leftSource.DataMember = StringResources.ani(2062128958);
                BindingSource middleSource = new BindingSource();
                middleSource.DataSource = leftSource;
                middleSource.DataMember = StringResources.ani(2062148424);
                BindingSource rightSource = new BindingSource();
                rightSource.DataSource = middleSource;
                rightSource.DataMember = StringResources.ani(2062148468);
                this.leftGrid.dgwMain.DataSource = leftSource;
                this.middleGrid.dgwMain.DataSource = middleSource;
                this.rightGrid.dgwMain.DataSource = rightSource;
            }
            else
            {
                // With the middle panel hidden, the first relation name links the left table
                // directly to the right table. The child column name is the one the middle table
                // uses in the three-panel case.
                this.GetContext().GetDataSet().Relations.Add(new DataRelation(StringResources.ani(2062148424), this.GetContext().GetDataSet().Tables[StringResources.ani(2062128958)].Columns[StringResources.ani(2062135072)], this.GetContext().GetDataSet().Tables[StringResources.ani(2062128930)].Columns[StringResources.ani(2062129090)]));
                BindingSource leftSource = new BindingSource();
                leftSource.DataSource = this.GetContext().GetDataSet();
                leftSource.DataMember = StringResources.ani(2062128958);
                BindingSource rightSource = new BindingSource();
                rightSource.DataSource = leftSource;
                rightSource.DataMember = StringResources.ani(2062148424);
                this.leftGrid.dgwMain.DataSource = leftSource;
                this.rightGrid.dgwMain.DataSource = rightSource;
            }
        }
        else if (GetMiddlePanelVisible())
        {
            // The middle table becomes the root here, and only the second relation is built.
            this.GetContext().GetDataSet().Relations.Add(new DataRelation(StringResources.ani(2062148468), this.GetContext().GetDataSet().Tables[StringResources.ani(2062128655)].Columns[StringResources.ani(2062135072)], this.GetContext().GetDataSet().Tables[StringResources.ani(2062128930)].Columns[StringResources.ani(2062128855)]));
            BindingSource middleSource = new BindingSource();
            middleSource.DataSource = this.GetContext().GetDataSet();
            middleSource.DataMember = StringResources.ani(2062128655);
            BindingSource rightSource = new BindingSource();
            rightSource.DataSource = middleSource;
            rightSource.DataMember = StringResources.ani(2062148468);
            this.middleGrid.dgwMain.DataSource = middleSource;
            this.rightGrid.dgwMain.DataSource = rightSource;
        }
        else
        {
            // With neither parent panel visible, the right grid lists the whole table unfiltered.
            this.rightGrid.dgwMain.DataSource = new BindingSource()
            {
                DataSource = this.GetContext().GetDataSet(),
                DataMember = StringResources.ani(2062128930)
            };
        }
        // Hidden grids keep a null DataSource and are skipped. Each bound grid gets its stored
        // sort and moves to its first row, which sets the parent's current row that child lists
        // filter on.
        if (this.leftGrid.dgwMain.DataSource != null)
        {
            this.leftGrid.SortColumn(this.leftSortColumn, this.leftSortDirection);
            ((BindingSource)this.leftGrid.dgwMain.DataSource).MoveFirst();
        }
        if (this.middleGrid.dgwMain.DataSource != null)
        {
            this.middleGrid.SortColumn(this.middleSortColumn, this.middleSortDirection);
            ((BindingSource)this.middleGrid.dgwMain.DataSource).MoveFirst();
        }
        if (this.rightGrid.dgwMain.DataSource != null)
        {
            this.rightGrid.SortColumn(this.rightSortColumn, this.rightSortDirection);
            ((BindingSource)this.rightGrid.dgwMain.DataSource).MoveFirst();
        }
        this.UpdateButtons();
    }

    /// <summary>
    /// Count is taken from the right BindingSource, so in linked layouts it counts only the child
    /// rows of the current parent row. If the right grid has no DataSource, the buttons keep their
    /// state.
    /// </summary>
    private void UpdateButtons()
    {
        if (this.rightGrid.dgwMain.DataSource != null)
        {
            bool hasRows = ((BindingSource)this.rightGrid.dgwMain.DataSource).Count > 0;
            this.removeButton.Enabled = hasRows;
            this.editButton.Enabled = hasRows;
        }
    }

    private void BackupButtonClick(object sender, EventArgs e)
    {
        this.RunBackup();
    }

    /// <summary>
    /// Calls Begin on the host settings before the export. Flush runs on both outcomes. On success
    /// it also runs once before the host's close callback is invoked.
    /// </summary>
    private void RunBackup()
    {
        this.GetContext().GetHost().GetSettings().Begin();
        if (new BackupExporter(this.GetContext().GetHost(), this.GetContext()).RunBackup(this))
        {
            this.GetContext().GetHost().GetSettings().Flush();
            this.GetContext().GetHost().GetCloseCallback()();
        }
        this.GetContext().GetHost().GetSettings().Flush();
    }

    private void MainFormShown(object sender, EventArgs e)
    {
        // Processes pending messages once the form first appears.
        Application.DoEvents();
    }

    private void MainFormClosed(object sender, FormClosedEventArgs e)
    {
        this.SaveSettings();
    }

    /// <summary>
    /// Writes the same section and keys that InitializeGrids reads. Left and middle sort state is
    /// not saved, so it resets to the fixed column on the next start.
    /// </summary>
    private void SaveSettings()
    {
        XmlConfig config = new XmlConfig(this.GetContext().GetHost().GetSettingsPath(), true);
        config.SetBool(StringResources.ani(2062148049), StringResources.ani(2062148092), this.GetLeftPanelVisible(), false);
        config.SetBool(StringResources.ani(2062148049), StringResources.ani(2062148075), this.GetMiddlePanelVisible(), false);
        config.SetText(StringResources.ani(2062148049), StringResources.ani(2062147988), this.rightSortColumn, false);
        config.SetInt(StringResources.ani(2062148049), StringResources.ani(2062148027), (int)this.rightSortDirection, false);
        config.SetText(StringResources.ani(2062148049), StringResources.ani(2062147679), QueryContainer.RecordQueries.GetColumnLayout(this.rightGrid.dgwMain), false);
        config.Save();
        config.Close();
    }

    private void RemoveButtonClick(object sender, EventArgs e)
    {
        this.RemoveCurrentRow();
    }

    /// <summary>
    /// For a list backed by a DataView, RemoveCurrent deletes the underlying DataRow. The method
    /// relies on a current row existing, which UpdateButtons reflects by disabling the button when
    /// the list is empty.
    /// </summary>
    private void RemoveCurrentRow()
    {
        ((BindingSource)this.rightGrid.dgwMain.DataSource).RemoveCurrent();
        // Re-evaluates the buttons, disabling them if this removed the last visible row.
        this.UpdateButtons();
    }

    private void EditButtonClick(object sender, EventArgs e)
    {
        this.EditCurrentRow();
    }

    private void EditCurrentRow()
    {
        // Needs a current row, and casts the amount column straight to decimal, so that column
        // must hold a decimal value. Label and description are shown in the dialog only, and only
        // the amount is written back.
        DataRow row = (((BindingSource)this.rightGrid.dgwMain.DataSource).Current as DataRowView).Row;
        DialogModel dialog = new DialogModel(this.GetContext().GetHost());
        dialog.SetLabel(row[StringResources.ani(2062127442)].ToString());
        dialog.SetDescription(row[StringResources.ani(2062127402)].ToString());
        dialog.SetAmount((decimal)row[StringResources.ani(2062127507)]);
        if (dialog.ShowEditDialog(this))
        {
            row.BeginEdit();
            row[StringResources.ani(2062127507)] = dialog.GetAmount();
            // AcceptChanges ends the edit begun above and commits it. The row state returns to
            // Unchanged, so this change is not recorded as a pending modification.
            row.AcceptChanges();
        }
    }

    private void ReportButtonClick(object sender, EventArgs e)
    {
        this.ShowReport();
    }

    /// <summary>
    /// Forces all three panels visible and rebinds so the left grid has a source to copy from.
    /// Copies the left grid's filtered rows, then the middle rows matching those keys, then the
    /// matching right rows. The middle and right copies are sorted by their stored sort settings.
    /// The copy is rebuilt with the same two relations as the three-panel layout, and the report
    /// editor opens over it.
    /// </summary>
    private void ShowReport()
    {
        this.Cursor = Cursors.WaitCursor;
        if (!this.GetLeftPanelVisible() || !this.GetMiddlePanelVisible())
        {
            this.SetLeftPanelVisible(true);
            this.SetMiddlePanelVisible(true);
            this.BindGrids();
        }
        RecordExporter exporter = new RecordExporter(this.GetContext().GetHost());
        DataSet dataSet = exporter.BuildDataSet();
        DataTable leftTable = exporter.CloneFilteredTable((BindingSource)this.leftGrid.dgwMain.DataSource, StringResources.ani(2062128958), false, this.GetContext().GetDataSet(), null);
        dataSet.Tables.Add(leftTable);
        // The format string receives the stored column name and one of two direction strings
        // chosen from the stored direction. The left table's order comes from its binding source,
        // not from a sort string here.
        DataTable middleTable = exporter.CopyMatchingRows(leftTable, StringResources.ani(2062135072), this.GetContext().GetDataSet(), StringResources.ani(2062128655), StringResources.ani(2062129090), string.Format(StringResources.ani(2062148382), this.middleSortColumn, this.middleSortDirection == ListSortDirection.Ascending ? StringResources.ani(2062148359) : StringResources.ani(2062148368)));
        dataSet.Tables.Add(middleTable);
        DataTable rightTable = exporter.CopyMatchingRows(middleTable, StringResources.ani(2062135072), this.GetContext().GetDataSet(), StringResources.ani(2062128930), StringResources.ani(2062128855), string.Format(StringResources.ani(2062148382), this.rightSortColumn, this.rightSortDirection == ListSortDirection.Ascending ? StringResources.ani(2062148359) : StringResources.ani(2062148368)));
        dataSet.Tables.Add(rightTable);
        dataSet.Relations.Add(new DataRelation(StringResources.ani(2062148424), leftTable.Columns[StringResources.ani(2062135072)], middleTable.Columns[StringResources.ani(2062129090)]));
        dataSet.Relations.Add(new DataRelation(StringResources.ani(2062148468), middleTable.Columns[StringResources.ani(2062135072)], rightTable.Columns[StringResources.ani(2062128855)]));
        // The owner ID is GridMode.Default, the enum's zero value, passed on as an int.
        ReportRepository report = new ReportRepository((int)GridMode.Default, dataSet, this.GetContext().GetHost().GetAppDirectory(), this.GetContext().GetHost().GetReportFilePath(), true);
        // In silent mode printing, export and the save dialog are turned off, while report design
        // is turned on.
        report.SetAllowPrint(!this.GetContext().GetHost().IsSilent());
        report.SetAllowExport(!this.GetContext().GetHost().IsSilent());
        report.SetShowSaveDialog(!this.GetContext().GetHost().IsSilent());
        report.SetReportsEnabled(true);
        report.SetIsDirty(true);
        report.SetIsLoaded(true);
        report.SetAllowDesign(this.GetContext().GetHost().IsSilent());
        report.EditReport();
        // Restored only after EditReport returns.
        this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Disposes components, which owns rowMarkerImages, then lets the base form dispose its
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the toolbar, the message panel and the three panel/header/grid groups. The form's
    /// controls are added with the Fill panel first and the toolbar last. WinForms docks controls
    /// from the end of the collection backward, so the toolbar and message panel claim their edges
    /// first, the left-docked panels and splitters stack next, and the right panel fills what
    /// remains.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        ComponentResourceManager comp = new ComponentResourceManager(typeof(MainForm));
        this.toolStrip = new ToolStrip();
        this.toggleLeftButton = new ToolStripButton();
        this.toggleMiddleButton = new ToolStripButton();
        this.toolStripSeparator = new ToolStripSeparator();
        this.backupButton = new ToolStripButton();
        this.removeButton = new ToolStripButton();
        this.editButton = new ToolStripButton();
        this.reportButton = new ToolStripButton();
        this.messagePanel = new Panel();
        this.messagePicture = new PictureBox();
        this.messageLabel = new Label();
        this.leftPanel = new Panel();
        this.leftGrid = new lcdgv.LCGrid();
        this.leftHeaderPanel = new Panel();
        this.leftHeaderLabel = new Label();
        this.leftSplitter = new Splitter();
        this.middlePanel = new Panel();
        this.middleGrid = new lcdgv.LCGrid();
        this.middleHeaderPanel = new Panel();
        this.middleHeaderLabel = new Label();
        this.middleSplitter = new Splitter();
        this.rightPanel = new Panel();
        this.rightGrid = new lcdgv.LCGrid();
        this.rightHeaderPanel = new Panel();
        this.rightHeaderLabel = new Label();
        this.rowMarkerImages = new ImageList(this.components);
        this.toolStrip.SuspendLayout();
        messagePanel.SuspendLayout();
        ((ISupportInitialize)this.messagePicture).BeginInit();
        leftPanel.SuspendLayout();
        leftHeaderPanel.SuspendLayout();
        middlePanel.SuspendLayout();
        middleHeaderPanel.SuspendLayout();
        rightPanel.SuspendLayout();
        rightHeaderPanel.SuspendLayout();
        this.SuspendLayout();
        this.toolStrip.Items.AddRange(new ToolStripItem[]
        {
            this.toggleLeftButton,
            this.toggleMiddleButton,
            this.toolStripSeparator,
            this.backupButton,
            this.removeButton,
            this.editButton,
            this.reportButton
        });
        this.toolStrip.Location = new Point(0, 0);
        this.toolStrip.Name = StringResources.ani(2062131308);
        this.toolStrip.Size = new Size(731, 25);
        this.toolStrip.TabIndex = 0;
        this.toolStrip.Text = StringResources.ani(2062131297);
        this.toggleLeftButton.Image = (Image)comp.GetObject(StringResources.ani(2062148413));
        this.toggleLeftButton.ImageTransparentColor = Color.Magenta;
        this.toggleLeftButton.Name = StringResources.ani(2062148384);
        this.toggleLeftButton.Size = new Size(35, 22);
        this.toggleLeftButton.Text = StringResources.ani(2062131713);
        this.toggleLeftButton.Click += new EventHandler(this.ToggleLeftButtonClick);
        this.toggleMiddleButton.Image = (Image)comp.GetObject(StringResources.ani(2062148557));
        this.toggleMiddleButton.ImageTransparentColor = Color.Magenta;
        this.toggleMiddleButton.Name = StringResources.ani(2062148590);
        this.toggleMiddleButton.Size = new Size(35, 22);
        this.toggleMiddleButton.Text = StringResources.ani(2062131713);
        this.toggleMiddleButton.Click += new EventHandler(this.ToggleMiddleButtonClick);
        this.toolStripSeparator.Name = StringResources.ani(2062148505);
        this.toolStripSeparator.Size = new Size(6, 25);
        this.backupButton.Image = (Image)comp.GetObject(StringResources.ani(2062148543));
        this.backupButton.ImageTransparentColor = Color.Magenta;
        this.backupButton.Name = StringResources.ani(2062148521);
        this.backupButton.Size = new Size(200, 22);
        this.backupButton.Text = StringResources.ani(2062148185);
        this.backupButton.Click += new EventHandler(this.BackupButtonClick);
        this.removeButton.Alignment = ToolStripItemAlignment.Right;
        this.removeButton.Image = (Image)comp.GetObject(StringResources.ani(2062148210));
        this.removeButton.ImageTransparentColor = Color.Magenta;
        this.removeButton.Name = StringResources.ani(2062148118);
        this.removeButton.Size = new Size(105, 22);
        this.removeButton.Text = StringResources.ani(2062148096);
        this.removeButton.Click += new EventHandler(this.RemoveButtonClick);
        this.editButton.Alignment = ToolStripItemAlignment.Right;
        this.editButton.Image = (Image)comp.GetObject(StringResources.ani(2062148140));
        this.editButton.ImageTransparentColor = Color.Magenta;
        this.editButton.Name = StringResources.ani(2062148306);
        this.editButton.Size = new Size(117, 22);
        this.editButton.Text = StringResources.ani(2062148350);
        this.editButton.Click += new EventHandler(this.EditButtonClick);
        this.reportButton.Image = (Image)comp.GetObject(StringResources.ani(2062131214));
        this.reportButton.ImageTransparentColor = Color.Magenta;
        this.reportButton.Name = StringResources.ani(2062131259);
        this.reportButton.Size = new Size(83, 22);
        this.reportButton.Text = StringResources.ani(2062148249);
        this.reportButton.Click += new EventHandler(this.ReportButtonClick);
        messagePanel.BackColor = Color.DarkOrange;
        messagePanel.Controls.Add(this.messagePicture);
        messagePanel.Controls.Add(this.messageLabel);
        messagePanel.Dock = DockStyle.Bottom;
        messagePanel.Location = new Point(0, 265);
        messagePanel.Name = StringResources.ani(2062131779);
        messagePanel.Size = new Size(731, 37);
        messagePanel.TabIndex = 1;
        this.messagePicture.Image = (Image)comp.GetObject(StringResources.ani(2062129805));
        this.messagePicture.Location = new Point(7, 9);
        this.messagePicture.Name = StringResources.ani(2062129848);
        this.messagePicture.Size = new Size(16, 16);
        this.messagePicture.SizeMode = PictureBoxSizeMode.AutoSize;
        this.messagePicture.TabIndex = 1;
        this.messagePicture.TabStop = false;
        this.messageLabel.AutoSize = true;
        this.messageLabel.Font = new Font(StringResources.ani(2062134618), 9f, FontStyle.Bold);
        this.messageLabel.ForeColor = Color.White;
        this.messageLabel.Location = new Point(30, 10);
        this.messageLabel.Name = StringResources.ani(2062129837);
        this.messageLabel.Size = new Size(15, 15);
        this.messageLabel.TabIndex = 0;
        this.messageLabel.Text = StringResources.ani(2062131713);
        leftPanel.Controls.Add(this.leftGrid);
        leftPanel.Controls.Add(this.leftHeaderPanel);
        leftPanel.Dock = DockStyle.Left;
        leftPanel.Location = new Point(0, 25);
        leftPanel.Name = StringResources.ani(2062148230);
        leftPanel.Size = new Size(292, 240);
        leftPanel.TabIndex = 2;
        this.leftGrid.AllowInsertKeyForSelectRows = false;
        this.leftGrid.AllowRowHeaderClickForSelectRows = true;
        this.leftGrid.AllowSearch = true;
        this.leftGrid.AllowSelectColumns = true;
        this.leftGrid.AllowSelectRows = false;
        this.leftGrid.AllowSortColumns = true;
        this.leftGrid.AllowSpaceBarKeyForSelectRows = false;
        this.leftGrid.AllowUserEditCells = false;
        this.leftGrid.AlwaysVisibleColNames = (List<string>)comp.GetObject(StringResources.ani(2062148281));
        this.leftGrid.CustomBackColorSelection = SystemColors.AppWorkspace;
        this.leftGrid.Dock = DockStyle.Fill;
        this.leftGrid.FirstVisibleDisplayIndexForMoveCursor = 0;
        this.leftGrid.Font = new Font(StringResources.ani(2062134618), 9f);
        this.leftGrid.FullRowGridColor = Color.FromArgb(176, 196, 222);
        this.leftGrid.FullText = false;
        this.leftGrid.InterlockingSignal = null;
        this.leftGrid.Location = new Point(0, 23);
        this.leftGrid.Name = StringResources.ani(2062155093);
        this.leftGrid.PrimaryGUIDKeyName = StringResources.ani(2062135072);
        this.leftGrid.SelectionGridColor = Color.FromArgb(0, 32, 96);
        this.leftGrid.Size = new Size(292, 217);
        this.leftGrid.TabIndex = 3;
        this.leftGrid.UseClasicDataGridViewMouseWheel = false;
        this.leftGrid.UseMoveCursorRightAfterEnterKeyPress = false;
        this.leftGrid.UseSimpleBackColor = false;
        this.leftGrid.VisibleFullTextButton = true;
        this.leftGrid.VisibleSearchColumnCaption = true;
        this.leftGrid.ZebraGridColor = Color.WhiteSmoke;
        leftHeaderPanel.BackColor = Color.SteelBlue;
        leftHeaderPanel.Controls.Add(this.leftHeaderLabel);
        leftHeaderPanel.Dock = DockStyle.Top;
        leftHeaderPanel.Location = new Point(0, 0);
        leftHeaderPanel.Name = StringResources.ani(2062155079);
        leftHeaderPanel.Size = new Size(292, 23);
        leftHeaderPanel.TabIndex = 2;
        this.leftHeaderLabel.AutoSize = true;
        this.leftHeaderLabel.Font = new Font(StringResources.ani(2062134618), 9f, FontStyle.Bold);
        this.leftHeaderLabel.ForeColor = Color.White;
        this.leftHeaderLabel.Location = new Point(3, 3);
        this.leftHeaderLabel.Name = StringResources.ani(2062127764);
        this.leftHeaderLabel.Size = new Size(71, 15);
        this.leftHeaderLabel.TabIndex = 0;
        this.leftHeaderLabel.Text = StringResources.ani(2062155120);
        this.leftSplitter.Location = new Point(292, 25);
        this.leftSplitter.Name = StringResources.ani(2062155105);
        this.leftSplitter.Size = new Size(6, 240);
        this.leftSplitter.TabIndex = 3;
        this.leftSplitter.TabStop = false;
        middlePanel.Controls.Add(this.middleGrid);
        middlePanel.Controls.Add(this.middleHeaderPanel);
        middlePanel.Dock = DockStyle.Left;
        middlePanel.Location = new Point(298, 25);
        middlePanel.Name = StringResources.ani(2062155019);
        middlePanel.Size = new Size(292, 240);
        middlePanel.TabIndex = 4;
        this.middleGrid.AllowInsertKeyForSelectRows = false;
        this.middleGrid.AllowRowHeaderClickForSelectRows = true;
        this.middleGrid.AllowSearch = true;
        this.middleGrid.AllowSelectColumns = true;
        this.middleGrid.AllowSelectRows = false;
        this.middleGrid.AllowSortColumns = true;
        this.middleGrid.AllowSpaceBarKeyForSelectRows = false;
        this.middleGrid.AllowUserEditCells = false;
        this.middleGrid.AlwaysVisibleColNames = (List<string>)comp.GetObject(StringResources.ani(2062155064));
        this.middleGrid.CustomBackColorSelection = SystemColors.AppWorkspace;
        this.middleGrid.Dock = DockStyle.Fill;
        this.middleGrid.FirstVisibleDisplayIndexForMoveCursor = 0;
        this.middleGrid.Font = new Font(StringResources.ani(2062134618), 9f);
        this.middleGrid.FullRowGridColor = Color.FromArgb(176, 196, 222);
        this.middleGrid.FullText = false;
        this.middleGrid.InterlockingSignal = null;
        this.middleGrid.Location = new Point(0, 23);
        this.middleGrid.Name = StringResources.ani(2062155218);
        this.middleGrid.PrimaryGUIDKeyName = StringResources.ani(2062135072);
        this.middleGrid.SelectionGridColor = Color.FromArgb(0, 32, 96);
        this.middleGrid.Size = new Size(292, 217);
        this.middleGrid.TabIndex = 2;
        this.middleGrid.UseClasicDataGridViewMouseWheel = false;
        this.middleGrid.UseMoveCursorRightAfterEnterKeyPress = false;
        this.middleGrid.UseSimpleBackColor = false;
        this.middleGrid.VisibleFullTextButton = true;
        this.middleGrid.VisibleSearchColumnCaption = true;
        this.middleGrid.ZebraGridColor = Color.WhiteSmoke;
        middleHeaderPanel.BackColor = Color.SteelBlue;
        middleHeaderPanel.Controls.Add(this.middleHeaderLabel);
        middleHeaderPanel.Dock = DockStyle.Top;
        middleHeaderPanel.Location = new Point(0, 0);
        middleHeaderPanel.Name = StringResources.ani(2062155202);
        middleHeaderPanel.Size = new Size(292, 23);
        middleHeaderPanel.TabIndex = 1;
        this.middleHeaderLabel.AutoSize = true;
        this.middleHeaderLabel.Font = new Font(StringResources.ani(2062134618), 9f, FontStyle.Bold);
        this.middleHeaderLabel.ForeColor = Color.White;
        this.middleHeaderLabel.Location = new Point(3, 3);
        this.middleHeaderLabel.Name = StringResources.ani(2062148927);
        this.middleHeaderLabel.Size = new Size(103, 15);
        this.middleHeaderLabel.TabIndex = 0;
        this.middleHeaderLabel.Text = StringResources.ani(2062155245);
        this.middleSplitter.Location = new Point(590, 25);
        this.middleSplitter.Name = StringResources.ani(2062155156);
        this.middleSplitter.Size = new Size(6, 240);
        this.middleSplitter.TabIndex = 5;
        this.middleSplitter.TabStop = false;
        rightPanel.Controls.Add(this.rightGrid);
        rightPanel.Controls.Add(this.rightHeaderPanel);
        rightPanel.Dock = DockStyle.Fill;
        rightPanel.Location = new Point(596, 25);
        rightPanel.Name = StringResources.ani(2062155199);
        rightPanel.Size = new Size(135, 240);
        rightPanel.TabIndex = 6;
        this.rightGrid.AllowInsertKeyForSelectRows = false;
        this.rightGrid.AllowRowHeaderClickForSelectRows = true;
        this.rightGrid.AllowSearch = true;
        this.rightGrid.AllowSelectColumns = true;
        this.rightGrid.AllowSelectRows = false;
        this.rightGrid.AllowSortColumns = true;
        this.rightGrid.AllowSpaceBarKeyForSelectRows = false;
        this.rightGrid.AllowUserEditCells = false;
        this.rightGrid.AlwaysVisibleColNames = (List<string>)comp.GetObject(StringResources.ani(2062155183));
        this.rightGrid.CustomBackColorSelection = SystemColors.AppWorkspace;
        this.rightGrid.Dock = DockStyle.Fill;
        this.rightGrid.FirstVisibleDisplayIndexForMoveCursor = 0;
        this.rightGrid.Font = new Font(StringResources.ani(2062134618), 9f);
        this.rightGrid.FullRowGridColor = Color.FromArgb(176, 196, 222);
        this.rightGrid.FullText = false;
        this.rightGrid.InterlockingSignal = null;
        this.rightGrid.Location = new Point(0, 23);
        this.rightGrid.Name = StringResources.ani(2062154824);
        this.rightGrid.PrimaryGUIDKeyName = StringResources.ani(2062135072);
        this.rightGrid.SelectionGridColor = Color.FromArgb(0, 32, 96);
        this.rightGrid.Size = new Size(135, 217);
        this.rightGrid.TabIndex = 1;
        this.rightGrid.UseClasicDataGridViewMouseWheel = false;
        this.rightGrid.UseMoveCursorRightAfterEnterKeyPress = false;
        this.rightGrid.UseSimpleBackColor = false;
        this.rightGrid.VisibleFullTextButton = true;
        this.rightGrid.VisibleSearchColumnCaption = true;
        this.rightGrid.ZebraGridColor = Color.WhiteSmoke;
        rightHeaderPanel.BackColor = Color.SteelBlue;
        rightHeaderPanel.Controls.Add(this.rightHeaderLabel);
        rightHeaderPanel.Dock = DockStyle.Top;
        rightHeaderPanel.Location = new Point(0, 0);
        rightHeaderPanel.Name = StringResources.ani(2062154875);
        rightHeaderPanel.Size = new Size(135, 23);
        rightHeaderPanel.TabIndex = 0;
        this.rightHeaderLabel.AutoSize = true;
        this.rightHeaderLabel.Font = new Font(StringResources.ani(2062134618), 9f, FontStyle.Bold);
        this.rightHeaderLabel.ForeColor = Color.White;
        this.rightHeaderLabel.Location = new Point(3, 3);
        this.rightHeaderLabel.Name = StringResources.ani(2062132216);
        this.rightHeaderLabel.Size = new Size(103, 15);
        this.rightHeaderLabel.TabIndex = 0;
        this.rightHeaderLabel.Text = StringResources.ani(2062154853);
        this.rowMarkerImages.ImageStream = (ImageListStreamer)comp.GetObject(StringResources.ani(2062154765));
        this.rowMarkerImages.TransparentColor = Color.Transparent;
        this.rowMarkerImages.Images.SetKeyName(0, StringResources.ani(2062154803));
        this.rowMarkerImages.Images.SetKeyName(1, StringResources.ani(2062154786));
        this.AutoScaleDimensions = new SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(731, 302);
        this.Controls.Add(rightPanel);
        this.Controls.Add(this.middleSplitter);
        this.Controls.Add(middlePanel);
        this.Controls.Add(this.leftSplitter);
        this.Controls.Add(leftPanel);
        this.Controls.Add(messagePanel);
        this.Controls.Add(this.toolStrip);
        this.Font = new Font(StringResources.ani(2062134618), 9f);
        this.Icon = (Icon)comp.GetObject(StringResources.ani(2062137656));
        this.Name = StringResources.ani(2062154963);
        this.Text = StringResources.ani(2062154963);
        this.FormClosed += new FormClosedEventHandler(this.MainFormClosed);
        this.Shown += new EventHandler(this.MainFormShown);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        messagePanel.ResumeLayout(false);
        messagePanel.PerformLayout();
        ((ISupportInitialize)this.messagePicture).EndInit();
        leftPanel.ResumeLayout(false);
        leftHeaderPanel.ResumeLayout(false);
        leftHeaderPanel.PerformLayout();
        middlePanel.ResumeLayout(false);
        middleHeaderPanel.ResumeLayout(false);
        middleHeaderPanel.PerformLayout();
        rightPanel.ResumeLayout(false);
        rightHeaderPanel.ResumeLayout(false);
        rightHeaderPanel.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
