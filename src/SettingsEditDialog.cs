/*
 * Modal form that shows a DialogModel's label and description read-only and lets the user edit its
 * amount. The caller sets the model before showing the form. Load fills the fields through
 * LoadFields, and Shown moves focus to the amount box. The Print button, or Enter, writes the
 * amount back through ApplyChanges and closes with OK. The Close button, or Escape, closes with
 * Cancel and leaves the model untouched. Setting DialogResult on a modal form is what closes it.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

internal sealed class SettingsEditDialog : System.Windows.Forms.Form
{
    #region designer
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStrip ToolStripDefinition;
    private System.Windows.Forms.ToolStripButton ToolStripButtonPrint;
    private System.Windows.Forms.ToolStripButton ToolStripButtonClose;
    private System.Windows.Forms.Panel PanelMain;
    private UnderlinedLabel LINEA;
    private System.Windows.Forms.TextBox TextBoxName;
    private System.Windows.Forms.Label LblDescr;
    private UnderlinedLabel LINEA_DETTAGLIO;
    private System.Windows.Forms.TextBox TextBoxDescription;
    private CurrencyTextBox TextBoxAmount;
    private System.Windows.Forms.Label LblNumberOfCopies;
    #endregion
    public SettingsEditDialog()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Must be set through Model(value) before Load fires, or LoadFields throws
    /// NullReferenceException.
    /// </summary>
    private DialogModel _model;
    public DialogModel Model()
    {
        return _model;
    }
    public void Model(DialogModel value)
    {
        this._model = value;
    }

    public void LoadFields()
    {
        TextBoxName.Text = Model().GetLabel();
        TextBoxDescription.Text = Model().GetDescription();
        TextBoxAmount.ApplyValue(Model().GetAmount());
    }

    /// <summary>
    /// Only the amount goes back to the model, because the name and description boxes are
    /// read-only. A false return would keep the dialog open, since the Print handler returns before
    /// setting DialogResult.
    /// </summary>
    public bool ApplyChanges()
    {
        Model().SetAmount(TextBoxAmount.ParseText());
        return true;    // ok
    }

    private void SettingsEditDialog_Load(object sender, System.EventArgs e)
    {
        LoadFields();
    }
    private void OnToolStripButtonPrintClick(object sender, System.EventArgs e)
    {
        ToolStripButtonPrint_Click();
    }
    private void ToolStripButtonPrint_Click()
    {
        // Takes focus off the amount box before its text is parsed.
        ToolStripDefinition.Select();
        if (!ApplyChanges())
            return;
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }
    private void OnToolStripButtonCloseClick(object sender, System.EventArgs e)
    {
        ToolStripButtonClose_Click();
    }
    private void ToolStripButtonClose_Click()
    {
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }
    /// <summary>
    /// KeyPreview is on, so the form sees keys first. PerformClick keeps Enter and Escape on the
    /// same path as the buttons.
    /// </summary>
    private void SettingsEditDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        // The two checks are independent, not an else-if; one key value cannot match both.
        if (e.KeyValue == (int)System.Windows.Forms.Keys.Enter)
        {
            ToolStripButtonPrint.PerformClick();
        }
        if (e.KeyValue == (int)System.Windows.Forms.Keys.Escape)
        {
            ToolStripButtonClose.PerformClick();
        }
    }
    private void SettingsEditDialog_Shown(object sender, System.EventArgs e)
    {
        try
        {
            // Any exception from focusing the amount box is swallowed, so the dialog still
            // appears.
            TextBoxAmount.Select();
        }
        catch
        {
        }
    }
    /// <summary>
    /// Disposes the designer's component container when one exists, then lets the base form release
    /// its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Designer-built layout that also wires the Load, Shown and KeyDown handlers the dialog's flow
    /// depends on. The amount box comes before the description box in tab order, at 6 and 7.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsEditDialog));
        this.ToolStripDefinition = new System.Windows.Forms.ToolStrip();
        this.ToolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
        this.ToolStripButtonClose = new System.Windows.Forms.ToolStripButton();
        this.PanelMain = new System.Windows.Forms.Panel();
        this.TextBoxDescription = new System.Windows.Forms.TextBox();
        this.TextBoxAmount = new CurrencyTextBox();
        this.LblNumberOfCopies = new System.Windows.Forms.Label();
        this.LINEA = new UnderlinedLabel();
        this.TextBoxName = new System.Windows.Forms.TextBox();
        this.LblDescr = new System.Windows.Forms.Label();
        this.LINEA_DETTAGLIO = new UnderlinedLabel();
        this.ToolStripDefinition.SuspendLayout();
        this.PanelMain.SuspendLayout();
        this.SuspendLayout();
        // 
        // ToolStripDefinition
        // 
        this.ToolStripDefinition.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.ToolStripButtonPrint,
                        this.ToolStripButtonClose});
        this.ToolStripDefinition.Location = new System.Drawing.Point(0, 0);
        this.ToolStripDefinition.Name = StringResources.ani(2062131308);
        this.ToolStripDefinition.Size = new System.Drawing.Size(477, 25);
        this.ToolStripDefinition.TabIndex = 1;
        this.ToolStripDefinition.Text = StringResources.ani(2062131297);
        // 
        // ToolStripButtonPrint
        // 
        this.ToolStripButtonPrint.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062127717));
        this.ToolStripButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.ToolStripButtonPrint.Name = StringResources.ani(2062127635);
        this.ToolStripButtonPrint.Size = new System.Drawing.Size(43, 22);
        this.ToolStripButtonPrint.Text = StringResources.ani(2062143008);
        this.ToolStripButtonPrint.Click += new System.EventHandler(this.OnToolStripButtonPrintClick);
        // 
        // ToolStripButtonClose
        // 
        this.ToolStripButtonClose.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062132071));
        this.ToolStripButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.ToolStripButtonClose.Name = StringResources.ani(2062131985);
        this.ToolStripButtonClose.Size = new System.Drawing.Size(62, 22);
        this.ToolStripButtonClose.Text = StringResources.ani(2062127658);
        this.ToolStripButtonClose.Click += new System.EventHandler(this.OnToolStripButtonCloseClick);
        // 
        // PanelMain
        // 
        this.PanelMain.Controls.Add(this.TextBoxDescription);
        this.PanelMain.Controls.Add(this.TextBoxAmount);
        this.PanelMain.Controls.Add(this.LblNumberOfCopies);
        this.PanelMain.Controls.Add(this.LINEA);
        this.PanelMain.Controls.Add(this.TextBoxName);
        this.PanelMain.Controls.Add(this.LblDescr);
        this.PanelMain.Controls.Add(this.LINEA_DETTAGLIO);
        this.PanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PanelMain.Location = new System.Drawing.Point(0, 25);
        this.PanelMain.Name = StringResources.ani(2062129548);
        this.PanelMain.Size = new System.Drawing.Size(477, 171);
        this.PanelMain.TabIndex = 2;
        // 
        // TextBoxAmount
        // 
        this.TextBoxAmount.SetAllowNegative(true);
        this.TextBoxAmount.SetDecimalDigits(4);
        this.TextBoxAmount.SetDecimalSeparator(StringResources.ani(2062134587));
        this.TextBoxAmount.SetGroupSeparator(StringResources.ani(2062134579));
        this.TextBoxAmount.ApplyValue(new decimal(new int[] { 0, 0, 0, 262144 }));
        this.TextBoxAmount.Location = new System.Drawing.Point(22, 127);
        this.TextBoxAmount.SetMaximumText(StringResources.ani(2062101066));
        this.TextBoxAmount.SetMinimumText(StringResources.ani(2062134563));
        this.TextBoxAmount.Name = StringResources.ani(2062101110);
        this.TextBoxAmount.SetValue(new decimal(new int[] { 0, 0, 0, 262144 }));
        this.TextBoxAmount.Size = new System.Drawing.Size(125, 23);
        this.TextBoxAmount.TabIndex = 6;
        this.TextBoxAmount.Text = StringResources.ani(2062101095);
        this.TextBoxAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // LblNumberOfCopies
        // 
        this.LblNumberOfCopies.AutoSize = true;
        this.LblNumberOfCopies.Location = new System.Drawing.Point(19, 108);
        this.LblNumberOfCopies.Name = StringResources.ani(2062148927);
        this.LblNumberOfCopies.Size = new System.Drawing.Size(90, 15);
        this.LblNumberOfCopies.TabIndex = 5;
        this.LblNumberOfCopies.Text = StringResources.ani(2062147902);
        // 
        // TextBoxDescription
        // 
        this.TextBoxDescription.Location = new System.Drawing.Point(155, 127);
        this.TextBoxDescription.Name = StringResources.ani(2062101083);
        this.TextBoxDescription.ReadOnly = true;
        this.TextBoxDescription.Size = new System.Drawing.Size(55, 23);
        this.TextBoxDescription.TabIndex = 7;
        // 
        // TextBoxName
        // 
        this.TextBoxName.Location = new System.Drawing.Point(19, 55);
        this.TextBoxName.Name = StringResources.ani(2062101052);
        this.TextBoxName.ReadOnly = true;
        this.TextBoxName.Size = new System.Drawing.Size(440, 23);
        this.TextBoxName.TabIndex = 3;
        // 
        // LblDescr
        // 
        this.LblDescr.AutoSize = true;
        this.LblDescr.Location = new System.Drawing.Point(19, 37);
        this.LblDescr.Name = StringResources.ani(2062132216);
        this.LblDescr.Size = new System.Drawing.Size(36, 15);
        this.LblDescr.TabIndex = 2;
        this.LblDescr.Text = StringResources.ani(2062127442);
        // 
        // LINEA
        // 
        this.LINEA.BackColor = System.Drawing.Color.Transparent;
        this.LINEA.SetTextColor(System.Drawing.Color.SteelBlue);
        this.LINEA.ForeColor = System.Drawing.Color.SteelBlue;
        this.LINEA.Location = new System.Drawing.Point(15, 88);
        this.LINEA.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
        this.LINEA.Name = StringResources.ani(2062149447);
        this.LINEA.Size = new System.Drawing.Size(446, 18);
        this.LINEA.TabIndex = 4;
        this.LINEA.TabStop = false;
        this.LINEA.Text = StringResources.ani(2062101016);
        this.LINEA.SetUnderlined(false);
        // 
        // LINEA_DETTAGLIO
        // 
        this.LINEA_DETTAGLIO.BackColor = System.Drawing.Color.Transparent;
        this.LINEA_DETTAGLIO.SetTextColor(System.Drawing.Color.SteelBlue);
        this.LINEA_DETTAGLIO.ForeColor = System.Drawing.Color.SteelBlue;
        this.LINEA_DETTAGLIO.Location = new System.Drawing.Point(14, 14);
        this.LINEA_DETTAGLIO.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
        this.LINEA_DETTAGLIO.Name = StringResources.ani(2062149511);
        this.LINEA_DETTAGLIO.Size = new System.Drawing.Size(446, 18);
        this.LINEA_DETTAGLIO.TabIndex = 1;
        this.LINEA_DETTAGLIO.TabStop = false;
        this.LINEA_DETTAGLIO.Text = StringResources.ani(2062101038);
        this.LINEA_DETTAGLIO.SetUnderlined(false);
        // 
        // SettingsEditDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(477, 196);
        this.Controls.Add(this.PanelMain);
        this.Controls.Add(this.ToolStripDefinition);
        this.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9F);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = (System.Drawing.Icon)resources.GetObject(StringResources.ani(2062137656));
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringResources.ani(2062101210);
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = StringResources.ani(2062101195);
        this.Load += new System.EventHandler(this.SettingsEditDialog_Load);
        this.Shown += new System.EventHandler(this.SettingsEditDialog_Shown);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SettingsEditDialog_KeyDown);
        this.ToolStripDefinition.ResumeLayout(false);
        this.ToolStripDefinition.PerformLayout();
        this.PanelMain.ResumeLayout(false);
        this.PanelMain.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
