using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

internal sealed class RecordPickerForm : Form
{
    private IContainer components;
    private ToolStrip toolStrip;
    private ToolStripButton acceptButton;
    private ToolStripButton cancelButton;
    private Panel contentPanel;
    private PictureBox iconPictureBox;
    private Label introLabel;
    private UnderlinedLabel headerLabel;
    private Label descriptionLabel;
    private UnderlinedLabel optionsHeaderLabel;
    private TextInputBox recordInputBox;
    private BackupExporter context;
    private CheckBox exportAllCheckBox;
    private Label recordLabel;
    public RecordPickerForm() : base()
    {
        InitializeComponent();
    }

    public BackupExporter Context
    {
        get
        {
            return context;
        }
        set
        {
            context = value;
        }
    }

    private void AcceptButtonClick(object sender, EventArgs e)
    {
        Accept();
    }

    private void Accept()
    {
        if (!ValidateInput())
        {
            return;
        }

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

    private void FormShown(object sender, EventArgs e)
    {
        Application.DoEvents();
    }

    private void FormLoad(object sender, EventArgs e)
    {
        LoadValues();
    }

    private void LoadValues()
    {
        recordInputBox.SetMaxLength(10);
        recordInputBox.SetText(Context.GetAnnotation());
        exportAllCheckBox.Checked = Context.GetExportAll();
    }

    private bool ValidateInput()
    {
        bool result = false;
        if (string.IsNullOrEmpty(recordInputBox.GetText()))
        {
            Context.GetContext().ShowWarning(StringResources.Get(2062145927));
            return result;
        }

        DataImporter importer = new DataImporter(Context.GetContext(), default(StatusMode));
        importer.LoadRows();
        importer.SetKey(recordInputBox.GetText());
        DataRow row = importer.FindRow();
        if (row == null)
        {
            Context.GetContext().ShowError(string.Format(StringResources.Get(2062145624), importer.GetKey()));
            return result;
        }

        if (string.IsNullOrEmpty(row[StringResources.Get(2062145633)].ToString()))
        {
            Context.GetContext().ShowError(string.Format(StringResources.Get(2062145555), importer.GetKey()));
            return result;
        }

        Context.SetAnnotation(recordInputBox.GetText());
        Context.SetExportAll(exportAllCheckBox.Checked);
        if (!Context.GetDatabase().HasActiveRows(exportAllCheckBox.Checked))
        {
            Context.GetContext().ShowWarning(StringResources.Get(2062146515));
            return result;
        }

        result = true;
        return result;
    }

    private void FormKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyValue == (int)Keys.Enter)
        {
            acceptButton.PerformClick();
        }

