/*
 * Shows the rows of a DataImporter's table in a grid and lets the user pick one, which is then
 * returned to the model. The model must be set before the form loads, because Load binds the grid
 * to the model's table and moves to the row whose key the model already holds. OK, Enter or a
 * double-click on a data row write the current row and its key back to the model and close with
 * OK, while Cancel or Escape close with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using lcdgv;

internal sealed class SearchResultForm : Form {
   private BindingSource bindingSource;
   private IContainer components;
   private ToolStrip toolStrip;
   private ToolStripButton okButton;
   private ToolStripButton cancelButton;
   private LCGrid grid;
   private DataImporter model;

   public SearchResultForm() {
      this.InitializeComponent();
   }

   public DataImporter GetModel() {
      return this.model;
   }

   public void SetModel(DataImporter model) {
      this.model = model;
   }

   private void SearchResultForm_Load(object sender, System.EventArgs e) {
      this.InitializeGrid();
   }

   private void InitializeGrid() {
      this.grid.InterlockingSignal = StringResources.ani(2062129936);
      this.grid.SetGridSimpleColors();
      this.grid.UseSimpleBackColor = true;
      this.grid.AddColumn(StringResources.ani(2062127430),StringResources.ani(2062127430),true,100);
      this.grid.AddColumn(StringResources.ani(2062127442),StringResources.ani(2062127442),true,300);
      this.grid.dgwMain.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.Grid_CellMouseDoubleClick);
      this.grid.ScrollDataChanged += new EventHandler(this.Grid_ScrollDataChanged);
      this.bindingSource = new BindingSource();
      this.bindingSource.DataSource = this.GetModel().GetTable();
      this.grid.dgwMain.DataSource = this.bindingSource;
      // Moves the binding position to the row that matches the model's current key, so that row is
      // preselected.
      QueryContainer.RecordQueries.MoveToRow(this.bindingSource,StringResources.ani(2062127430),this.GetModel().GetKey());
      this.UpdateButtons();
   }

   private void Grid_ScrollDataChanged(object sender, System.EventArgs e) {
      this.UpdateButtons();
   }

   /// <summary>
   /// OK is enabled only while the binding source holds rows, which keeps the button from running
   /// AcceptSelection without a current row.
   /// </summary>
   private void UpdateButtons() {
      var hasRows = this.bindingSource.Count>0;
      this.okButton.Enabled = hasRows;
   }

   private void Grid_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
      // RowIndex -1 is the column header row, so double-clicking a header does not accept.
      if(e.RowIndex == -1) {
         return;
      }
      this.AcceptSelection();
   }

   private void OkButton_Click(object sender, System.EventArgs e) {
      this.AcceptSelection();
   }

   private void AcceptSelection() {
      this.GetModel().SetCurrentRow(((DataRowView)this.bindingSource.Current).Row);
      // The key is read from the same column that the grid's first column and MoveToRow use, so
      // reopening the form with this key finds the row again.
      this.GetModel().SetKey(((DataRowView)this.bindingSource.Current).Row[StringResources.ani(2062127430)].ToString());
      // Setting DialogResult closes the form when it is shown modally.
      this.DialogResult = DialogResult.OK;
   }

   private void CancelSelection() {
      this.DialogResult = DialogResult.Cancel;
   }

   /// <summary>
   /// KeyPreview is set in InitializeComponent, so these keys reach the form before the grid
   /// handles them.
   /// </summary>
   private void SearchResultForm_KeyDown(object sender, KeyEventArgs e) {
      if(e.KeyValue == (int)Keys.Enter) {
         this.okButton.PerformClick();
      }
      if(e.KeyValue == (int)Keys.Escape) {
         this.cancelButton.PerformClick();
      }
   }

   private void CancelButton_Click(object sender, System.EventArgs e) {
      this.CancelSelection();
   }

   protected override void Dispose(bool disposing) {
      if(disposing && this.components!=null) {
         this.components.Dispose();
      }
      base.Dispose(disposing);
   }

   /// <summary>
   /// Lays out a 562 by 387 client area with the toolbar at the top and the grid filling the rest,
   /// and wires the button, Load and KeyDown handlers.
   /// </summary>
   private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchResultForm));
      this.toolStrip = new ToolStrip();
      this.okButton = new ToolStripButton();
      this.cancelButton = new ToolStripButton();
      this.grid = new LCGrid();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      this.toolStrip.Items.AddRange(new ToolStripItem[]{this.okButton,this.cancelButton});
      this.toolStrip.Location = new Point(0,0);
      this.toolStrip.Name = StringResources.ani(2062131297);
      this.toolStrip.Size = new Size(562,25);
      this.toolStrip.TabIndex = 1;
      this.toolStrip.Text = StringResources.ani(2062131297);
      this.okButton.Image = (Image)resources.GetObject(StringResources.ani(2062127717));
      this.okButton.ImageTransparentColor = Color.Magenta;
      this.okButton.Name = StringResources.ani(2062127635);
      this.okButton.Size = new Size(43,22);
      this.okButton.Text = StringResources.ani(2062143008);
      okButton.Click += new EventHandler(this.OkButton_Click);
      cancelButton.Image = (Image)resources.GetObject(StringResources.ani(2062132071));
      cancelButton.ImageTransparentColor = Color.Magenta;
      cancelButton.Name = StringResources.ani(2062131985);
      cancelButton.Size = new Size(51,22);
      cancelButton.Text = StringResources.ani(2062145159);
      cancelButton.Click += new EventHandler(CancelButton_Click);
      grid.AllowInsertKeyForSelectRows = false;
      grid.AllowRowHeaderClickForSelectRows = true;
      grid.AllowSearch = true;
      grid.AllowSelectColumns = true;
      grid.AllowSelectRows = false;
      grid.AllowSortColumns = true;
      grid.AllowSpaceBarKeyForSelectRows = false;
      grid.AllowUserEditCells = false;
      grid.AlwaysVisibleColNames = (List<string>)resources.GetObject(StringResources.ani(2062145206));
      grid.CustomBackColorSelection = SystemColors.AppWorkspace;
      grid.Dock = DockStyle.Fill;
      grid.FirstVisibleDisplayIndexForMoveCursor = 0;
      grid.Font = new Font(StringResources.ani(2062134618),9.0f);
      grid.FullRowGridColor = Color.FromArgb(176,196,222);
      grid.FullText = false;
      grid.InterlockingSignal = null;
      grid.Location = new Point(0,25);
      grid.Name = StringResources.ani(2062143829);
      grid.PrimaryGUIDKeyName = StringResources.ani(2062135072);
      grid.SelectionGridColor = Color.FromArgb(0,32,96);
      grid.Size = new Size(562,362);
      grid.TabIndex = 2;
      grid.UseClasicDataGridViewMouseWheel = false;
      grid.UseMoveCursorRightAfterEnterKeyPress = false;
      grid.UseSimpleBackColor = false;
      grid.VisibleFullTextButton = true;
      grid.VisibleSearchColumnCaption = true;
      grid.ZebraGridColor = Color.WhiteSmoke;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7f,15f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(562,387);
      this.Controls.Add(grid);
      this.Controls.Add(toolStrip);
      this.Font = new Font(StringResources.ani(2062134618),9.0f);
      this.Icon = (Icon)resources.GetObject(StringResources.ani(2062137656));
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = StringResources.ani(2062143814);
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = StringResources.ani(2062143856);
      Load += new System.EventHandler(this.SearchResultForm_Load);
      this.KeyDown += new KeyEventHandler(this.SearchResultForm_KeyDown);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
   }
}
