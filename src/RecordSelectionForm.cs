/*
 * Shows a modal grid of records from a presenter, lets the user pick one, and writes the choice
 * back to the presenter. SetPresenter must be called before the form loads, because the Load
 * handler binds the grid to Presenter.GetTable and moves the cursor to the row returned by
 * FindRow. Apply, a double-click on a data row, or the Enter key store the current row and a path
 * built from two of its columns, then close the form with OK. Cancel or Escape close it with
 * Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

internal sealed class RecordSelectionForm : Form
{
  private BindingSource BindingSourceMain;

  private System.ComponentModel.IContainer components;

  private ToolStrip toolStrip;

  private ToolStripButton tsbApply;

  private ToolStripButton tsbCancel;

  private lcdgv.LCGrid grdMain;

  private ItemSelector presenter;

  public RecordSelectionForm()
  {
    InitializeComponent();
  }

  public ItemSelector Presenter
  {
    get { return presenter; }
  }

  public void SetPresenter(ItemSelector presenter)
  {
    this.presenter = presenter;
  }

  /// <summary>
  /// The current row is matched by its Rep_CultureId Guid value; the apply button state is
  /// refreshed after binding, so it starts out correct.
  /// </summary>
  private void RecordSelectionForm_Load(object sender, EventArgs e)
  {
    grdMain.InterlockingSignal = "none\0";
    grdMain.SetGridSimpleColors();
    grdMain.UseSimpleBackColor = true;
    grdMain.AddColumn("Rep_InnerName", "SYS_DA$VARCULTURE", true, 250);
    grdMain.AddColumn("Rep_CultureName", "SYS_DA$VARCULTURENAME", true, 170);
    grdMain.dgwMain.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grd_CellMouseDoubleClick);
    grdMain.ScrollDataChanged += new EventHandler(this.grd_ScrollDataChanged);

    BindingSourceMain = new BindingSource();
    BindingSourceMain.DataSource = Presenter.GetTable();
    grdMain.dgwMain.DataSource = BindingSourceMain;

    System.Data.DataRow current = Presenter.FindRow();
    if (current != null)
    {
      QueryContainer.RecordQueries.MoveToRow(BindingSourceMain, "Rep_CultureId", (Guid)current["Rep_CultureId"]);
    }

    grd_ScrollDataChanged();
  }

  private void grd_ScrollDataChanged(object sender, EventArgs e)
  {
    grd_ScrollDataChanged();
  }

  /// <summary>
  /// Apply is enabled only while the binding source holds at least one row, so
  /// BindingSourceMain.Current has a row to read when apply runs.
  /// </summary>
  private void grd_ScrollDataChanged()
  {
    bool enabled = this.BindingSourceMain.Count > 0;
    this.tsbApply.Enabled = enabled;
  }

  private void grd_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
  {
    // RowIndex is -1 for the header row, so a double-click there does not select anything.
    if (e.RowIndex == -1)
    {
      return;
    }
    tsbApply_Click();
  }

  private void tsbApply_Click(object sender, EventArgs e)
  {
    tsbApply_Click();
  }

  /// <summary>
  /// The path has the form country/name, built from the Cutl_Country and SYS_DA$VARCULTURENAME
  /// columns of the chosen row. Setting DialogResult closes the modal form.
  /// </summary>
  private void tsbApply_Click()
  {
    Presenter.SetSelectedRow(((DataRowView)this.BindingSourceMain.Current).Row);
    Presenter.SetPath(string.Format("{0}/{1}", Presenter.GetSelectedRow()["Cutl_Country"].ToString(), Presenter.GetSelectedRow()["SYS_DA$VARCULTURENAME"].ToString()));
    this.DialogResult = DialogResult.OK;
  }

  private void tsbCancel_Click(object sender, EventArgs e)
  {
    tsbCancel_Click();
  }

  private void tsbCancel_Click()
  {
    this.DialogResult = DialogResult.Cancel;
  }

  /// <summary>
  /// KeyPreview is on, so these keys reach the form before the grid. PerformClick has no effect
  /// while the button is disabled, which keeps Enter from applying when the grid is empty.
  /// </summary>
  private void RecordSelectionForm_KeyDown(object sender, KeyEventArgs e)
  {
    if (e.KeyValue == (int)Keys.Enter)
    {
      this.tsbApply.PerformClick();
    }
    if (e.KeyValue == (int)Keys.Escape)
    {
      this.tsbCancel.PerformClick();
    }
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && (this.components != null))
    {
      this.components.Dispose();
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordSelectionForm));
    toolStrip = new ToolStrip();
    tsbApply = new ToolStripButton();
    tsbCancel = new ToolStripButton();
    grdMain = new lcdgv.LCGrid();

    this.toolStrip.SuspendLayout();
    this.SuspendLayout();

    this.toolStrip.Items.AddRange(new ToolStripItem[]{this.tsbApply, this.tsbCancel});
    this.toolStrip.Location = new Point(0, 0);
    this.toolStrip.Name = "toolStrip";
    this.toolStrip.Size = new Size(528, 25);
    this.toolStrip.TabIndex = 0;
    this.toolStrip.Text = "toolStrip";

    this.tsbApply.Image = ((Image)(resources.GetObject("tsbApply.Image")));
    this.tsbApply.ImageTransparentColor = Color.Magenta;
    this.tsbApply.Name = "tsbApply";
    this.tsbApply.Size = new Size(43, 22);
    this.tsbApply.Text = "     ";
    this.tsbApply.Click += new System.EventHandler(this.tsbApply_Click);

    this.tsbCancel.Image = ((Image)(resources.GetObject("tsbCancel.Image")));
    this.tsbCancel.ImageTransparentColor = Color.Magenta;
    this.tsbCancel.Name = "tsbCancel";
    this.tsbCancel.Size = new Size(51, 22);
    this.tsbCancel.Text = "      ";
    this.tsbCancel.Click += new System.EventHandler(this.tsbCancel_Click);

    this.grdMain.AllowInsertKeyForSelectRows = false;
    this.grdMain.AllowRowHeaderClickForSelectRows = true;
    this.grdMain.AllowSearch = true;
    this.grdMain.AllowSelectColumns = true;
    this.grdMain.AllowSelectRows = false;
    this.grdMain.AllowSortColumns = true;
    this.grdMain.AllowSpaceBarKeyForSelectRows = false;
    this.grdMain.AllowUserEditCells = false;
    this.grdMain.AlwaysVisibleColNames = (List<string>)resources.GetObject("grdMain.AlwaysVisibleColNames");
    this.grdMain.CustomBackColorSelection = SystemColors.AppWorkspace;
    this.grdMain.Dock = DockStyle.Fill;
    this.grdMain.FirstVisibleDisplayIndexForMoveCursor = 0;
    this.grdMain.Font = new Font("Tahoma", 9F);
    this.grdMain.FullRowGridColor = Color.FromArgb(176, 196, 222);
    this.grdMain.FullText = false;
    this.grdMain.InterlockingSignal = null;
    this.grdMain.Location = new Point(0, 25);
    this.grdMain.Name = "grdMain";
    this.grdMain.PrimaryGUIDKeyName = "Rep_CultureId";
    this.grdMain.SelectionGridColor = Color.FromArgb(0, 32, 96);
    this.grdMain.Size = new Size(528, 350);
    this.grdMain.TabIndex = 1;
    this.grdMain.UseClasicDataGridViewMouseWheel = false;
    this.grdMain.UseMoveCursorRightAfterEnterKeyPress = false;
    this.grdMain.UseSimpleBackColor = false;
    this.grdMain.VisibleFullTextButton = true;
    this.grdMain.VisibleSearchColumnCaption = true;
    this.grdMain.ZebraGridColor = Color.WhiteSmoke;

    this.AutoScaleDimensions = new SizeF(7F, 15F);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(528, 375);
    this.Controls.Add(this.grdMain);
    this.Controls.Add(this.toolStrip);
    this.Font = new Font("Tahoma", 9F);
    this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
    this.KeyPreview = true;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "FormCulture";
    this.ShowInTaskbar = false;
    this.StartPosition = FormStartPosition.CenterParent;
    this.Text = "Структура в СУБД";
    this.Load += new System.EventHandler(this.RecordSelectionForm_Load);
    this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecordSelectionForm_KeyDown);

    this.toolStrip.ResumeLayout(false);
    this.toolStrip.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