        if (e.KeyValue == (int)Keys.Escape)
        {
            cancelButton.PerformClick();
        }
    }

    private void RecordInputButtonClick(object sender, EventArgs e)
    {
        PickRecord();
    }

    private void PickRecord()
    {
        this.Cursor = Cursors.WaitCursor;
        DataImporter importer = new DataImporter(Context.GetContext(), default(StatusMode));
        importer.SetFilter(StringResources.Get(2062146478));
        importer.SetKey(recordInputBox.GetText());
        if (importer.ShowSelectionDialog(this))
        {
            recordInputBox.SetText(importer.GetKey());
        }

        this.Cursor = Cursors.Default;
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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(RecordPickerForm));
        toolStrip = new ToolStrip();
        acceptButton = new ToolStripButton();
        cancelButton = new ToolStripButton();
        contentPanel = new Panel();
        exportAllCheckBox = new CheckBox();
        recordInputBox = new TextInputBox();
        recordLabel = new Label();
        optionsHeaderLabel = new UnderlinedLabel();
        descriptionLabel = new Label();
        headerLabel = new UnderlinedLabel();
        iconPictureBox = new PictureBox();
        introLabel = new Label();
        toolStrip.SuspendLayout();
        contentPanel.SuspendLayout();
        ((ISupportInitialize)iconPictureBox).BeginInit();
        this.SuspendLayout();
        toolStrip.Items.AddRange(new ToolStripItem[] { acceptButton, cancelButton });
        toolStrip.Location = new Point(0, 0);
        toolStrip.Name = StringResources.Get(2062131308);
        toolStrip.Size = new Size(555, 25);
        toolStrip.TabIndex = 0;
        toolStrip.Text = StringResources.Get(2062131297);
        acceptButton.Image = (Image)resources.GetObject(StringResources.Get(2062127717));
        acceptButton.ImageTransparentColor = Color.Magenta;
        acceptButton.Name = StringResources.Get(2062127635);
        acceptButton.Size = new Size(43, 22);
        acceptButton.Text = StringResources.Get(2062143008);
        acceptButton.Click += new EventHandler(AcceptButtonClick);
        cancelButton.Image = (Image)resources.GetObject(StringResources.Get(2062132071));
        cancelButton.ImageTransparentColor = Color.Magenta;
        cancelButton.Name = StringResources.Get(2062131985);
        cancelButton.Size = new Size(62, 22);
        cancelButton.Text = StringResources.Get(2062127658);
        cancelButton.Click += new EventHandler(CancelButtonClick);
        contentPanel.BackColor = SystemColors.Control;
        contentPanel.Controls.Add(exportAllCheckBox);
        contentPanel.Controls.Add(recordInputBox);
        contentPanel.Controls.Add(recordLabel);
        contentPanel.Controls.Add(optionsHeaderLabel);
        contentPanel.Controls.Add(descriptionLabel);
        contentPanel.Controls.Add(headerLabel);
        contentPanel.Controls.Add(iconPictureBox);
        contentPanel.Controls.Add(introLabel);
        contentPanel.Dock = DockStyle.Fill;
        contentPanel.Location = new Point(0, 25);
        contentPanel.Name = StringResources.Get(2062129548);
        contentPanel.Size = new Size(555, 227);
        contentPanel.TabIndex = 1;
        exportAllCheckBox.AutoSize = true;
        exportAllCheckBox.CheckAlign = ContentAlignment.MiddleRight;
        exportAllCheckBox.Location = new Point(329, 189);
        exportAllCheckBox.Name = StringResources.Get(2062144834);
        exportAllCheckBox.Size = new Size(209, 19);
        exportAllCheckBox.TabIndex = 8;
        exportAllCheckBox.Text = StringResources.Get(2062144870);
        exportAllCheckBox.UseVisualStyleBackColor = true;
        recordInputBox.SetText(string.Empty);
        recordInputBox.SetReadOnly(false);
        recordInputBox.Font = new Font(StringResources.Get(2062134618), 9f);
        recordInputBox.Location = new Point(430, 156);
        recordInputBox.MaximumSize = new Size(2333, 23);
        recordInputBox.SetMaxLength(32767);
        recordInputBox.Name = StringResources.Get(2062144991);
        recordInputBox.SetButtonEnabled(true);
        recordInputBox.SetButtonImage((Image)resources.GetObject(StringResources.Get(2062144970)));
        recordInputBox.Size = new Size(111, 23);
        recordInputBox.TabIndex = 7;
        recordInputBox.SetTooltipText(null);
        recordInputBox.AddButtonClick(new EventHandler(RecordInputButtonClick));
        recordLabel.AutoSize = true;
        recordLabel.Location = new Point(217, 159);
        recordLabel.Name = StringResources.Get(2062127764);
        recordLabel.Size = new Size(210, 15);
        recordLabel.TabIndex = 6;
        recordLabel.Text = StringResources.Get(2062144999);
        optionsHeaderLabel.BackColor = Color.Transparent;
        optionsHeaderLabel.SetTextColor(Color.SteelBlue);
        optionsHeaderLabel.ForeColor = Color.SteelBlue;
        optionsHeaderLabel.Location = new Point(14, 134);
        optionsHeaderLabel.Margin = new Padding(3, 0, 3, 0);
        optionsHeaderLabel.Name = StringResources.Get(2062149447);
        optionsHeaderLabel.Size = new Size(527, 18);
        optionsHeaderLabel.TabIndex = 5;
        optionsHeaderLabel.TabStop = false;
        optionsHeaderLabel.Text = StringResources.Get(2062144598);
        optionsHeaderLabel.SetUnderlined(false);
        descriptionLabel.Location = new Point(96, 81);
        descriptionLabel.Name = StringResources.Get(2062148927);
        descriptionLabel.Size = new Size(446, 52);
        descriptionLabel.TabIndex = 4;
        descriptionLabel.Text = StringResources.Get(2062144582);
        headerLabel.BackColor = Color.Transparent;
        headerLabel.SetTextColor(Color.SteelBlue);
        headerLabel.ForeColor = Color.SteelBlue;
        headerLabel.Location = new Point(14, 14);
        headerLabel.Margin = new Padding(3, 0, 3, 0);
        headerLabel.Name = StringResources.Get(2062149511);
        headerLabel.Size = new Size(527, 18);
        headerLabel.TabIndex = 3;
        headerLabel.TabStop = false;
        headerLabel.Text = StringResources.Get(2062145291);
        headerLabel.SetUnderlined(false);
        iconPictureBox.Image = (Image)resources.GetObject(StringResources.Get(2062131107));
        iconPictureBox.Location = new Point(14, 43);
        iconPictureBox.Name = StringResources.Get(2062130766);
        iconPictureBox.Size = new Size(64, 64);
        iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        iconPictureBox.TabIndex = 2;
        iconPictureBox.TabStop = false;
        introLabel.Location = new Point(96, 43);
        introLabel.Name = StringResources.Get(2062132216);
        introLabel.Size = new Size(446, 33);
        introLabel.TabIndex = 0;
        introLabel.Text = StringResources.Get(2062145342);
        this.AutoScaleDimensions = new SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(555, 252);
        this.Controls.Add(contentPanel);
        this.Controls.Add(toolStrip);
        this.Font = new Font(StringResources.Get(2062134618), 9f);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = (Icon)resources.GetObject(StringResources.Get(2062137656));
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringResources.Get(2062145043);
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = StringResources.Get(2062145074);
        this.Load += new EventHandler(FormLoad);
        this.Shown += new EventHandler(FormShown);
        this.KeyDown += new KeyEventHandler(FormKeyDown);
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        contentPanel.ResumeLayout(false);
        contentPanel.PerformLayout();
        ((ISupportInitialize)iconPictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
