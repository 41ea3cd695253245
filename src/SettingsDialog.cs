/// <summary>
/// Modal form that edits a SettingsManager in place. On Load its values are copied into the
/// controls, and OK writes them back, checks the release and version through the settings context,
/// and sets DialogResult only when every check passes. Page and option lists are stored in the
/// settings as separator-joined ID strings: LoadSettings splits them and looks each ID up to build
/// list items, and SaveSettings joins the items back together. SetSettings must be called before
/// the form loads. A two-second timer started on Shown raises the window once, unless a button
/// handler stops it first.
/// </summary>
internal sealed class SettingsDialog : System.Windows.Forms.Form
{
    /// <summary>
    /// Page ID chosen last in AddPage, passed to the picker as its starting selection on the next
    /// add. It is 0 until the first pick and lives only as long as this dialog instance.
    /// </summary>
    private int lastPageId;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Window API imports used only by ActivateWindow to restore and raise the dialog.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
    public static extern bool SystemParametersInfo(uint action, uint param, uint value, uint flags);
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    public static extern bool SetForegroundWindow(global::System.IntPtr handle);
    [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ShowWindowAsync")]
    private static extern bool ShowWindowAsync(global::System.IntPtr handle, int showCommand);
    /// <summary>
    /// Option path chosen last in AddOption, used the same way as lastPageId; it starts empty.
    /// </summary>
    private string lastOptionId = System.String.Empty;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton okButton;
    private System.Windows.Forms.ToolStripButton cancelButton;
    /// <summary>
    /// One-shot activation timer. Shown enables it, and its own tick disables it, as do Cancel,
    /// Accept, Preview and the add and remove actions. So ActivateWindow runs at most once after
    /// the form is shown, and not at all if the user acts first.
    /// </summary>
    private System.Windows.Forms.Timer activateTimer;
    private System.Windows.Forms.Panel contentPanel;
    private System.Windows.Forms.ListBox pageListBox;
    private UnderlinedLabel pageTitleLabel;
    private System.Windows.Forms.CheckBox pageAllCheckBox;
    private System.Windows.Forms.Button removePageButton;
    private System.Windows.Forms.Button addPageButton;
    private System.Windows.Forms.CheckBox optionAllCheckBox;
    private System.Windows.Forms.Button removeOptionButton;
    private System.Windows.Forms.Button addOptionButton;
    private System.Windows.Forms.ListBox optionListBox;
    private System.Windows.Forms.GroupBox modeGroupBox;
    private System.Windows.Forms.RadioButton accountModeRadioButton;
    private System.Windows.Forms.RadioButton fixedModeRadioButton;
    private UnderlinedLabel timingTitleLabel;
    private System.Windows.Forms.GroupBox timingGroupBox;
    private System.Windows.Forms.CheckBox afterCheckBox;
    private System.Windows.Forms.CheckBox beforeCheckBox;
    private System.Windows.Forms.CheckBox useOptionsCheckBox;
    private System.Windows.Forms.CheckBox usePagesCheckBox;
    private UnderlinedLabel filterTitleLabel;
    private System.Windows.Forms.GroupBox orderGroupBox;
    private UnderlinedLabel orderTitleLabel;
    private System.Windows.Forms.RadioButton codeOnlyRadioButton;
    private System.Windows.Forms.ComboBox dateFieldComboBox;
    private System.Windows.Forms.RadioButton dateOrderRadioButton;
    private System.Windows.Forms.RadioButton alphaOrderRadioButton;
    private System.Windows.Forms.Panel headerPanel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.PictureBox titlePictureBox;
    private System.Windows.Forms.Label filterInfoLabel;
    private System.Windows.Forms.Label alertLabel;
    private System.Windows.Forms.GroupBox dataIndexGroupBox;
    private System.Windows.Forms.Label dataIndexInfoLabel;
    private System.Windows.Forms.CheckBox dataIndexCheckBox;
    private UnderlinedLabel dataIndexTitleLabel;
    private System.Windows.Forms.ToolStripButton helpButton;
    private System.Windows.Forms.ToolStripButton previewButton;
    private System.Windows.Forms.Label reportAlertLabel;
    /// <summary>
    /// Settings object the dialog reads and writes directly. GetSettings has no null check, so it
    /// must be assigned through SetSettings before Load fires, or LoadSettings throws
    /// NullReferenceException.
    /// </summary>
    private SettingsManager settings;
    public SettingsDialog()
    {
        this.InitializeComponent();
    }
    public SettingsManager GetSettings()
    {
        return this.settings;
    }
    public void SetSettings(SettingsManager value)
    {
        this.settings = value;
    }
    private void SettingsDialog_Load(object sender, System.EventArgs e)
    {
        this.LoadSettings();
    }
    /// <summary>
    /// Copies every setting into its control. Page IDs are split on the separator, converted to int
    /// and located in the ImportTask table through a BindingSource. IDs with no matching row are
    /// dropped without notice, so a later save removes them from the settings. Options follow the
    /// same pattern with ItemSelector paths. Each list then selects its first item if it has any.
    /// </summary>
    private void LoadSettings()
    {
        this.usePagesCheckBox.Checked = this.GetSettings().UsePages();
        this.pageAllCheckBox.Checked = this.GetSettings().ExcludePages();
        this.pageListBox.DisplayMember = StringResources.ani(2062135257);
        if (!System.String.IsNullOrEmpty(this.GetSettings().PageIds()))
        {
            ImportTask task = new ImportTask(this.GetSettings().Context(), false);
            task.LoadRows();
            // StringSplitOptions.None keeps empty entries. SaveSettings writes none, but an empty
            // or non-numeric entry here would make Convert.ToInt32 below throw FormatException.
            string[] pageIds = this.GetSettings().PageIds().Split(new string[] { StringResources.ani(2062127706) }, System.StringSplitOptions.None);
            System.Windows.Forms.BindingSource source = new System.Windows.Forms.BindingSource();
            source.DataSource = task.GetTable();
            foreach (string pageId in pageIds)
            {
                // MoveToRow moves source.Current to the matching row only when it returns true, so
                // Current is read only inside this branch.
                if (QueryContainer.RecordQueries.MoveToRow(source, StringResources.ani(2062128675), System.Convert.ToInt32(pageId)))
                {
                    System.Data.DataRow row = ((System.Data.DataRowView)source.Current).Row;
                    PageItem item = new PageItem();
                    item.ID = (int)row[StringResources.ani(2062128675)];
                    item.Name = System.String.Format(StringResources.ani(2062128060), row[StringResources.ani(2062127114)].ToString(), item.ID.ToString());
                    this.pageListBox.Items.Add(item);
                }
            }
        }
        if (this.pageListBox.SelectedIndex < 0 && this.pageListBox.Items.Count > 0)
        {
            this.pageListBox.SelectedIndex = 0;
        }
        this.useOptionsCheckBox.Checked = this.GetSettings().UseOptions();
        this.optionAllCheckBox.Checked = this.GetSettings().ExcludeOptions();
        this.optionListBox.DisplayMember = StringResources.ani(2062135257);
        if (!System.String.IsNullOrEmpty(this.GetSettings().OptionIds()))
        {
            // The selector loads its data once, then SetPath and FindRow run for each stored path.
            // A null row means the path no longer resolves, and that option is left out of the
            // list.
            ItemSelector selector = new ItemSelector(this.GetSettings().Context(), 0, false);
            selector.LoadData();
            string[] optionIds = this.GetSettings().OptionIds().Split(new string[] { StringResources.ani(2062127706) }, System.StringSplitOptions.None);
            foreach (string optionId in optionIds)
            {
                selector.SetPath(optionId);
                System.Data.DataRow row = selector.FindRow();
                if (row != null)
                {
                    OptionItem item = new OptionItem();
                    item.ID = optionId;
                    item.Name = System.String.Format(StringResources.ani(2062128060), row[StringResources.ani(2062127114)].ToString(), row[StringResources.ani(2062128044)].ToString());
                    this.optionListBox.Items.Add(item);
                }
            }
        }
        if (this.optionListBox.SelectedIndex < 0 && this.optionListBox.Items.Count > 0)
        {
            this.optionListBox.SelectedIndex = 0;
        }
        this.beforeCheckBox.Checked = this.GetSettings().SubtractGuardaGratis();
        this.afterCheckBox.Checked = this.GetSettings().AddBonusPrevisao();
        // Combined has no radio button, so it is rewritten to Account in the settings object
        // itself before the buttons are set. This change stays in the settings even if the dialog
        // is then cancelled.
        if (this.GetSettings().CalculationMode() == CalcMode.Combined)
        {
            this.GetSettings().CalculationMode(CalcMode.Account);
        }
        this.fixedModeRadioButton.Checked = this.GetSettings().CalculationMode() == CalcMode.Fixed;
        this.accountModeRadioButton.Checked = this.GetSettings().CalculationMode() == CalcMode.Account;
        this.alphaOrderRadioButton.Checked = this.GetSettings().DrawLookup() == LookupMode.Alphabetical;
        this.dateOrderRadioButton.Checked = this.GetSettings().DrawLookup() == LookupMode.ByDate;
        this.codeOnlyRadioButton.Checked = this.GetSettings().DrawLookup() == LookupMode.CodeOnly;
        // The enum value is used directly as the combo box index, so the seven items added in
        // InitializeComponent must stay in enum order. A value outside -1 to 6 makes SelectedIndex
        // throw ArgumentOutOfRangeException.
        this.dateFieldComboBox.SelectedIndex = (int)this.GetSettings().DateField();
        this.dataIndexCheckBox.Checked = this.GetSettings().UseReducaoGravarMinimo();
    }
    /// <summary>
    /// Writes every control back into the settings object, reversing LoadSettings. Each radio group
    /// falls through to its last value when no earlier button is checked. With neither fixed nor
    /// account checked, the mode becomes Combined, and with neither alphabetical nor date checked,
    /// the lookup becomes CodeOnly. Returns true on every path.
    /// </summary>
    private bool SaveSettings()
    {
        this.GetSettings().UsePages(this.usePagesCheckBox.Checked);
        this.GetSettings().ExcludePages(this.pageAllCheckBox.Checked);
        // Page IDs are rebuilt from scratch with a separator only between entries, never leading
        // or trailing. For example, items 3 and 7 give "3", the separator, then "7". LoadSettings
        // reads this back by splitting on the same separator.
        this.GetSettings().PageIds(System.String.Empty);
        foreach (PageItem item in this.pageListBox.Items)
        {
            if (!System.String.IsNullOrEmpty(this.GetSettings().PageIds()))
            {
                this.GetSettings().PageIds(this.GetSettings().PageIds() + StringResources.ani(2062127706));
            }
            this.GetSettings().PageIds(this.GetSettings().PageIds() + item.ID.ToString());
        }
        this.GetSettings().UseOptions(this.useOptionsCheckBox.Checked);
        this.GetSettings().ExcludeOptions(this.optionAllCheckBox.Checked);
        this.GetSettings().OptionIds(System.String.Empty);
        foreach (OptionItem item in this.optionListBox.Items)
        {
            if (!System.String.IsNullOrEmpty(this.GetSettings().OptionIds()))
            {
                this.GetSettings().OptionIds(this.GetSettings().OptionIds() + StringResources.ani(2062127706));
            }
            this.GetSettings().OptionIds(this.GetSettings().OptionIds() + item.ID.ToString());
        }
        this.GetSettings().SubtractGuardaGratis(this.beforeCheckBox.Checked);
        this.GetSettings().AddBonusPrevisao(this.afterCheckBox.Checked);
        if (this.fixedModeRadioButton.Checked)
        {
            this.GetSettings().CalculationMode(CalcMode.Fixed);
        }
        else if (this.accountModeRadioButton.Checked)
        {
            this.GetSettings().CalculationMode(CalcMode.Account);
        }
        else
        {
            this.GetSettings().CalculationMode(CalcMode.Combined);
        }
        if (this.alphaOrderRadioButton.Checked)
        {
            this.GetSettings().DrawLookup(LookupMode.Alphabetical);
        }
        else if (this.dateOrderRadioButton.Checked)
        {
            this.GetSettings().DrawLookup(LookupMode.ByDate);
        }
        else
        {
            this.GetSettings().DrawLookup(LookupMode.CodeOnly);
        }
        // SelectedIndex is cast straight to the enum, mirroring the index assignment in
        // LoadSettings.
        this.GetSettings().DateField((ExportFormat)this.dateFieldComboBox.SelectedIndex);
        this.GetSettings().UseReducaoGravarMinimo(this.dataIndexCheckBox.Checked);
        return true;
    }
    private void cancelButton_Click(object sender, System.EventArgs e)
    {
        this.Cancel();
    }
    /// <summary>
    /// Setting DialogResult closes the modal form. The timer is stopped first so no activation tick
    /// is left pending.
    /// </summary>
    private void Cancel()
    {
        this.StopActivateTimer();
        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }
    private void okButton_Click(object sender, System.EventArgs e)
    {
        this.Accept();
    }
    /// <summary>
    /// Saves first, then validates. The settings object is changed before the checks run, so a
    /// failed check leaves it changed while the dialog stays open. DialogResult becomes OK only
    /// after TryLoadRelease succeeds and both version checks pass. A TryLoadRelease failure returns
    /// without showing any message from this method.
    /// </summary>
    private void Accept()
    {
        this.StopActivateTimer();
        // Moving focus to the tool strip makes the control being edited lose focus before
        // SaveSettings reads the values.
        this.toolStrip.Select();
        if (this.SaveSettings())
        {
            string error = System.String.Empty;
            if (!this.GetSettings().Context().TryLoadRelease(false, true))
            {
                return;
            }
            // Both version checks run only when GetProgressValue() returns 2. The second is also
            // skipped when IsCancelled() is true. Each failure shows its own message and keeps the
            // dialog open.
            if (this.GetSettings().Context().GetProgressValue() == 2 && !Validation.ValidateFileVersion(this.GetSettings().Context().GetStatusText(), this.GetSettings().Context().GetVersionShort(), out error))
            {
                System.Windows.Forms.MessageBox.Show(error, StringResources.ani(2062134704), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            if (this.GetSettings().Context().GetProgressValue() == 2 && !this.GetSettings().Context().IsCancelled() && !Validation.ValidateFileVersion(StringResources.ani(2062127698) + this.GetSettings().Context().GetProductVersion(), this.GetSettings().Context().GetSettings().GetQueryParm(), out error))
            {
                System.Windows.Forms.MessageBox.Show(error, StringResources.ani(2062134704), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
    /// <summary>
    /// Restores and raises the dialog. When it is minimized, SystemParametersInfo is called with
    /// one set of values before ShowWindowAsync and SetForegroundWindow, and with another set after
    /// them. Turning TopMost on and then off lifts the form above other windows without leaving it
    /// topmost. Any exception from these calls is caught and ignored.
    /// </summary>
    private void ActivateWindow()
    {
        try
        {
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                SettingsDialog.SystemParametersInfo(8193u, 0u, 0u, 3u);
                SettingsDialog.ShowWindowAsync(this.Handle, 1);
                SettingsDialog.SetForegroundWindow(this.Handle);
                SettingsDialog.SystemParametersInfo(8193u, 200000u, 200000u, 3u);
            }
            this.TopMost = true;
            this.TopMost = false;
        }
        catch
        {
        }
    }
    private void StartActivateTimer()
    {
        this.activateTimer.Enabled = true;
    }
    private void StopActivateTimer()
    {
        this.activateTimer.Enabled = false;
    }
    /// <summary>
    /// Starts the activation countdown and sets enabled states for the loaded values. DoEvents then
    /// processes pending messages so the form paints before this handler returns.
    /// </summary>
    private void SettingsDialog_Shown(object sender, System.EventArgs e)
    {
        this.StartActivateTimer();
        this.UpdateControls();
        System.Windows.Forms.Application.DoEvents();
    }
    private void activateTimer_Tick(object sender, System.EventArgs e)
    {
        this.StopActivateTimer();
        this.ActivateWindow();
    }
    /// <summary>
    /// Enabled states depend only on check states and never on list contents, so this must rerun
    /// whenever one of those controls changes; the CheckedChanged handlers below do that. The date
    /// combo box is usable only while date ordering is selected.
    /// </summary>
    private void UpdateControls()
    {
        this.pageListBox.Enabled = this.usePagesCheckBox.Checked;
        this.addPageButton.Enabled = this.usePagesCheckBox.Checked;
        this.removePageButton.Enabled = this.usePagesCheckBox.Checked;
        this.pageAllCheckBox.Enabled = this.usePagesCheckBox.Checked;
        this.optionListBox.Enabled = this.useOptionsCheckBox.Checked;
        this.addOptionButton.Enabled = this.useOptionsCheckBox.Checked;
        this.removeOptionButton.Enabled = this.useOptionsCheckBox.Checked;
        this.optionAllCheckBox.Enabled = this.useOptionsCheckBox.Checked;
        this.dateFieldComboBox.Enabled = this.dateOrderRadioButton.Checked;
    }
    private void addPageButton_Click(object sender, System.EventArgs e)
    {
        this.AddPage();
    }
    /// <summary>
    /// Opens the page picker at the last chosen ID. On confirm, the row's key and name column build
    /// a PageItem. lastPageId is updated even when the page is already listed, but a duplicate ID
    /// is not added again: picking ID 7 twice leaves one entry for 7. The wait cursor is reset
    /// whether the picker was confirmed or cancelled.
    /// </summary>
    private void AddPage()
    {
        this.StopActivateTimer();
        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        ImportTask task = new ImportTask(this.GetSettings().Context(), false);
        task.SetSelectedId(this.lastPageId);
        if (task.ShowSelectionDialog(this))
        {
            PageItem item = new PageItem();
            item.ID = (int)task.GetCurrentRow()[StringResources.ani(2062128675)];
            item.Name = System.String.Format(StringResources.ani(2062128060), task.GetCurrentRow()[StringResources.ani(2062127114)].ToString(), item.ID.ToString());
            this.lastPageId = item.ID;
            bool exists = false;
            foreach (PageItem existing in this.pageListBox.Items)
            {
                if (existing.ID == item.ID)
                {
                    exists = true;
                }
            }
            if (!exists)
            {
                this.pageListBox.Items.Add(item);
            }
            if (this.pageListBox.SelectedIndex < 0 && this.pageListBox.Items.Count > 0)
            {
                this.pageListBox.SelectedIndex = 0;
            }
        }
        this.Cursor = System.Windows.Forms.Cursors.Default;
    }
    private void removePageButton_Click(object sender, System.EventArgs e)
    {
        this.RemovePage();
    }
    /// <summary>
    /// Removes the selected item. When that leaves no selection and items remain, the first item is
    /// selected, so Remove can be pressed again without clicking the list.
    /// </summary>
    private void RemovePage()
    {
        this.StopActivateTimer();
        this.pageListBox.Items.Remove(this.pageListBox.SelectedItem);
        if (this.pageListBox.SelectedIndex < 0)
        {
            if (this.pageListBox.Items.Count > 0)
            {
                this.pageListBox.SelectedIndex = 0;
            }
        }
    }
    private void addOptionButton_Click(object sender, System.EventArgs e)
    {
        this.AddOption();
    }
    /// <summary>
    /// Same flow as AddPage, but keyed by the selector's path string; the picker opens at
    /// lastOptionId, and duplicates are found by comparing path strings.
    /// </summary>
    private void AddOption()
    {
        this.StopActivateTimer();
        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        ItemSelector selector = new ItemSelector(this.GetSettings().Context(), 0, false);
        selector.SetPath(this.lastOptionId);
        if (selector.ShowSelectionDialog(this))
        {
            OptionItem item = new OptionItem();
            item.ID = selector.GetPath();
            item.Name = System.String.Format(StringResources.ani(2062128060), selector.GetSelectedRow()[StringResources.ani(2062127114)].ToString(), selector.GetSelectedRow()[StringResources.ani(2062128044)].ToString());
            this.lastOptionId = item.ID;
            bool exists = false;
            foreach (OptionItem existing in this.optionListBox.Items)
            {
                if (existing.ID == item.ID)
                {
                    exists = true;
                }
            }
            if (!exists)
            {
                this.optionListBox.Items.Add(item);
            }
            if (this.optionListBox.SelectedIndex < 0 && this.optionListBox.Items.Count > 0)
            {
                this.optionListBox.SelectedIndex = 0;
            }
        }
        this.Cursor = System.Windows.Forms.Cursors.Default;
    }
    private void removeOptionButton_Click(object sender, System.EventArgs e)
    {
        this.RemoveOption();
    }
    private void RemoveOption()
    {
        this.StopActivateTimer();
        this.optionListBox.Items.Remove(this.optionListBox.SelectedItem);
        if (this.optionListBox.SelectedIndex < 0)
        {
            if (this.optionListBox.Items.Count > 0)
            {
                this.optionListBox.SelectedIndex = 0;
            }
        }
    }
    private void usePagesCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
        this.UpdateControls();
    }
    private void useOptionsCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
        this.UpdateControls();
    }
    private void alphaOrderRadioButton_CheckedChanged(object sender, System.EventArgs e)
    {
        this.UpdateControls();
    }
    private void dateOrderRadioButton_CheckedChanged(object sender, System.EventArgs e)
    {
        this.UpdateControls();
    }
    private void codeOnlyRadioButton_CheckedChanged(object sender, System.EventArgs e)
    {
        this.UpdateControls();
    }
    private void helpButton_Click(object sender, System.EventArgs e)
    {
        this.ShowHelpTopic();
    }
    private void ShowHelpTopic()
    {
        // Opens the help file named by the context, at a topic taken from a resource string.
        System.Windows.Forms.Help.ShowHelp(this, this.GetSettings().Context().GetHelpFilePath(), StringResources.ani(2062127689));
    }
    private void previewButton_Click(object sender, System.EventArgs e)
    {
        this.Preview();
    }
    /// <summary>
    /// Calls TryLoadRelease with true as its first argument, unlike Accept, and ignores its result.
    /// Control values are not saved into the settings before this call.
    /// </summary>
    private void Preview()
    {
        this.StopActivateTimer();
        this.GetSettings().Context().TryLoadRelease(true, true);
    }
    /// <summary>
    /// The timer was created inside components, so disposing components also stops and releases it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Builds and lays out every control, hooks the event handlers and creates the timer inside
    /// components so Dispose releases it. The form adds contentPanel, headerPanel and toolStrip in
    /// that order. WinForms docks the last-added control first, so the tool strip sits at the top,
    /// the header below it, and the content fills the rest. Only the three ordering radio buttons
    /// and the two use check boxes have CheckedChanged handlers.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
        this.toolStrip = new System.Windows.Forms.ToolStrip();
        this.okButton = new System.Windows.Forms.ToolStripButton();
        this.cancelButton = new System.Windows.Forms.ToolStripButton();
        this.helpButton = new System.Windows.Forms.ToolStripButton();
        this.previewButton = new System.Windows.Forms.ToolStripButton();
        this.activateTimer = new System.Windows.Forms.Timer(this.components);
        this.contentPanel = new System.Windows.Forms.Panel();
        this.dataIndexGroupBox = new System.Windows.Forms.GroupBox();
        this.dataIndexInfoLabel = new System.Windows.Forms.Label();
        this.dataIndexCheckBox = new System.Windows.Forms.CheckBox();
        this.orderGroupBox = new System.Windows.Forms.GroupBox();
        this.codeOnlyRadioButton = new System.Windows.Forms.RadioButton();
        this.dateFieldComboBox = new System.Windows.Forms.ComboBox();
        this.dateOrderRadioButton = new System.Windows.Forms.RadioButton();
        this.alphaOrderRadioButton = new System.Windows.Forms.RadioButton();
        this.useOptionsCheckBox = new System.Windows.Forms.CheckBox();
        this.usePagesCheckBox = new System.Windows.Forms.CheckBox();
        this.timingGroupBox = new System.Windows.Forms.GroupBox();
        this.afterCheckBox = new System.Windows.Forms.CheckBox();
        this.beforeCheckBox = new System.Windows.Forms.CheckBox();
        this.modeGroupBox = new System.Windows.Forms.GroupBox();
        this.filterInfoLabel = new System.Windows.Forms.Label();
        this.accountModeRadioButton = new System.Windows.Forms.RadioButton();
        this.fixedModeRadioButton = new System.Windows.Forms.RadioButton();
        this.optionAllCheckBox = new System.Windows.Forms.CheckBox();
        this.removeOptionButton = new System.Windows.Forms.Button();
        this.addOptionButton = new System.Windows.Forms.Button();
        this.optionListBox = new System.Windows.Forms.ListBox();
        this.pageAllCheckBox = new System.Windows.Forms.CheckBox();
        this.removePageButton = new System.Windows.Forms.Button();
        this.addPageButton = new System.Windows.Forms.Button();
        this.pageListBox = new System.Windows.Forms.ListBox();
        this.headerPanel = new System.Windows.Forms.Panel();
        this.alertLabel = new System.Windows.Forms.Label();
        this.titleLabel = new System.Windows.Forms.Label();
        this.titlePictureBox = new System.Windows.Forms.PictureBox();
        this.reportAlertLabel = new System.Windows.Forms.Label();
        this.dataIndexTitleLabel = new UnderlinedLabel();
        this.orderTitleLabel = new UnderlinedLabel();
        this.filterTitleLabel = new UnderlinedLabel();
        this.timingTitleLabel = new UnderlinedLabel();
        this.pageTitleLabel = new UnderlinedLabel();
        this.toolStrip.SuspendLayout();
        this.contentPanel.SuspendLayout();
        this.dataIndexGroupBox.SuspendLayout();
        this.orderGroupBox.SuspendLayout();
        this.timingGroupBox.SuspendLayout();
        this.modeGroupBox.SuspendLayout();
        this.headerPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.titlePictureBox).BeginInit();
        this.SuspendLayout();
        this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.okButton, this.cancelButton, this.helpButton, this.previewButton });
        this.toolStrip.Location = new System.Drawing.Point(0, 0);
        this.toolStrip.Name = StringResources.ani(2062131308);
        this.toolStrip.Size = new System.Drawing.Size(948, 25);
        this.toolStrip.TabIndex = 0;
        this.toolStrip.Text = StringResources.ani(2062127732);
        this.okButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062127717));
        this.okButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.okButton.Name = StringResources.ani(2062127635);
        this.okButton.Size = new System.Drawing.Size(86, 22);
        this.okButton.Text = StringResources.ani(2062127623);
        this.okButton.Click += new System.EventHandler(this.okButton_Click);
        this.cancelButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062132071));
        this.cancelButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.cancelButton.Name = StringResources.ani(2062131985);
        this.cancelButton.Size = new System.Drawing.Size(62, 22);
        this.cancelButton.Text = StringResources.ani(2062127658);
        this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
        this.helpButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062127839));
        this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.helpButton.Name = StringResources.ani(2062127819);
        this.helpButton.Size = new System.Drawing.Size(81, 22);
        this.helpButton.Text = StringResources.ani(2062127869);
        this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
        this.previewButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.previewButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062131192));
        this.previewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.previewButton.Name = StringResources.ani(2062131101);
        this.previewButton.Size = new System.Drawing.Size(102, 22);
        this.previewButton.Text = StringResources.ani(2062131076);
        this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
        this.activateTimer.Interval = 2000;
        this.activateTimer.Tick += new System.EventHandler(this.activateTimer_Tick);
        this.contentPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.dataIndexGroupBox, this.dataIndexTitleLabel, this.orderGroupBox, this.orderTitleLabel, this.filterTitleLabel, this.useOptionsCheckBox, this.usePagesCheckBox, this.timingGroupBox, this.modeGroupBox, this.timingTitleLabel, this.optionAllCheckBox, this.removeOptionButton, this.addOptionButton, this.optionListBox, this.pageAllCheckBox, this.removePageButton, this.addPageButton, this.pageListBox, this.pageTitleLabel });
        this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.contentPanel.Location = new System.Drawing.Point(0, 157);
        this.contentPanel.Name = StringResources.ani(2062129548);
        this.contentPanel.Size = new System.Drawing.Size(948, 394);
        this.contentPanel.TabIndex = 1;
        this.dataIndexGroupBox.Controls.Add(this.dataIndexInfoLabel);
        this.dataIndexGroupBox.Controls.Add(this.dataIndexCheckBox);
        this.dataIndexGroupBox.Location = new System.Drawing.Point(406, 322);
        this.dataIndexGroupBox.Name = StringResources.ani(2062127844);
        this.dataIndexGroupBox.Size = new System.Drawing.Size(528, 57);
        this.dataIndexGroupBox.TabIndex = 20;
        this.dataIndexGroupBox.TabStop = false;
        this.dataIndexInfoLabel.AutoSize = true;
        this.dataIndexInfoLabel.Location = new System.Drawing.Point(23, 35);
        this.dataIndexInfoLabel.Name = StringResources.ani(2062127764);
        this.dataIndexInfoLabel.Size = new System.Drawing.Size(459, 15);
        this.dataIndexInfoLabel.TabIndex = 3;
        this.dataIndexInfoLabel.Text = StringResources.ani(2062127753);
        this.dataIndexCheckBox.AutoSize = true;
        this.dataIndexCheckBox.Location = new System.Drawing.Point(8, 15);
        this.dataIndexCheckBox.Name = StringResources.ani(2062151128);
        this.dataIndexCheckBox.Size = new System.Drawing.Size(299, 19);
        this.dataIndexCheckBox.TabIndex = 0;
        this.dataIndexCheckBox.Text = StringResources.ani(2062151163);
        this.dataIndexCheckBox.UseVisualStyleBackColor = true;
        this.orderGroupBox.Controls.Add(this.dateFieldComboBox);
        this.orderGroupBox.Controls.Add(this.codeOnlyRadioButton);
        this.orderGroupBox.Controls.Add(this.dateOrderRadioButton);
        this.orderGroupBox.Controls.Add(this.alphaOrderRadioButton);
        this.orderGroupBox.Location = new System.Drawing.Point(406, 217);
        this.orderGroupBox.Name = StringResources.ani(2062150734);
        this.orderGroupBox.Size = new System.Drawing.Size(528, 81);
        this.orderGroupBox.TabIndex = 18;
        this.orderGroupBox.TabStop = false;
        this.codeOnlyRadioButton.AutoSize = true;
        this.codeOnlyRadioButton.Location = new System.Drawing.Point(8, 58);
        this.codeOnlyRadioButton.Name = StringResources.ani(2062150782);
        this.codeOnlyRadioButton.Size = new System.Drawing.Size(182, 19);
        this.codeOnlyRadioButton.TabIndex = 3;
        this.codeOnlyRadioButton.TabStop = true;
        this.codeOnlyRadioButton.Text = StringResources.ani(2062150761);
        this.codeOnlyRadioButton.UseVisualStyleBackColor = true;
        this.codeOnlyRadioButton.CheckedChanged += new System.EventHandler(this.codeOnlyRadioButton_CheckedChanged);
        this.dateFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.dateFieldComboBox.FormattingEnabled = true;
        this.dateFieldComboBox.Items.AddRange(new object[] { StringResources.ani(2062150694), StringResources.ani(2062150867), StringResources.ani(2062150908), StringResources.ani(2062150805), StringResources.ani(2062150832), StringResources.ani(2062151508), StringResources.ani(2062151547) });
        this.dateFieldComboBox.Location = new System.Drawing.Point(73, 37);
        this.dateFieldComboBox.Name = StringResources.ani(2062151452);
        this.dateFieldComboBox.Size = new System.Drawing.Size(147, 23);
        this.dateFieldComboBox.TabIndex = 2;
        this.dateOrderRadioButton.AutoSize = true;
        this.dateOrderRadioButton.Location = new System.Drawing.Point(8, 38);
        this.dateOrderRadioButton.Name = StringResources.ani(2062151482);
        this.dateOrderRadioButton.Size = new System.Drawing.Size(507, 19);
        this.dateOrderRadioButton.TabIndex = 1;
        this.dateOrderRadioButton.TabStop = true;
        this.dateOrderRadioButton.Text = StringResources.ani(2062151647);
        this.dateOrderRadioButton.UseVisualStyleBackColor = true;
        this.dateOrderRadioButton.CheckedChanged += new System.EventHandler(this.dateOrderRadioButton_CheckedChanged);
        this.alphaOrderRadioButton.AutoSize = true;
        this.alphaOrderRadioButton.Location = new System.Drawing.Point(8, 18);
        this.alphaOrderRadioButton.Name = StringResources.ani(2062151247);
        this.alphaOrderRadioButton.Size = new System.Drawing.Size(518, 19);
        this.alphaOrderRadioButton.TabIndex = 0;
        this.alphaOrderRadioButton.TabStop = true;
        this.alphaOrderRadioButton.Text = StringResources.ani(2062151285);
        this.alphaOrderRadioButton.UseVisualStyleBackColor = true;
        this.alphaOrderRadioButton.CheckedChanged += new System.EventHandler(this.alphaOrderRadioButton_CheckedChanged);
        this.useOptionsCheckBox.AutoSize = true;
        this.useOptionsCheckBox.Location = new System.Drawing.Point(16, 209);
        this.useOptionsCheckBox.Name = StringResources.ani(2062151348);
        this.useOptionsCheckBox.Size = new System.Drawing.Size(243, 19);
        this.useOptionsCheckBox.TabIndex = 15;
        this.useOptionsCheckBox.Text = StringResources.ani(2062151329);
        this.useOptionsCheckBox.UseVisualStyleBackColor = true;
        this.useOptionsCheckBox.CheckedChanged += new System.EventHandler(this.useOptionsCheckBox_CheckedChanged);
        this.usePagesCheckBox.AutoSize = true;
        this.usePagesCheckBox.Location = new System.Drawing.Point(16, 32);
        this.usePagesCheckBox.Name = StringResources.ani(2062150003);
        this.usePagesCheckBox.Size = new System.Drawing.Size(186, 19);
        this.usePagesCheckBox.TabIndex = 14;
        this.usePagesCheckBox.Text = StringResources.ani(2062149919);
        this.usePagesCheckBox.UseVisualStyleBackColor = true;
        this.usePagesCheckBox.CheckedChanged += new System.EventHandler(this.usePagesCheckBox_CheckedChanged);
        this.timingGroupBox.Controls.Add(this.afterCheckBox);
        this.timingGroupBox.Controls.Add(this.beforeCheckBox);
        this.timingGroupBox.Location = new System.Drawing.Point(406, 29);
        this.timingGroupBox.Name = StringResources.ani(2062149947);
        this.timingGroupBox.Size = new System.Drawing.Size(528, 57);
        this.timingGroupBox.TabIndex = 12;
        this.timingGroupBox.TabStop = false;
        this.afterCheckBox.AutoSize = true;
        this.afterCheckBox.Location = new System.Drawing.Point(8, 35);
        this.afterCheckBox.Name = StringResources.ani(2062149931);
        this.afterCheckBox.Size = new System.Drawing.Size(404, 19);
        this.afterCheckBox.TabIndex = 1;
        this.afterCheckBox.Text = StringResources.ani(2062150098);
        this.afterCheckBox.UseVisualStyleBackColor = true;
        this.beforeCheckBox.AutoSize = true;
        this.beforeCheckBox.Location = new System.Drawing.Point(8, 15);
        this.beforeCheckBox.Name = StringResources.ani(2062149701);
        this.beforeCheckBox.Size = new System.Drawing.Size(392, 19);
        this.beforeCheckBox.TabIndex = 0;
        this.beforeCheckBox.Text = StringResources.ani(2062149738);
        this.beforeCheckBox.UseVisualStyleBackColor = true;
        this.modeGroupBox.Controls.Add(this.filterInfoLabel);
        this.modeGroupBox.Controls.Add(this.accountModeRadioButton);
        this.modeGroupBox.Controls.Add(this.fixedModeRadioButton);
        this.modeGroupBox.Location = new System.Drawing.Point(406, 111);
        this.modeGroupBox.Name = StringResources.ani(2062149789);
        this.modeGroupBox.Size = new System.Drawing.Size(528, 80);
        this.modeGroupBox.TabIndex = 11;
        this.modeGroupBox.TabStop = false;
        this.filterInfoLabel.AutoSize = true;
        this.filterInfoLabel.Location = new System.Drawing.Point(23, 58);
        this.filterInfoLabel.Name = StringResources.ani(2062132216);
        this.filterInfoLabel.Size = new System.Drawing.Size(457, 15);
        this.filterInfoLabel.TabIndex = 2;
        this.filterInfoLabel.Text = StringResources.ani(2062149773);
        this.accountModeRadioButton.AutoSize = true;
        this.accountModeRadioButton.Location = new System.Drawing.Point(8, 38);
        this.accountModeRadioButton.Name = StringResources.ani(2062150620);
        this.accountModeRadioButton.Size = new System.Drawing.Size(412, 19);
        this.accountModeRadioButton.TabIndex = 1;
        this.accountModeRadioButton.TabStop = true;
        this.accountModeRadioButton.Text = StringResources.ani(2062150598);
        this.accountModeRadioButton.UseVisualStyleBackColor = true;
        this.fixedModeRadioButton.AutoSize = true;
        this.fixedModeRadioButton.Location = new System.Drawing.Point(8, 18);
        this.fixedModeRadioButton.Name = StringResources.ani(2062150267);
        this.fixedModeRadioButton.Size = new System.Drawing.Size(255, 19);
        this.fixedModeRadioButton.TabIndex = 0;
        this.fixedModeRadioButton.TabStop = true;
        this.fixedModeRadioButton.Text = StringResources.ani(2062150242);
        this.fixedModeRadioButton.UseVisualStyleBackColor = true;
        this.optionAllCheckBox.AutoSize = true;
        this.optionAllCheckBox.Location = new System.Drawing.Point(332, 287);
        this.optionAllCheckBox.Name = StringResources.ani(2062150351);
        this.optionAllCheckBox.Size = new System.Drawing.Size(64, 19);
        this.optionAllCheckBox.TabIndex = 9;
        this.optionAllCheckBox.Text = StringResources.ani(2062150391);
        this.optionAllCheckBox.UseVisualStyleBackColor = true;
        this.removeOptionButton.Location = new System.Drawing.Point(332, 258);
        this.removeOptionButton.Name = StringResources.ani(2062150376);
        this.removeOptionButton.Size = new System.Drawing.Size(62, 23);
        this.removeOptionButton.TabIndex = 8;
        this.removeOptionButton.Text = StringResources.ani(2062150291);
        this.removeOptionButton.UseVisualStyleBackColor = true;
        this.removeOptionButton.Click += new System.EventHandler(this.removeOptionButton_Click);
        this.addOptionButton.Location = new System.Drawing.Point(332, 229);
        this.addOptionButton.Name = StringResources.ani(2062150277);
        this.addOptionButton.Size = new System.Drawing.Size(62, 23);
        this.addOptionButton.TabIndex = 7;
        this.addOptionButton.Text = StringResources.ani(2062150321);
        this.addOptionButton.UseVisualStyleBackColor = true;
        this.addOptionButton.Click += new System.EventHandler(this.addOptionButton_Click);
        this.optionListBox.FormattingEnabled = true;
        this.optionListBox.ItemHeight = 15;
        this.optionListBox.Location = new System.Drawing.Point(16, 229);
        this.optionListBox.Name = StringResources.ani(2062148956);
        this.optionListBox.Size = new System.Drawing.Size(308, 139);
        this.optionListBox.TabIndex = 6;
        this.pageAllCheckBox.AutoSize = true;
        this.pageAllCheckBox.Location = new System.Drawing.Point(332, 112);
        this.pageAllCheckBox.Name = StringResources.ani(2062148940);
        this.pageAllCheckBox.Size = new System.Drawing.Size(64, 19);
        this.pageAllCheckBox.TabIndex = 4;
        this.pageAllCheckBox.Text = StringResources.ani(2062150391);
        this.pageAllCheckBox.UseVisualStyleBackColor = true;
        this.removePageButton.Location = new System.Drawing.Point(332, 81);
        this.removePageButton.Name = StringResources.ani(2062148983);
        this.removePageButton.Size = new System.Drawing.Size(62, 23);
        this.removePageButton.TabIndex = 3;
        this.removePageButton.Text = StringResources.ani(2062150291);
        this.removePageButton.UseVisualStyleBackColor = true;
        this.removePageButton.Click += new System.EventHandler(this.removePageButton_Click);
        this.addPageButton.Location = new System.Drawing.Point(332, 52);
        this.addPageButton.Name = StringResources.ani(2062148961);
        this.addPageButton.Size = new System.Drawing.Size(62, 23);
        this.addPageButton.TabIndex = 2;
        this.addPageButton.Text = StringResources.ani(2062150321);
        this.addPageButton.UseVisualStyleBackColor = true;
        this.addPageButton.Click += new System.EventHandler(this.addPageButton_Click);
        this.pageListBox.FormattingEnabled = true;
        this.pageListBox.ItemHeight = 15;
        this.pageListBox.Location = new System.Drawing.Point(16, 52);
        this.pageListBox.Name = StringResources.ani(2062148876);
        this.pageListBox.Size = new System.Drawing.Size(308, 139);
        this.pageListBox.TabIndex = 1;
        this.headerPanel.BackColor = System.Drawing.SystemColors.Control;
        this.headerPanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.reportAlertLabel, this.alertLabel, this.titleLabel, this.titlePictureBox });
        this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.headerPanel.Location = new System.Drawing.Point(0, 25);
        this.headerPanel.Name = StringResources.ani(2062131779);
        this.headerPanel.Size = new System.Drawing.Size(948, 132);
        this.headerPanel.TabIndex = 2;
        this.alertLabel.Location = new System.Drawing.Point(52, 32);
        this.alertLabel.Name = StringResources.ani(2062148927);
        this.alertLabel.Size = new System.Drawing.Size(893, 48);
        this.alertLabel.TabIndex = 2;
        this.alertLabel.Text = resources.GetString(StringResources.ani(2062148912));
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f, System.Drawing.FontStyle.Bold);
        this.titleLabel.ForeColor = System.Drawing.Color.Teal;
        this.titleLabel.Location = new System.Drawing.Point(52, 8);
        this.titleLabel.Name = StringResources.ani(2062131731);
        this.titleLabel.Size = new System.Drawing.Size(602, 15);
        this.titleLabel.TabIndex = 1;
        this.titleLabel.Text = StringResources.ani(2062149086);
        this.titlePictureBox.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062148611));
        this.titlePictureBox.Location = new System.Drawing.Point(12, 6);
        this.titlePictureBox.Name = StringResources.ani(2062148651);
        this.titlePictureBox.Size = new System.Drawing.Size(32, 32);
        this.titlePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.titlePictureBox.TabIndex = 0;
        this.titlePictureBox.TabStop = false;
        this.reportAlertLabel.Location = new System.Drawing.Point(52, 80);
        this.reportAlertLabel.Name = StringResources.ani(2062148825);
        this.reportAlertLabel.Size = new System.Drawing.Size(893, 32);
        this.reportAlertLabel.TabIndex = 3;
        this.reportAlertLabel.Text = resources.GetString(StringResources.ani(2062148810));
        this.dataIndexTitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.dataIndexTitleLabel.SetTextColor(System.Drawing.Color.SteelBlue);
        this.dataIndexTitleLabel.ForeColor = System.Drawing.Color.SteelBlue;
        this.dataIndexTitleLabel.Location = new System.Drawing.Point(406, 306);
        this.dataIndexTitleLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
        this.dataIndexTitleLabel.Name = StringResources.ani(2062148856);
        this.dataIndexTitleLabel.Size = new System.Drawing.Size(528, 16);
        this.dataIndexTitleLabel.TabIndex = 19;
        this.dataIndexTitleLabel.TabStop = false;
        this.dataIndexTitleLabel.Text = StringResources.ani(2062128451);
        this.dataIndexTitleLabel.SetUnderlined(false);
        this.orderTitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.orderTitleLabel.SetTextColor(System.Drawing.Color.SteelBlue);
        this.orderTitleLabel.ForeColor = System.Drawing.Color.SteelBlue;
        this.orderTitleLabel.Location = new System.Drawing.Point(406, 201);
        this.orderTitleLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
        this.orderTitleLabel.Name = StringResources.ani(2062148837);
        this.orderTitleLabel.Size = new System.Drawing.Size(528, 16);
        this.orderTitleLabel.TabIndex = 17;
        this.orderTitleLabel.TabStop = false;
        this.orderTitleLabel.Text = StringResources.ani(2062148750);
        this.orderTitleLabel.SetUnderlined(false);
        this.filterTitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.filterTitleLabel.SetTextColor(System.Drawing.Color.SteelBlue);
        this.filterTitleLabel.ForeColor = System.Drawing.Color.SteelBlue;
        this.filterTitleLabel.Location = new System.Drawing.Point(406, 95);
        this.filterTitleLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
        this.filterTitleLabel.Name = StringResources.ani(2062149447);
        this.filterTitleLabel.Size = new System.Drawing.Size(528, 16);
        this.filterTitleLabel.TabIndex = 16;
        this.filterTitleLabel.TabStop = false;
        this.filterTitleLabel.Text = StringResources.ani(2062149488);
        this.filterTitleLabel.SetUnderlined(false);
        this.timingTitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.timingTitleLabel.SetTextColor(System.Drawing.Color.SteelBlue);
        this.timingTitleLabel.ForeColor = System.Drawing.Color.SteelBlue;
        this.timingTitleLabel.Location = new System.Drawing.Point(406, 12);
        this.timingTitleLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
        this.timingTitleLabel.Name = StringResources.ani(2062149423);
        this.timingTitleLabel.Size = new System.Drawing.Size(528, 16);
        this.timingTitleLabel.TabIndex = 10;
        this.timingTitleLabel.TabStop = false;
        this.timingTitleLabel.Text = StringResources.ani(2062149592);
        this.timingTitleLabel.SetUnderlined(false);
        this.pageTitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.pageTitleLabel.SetTextColor(System.Drawing.Color.SteelBlue);
        this.pageTitleLabel.ForeColor = System.Drawing.Color.SteelBlue;
        this.pageTitleLabel.Location = new System.Drawing.Point(12, 12);
        this.pageTitleLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
        this.pageTitleLabel.Name = StringResources.ani(2062149511);
        this.pageTitleLabel.Size = new System.Drawing.Size(382, 16);
        this.pageTitleLabel.TabIndex = 0;
        this.pageTitleLabel.TabStop = false;
        this.pageTitleLabel.Text = StringResources.ani(2062149552);
        this.pageTitleLabel.SetUnderlined(false);
        this.ClientSize = new System.Drawing.Size(948, 551);
        this.Controls.Add(this.contentPanel);
        this.Controls.Add(this.headerPanel);
        this.Controls.Add(this.toolStrip);
        this.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = (System.Drawing.Icon)resources.GetObject(StringResources.ani(2062137656));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringResources.ani(2062149227);
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = StringResources.ani(2062149132);
        this.Load += new System.EventHandler(this.SettingsDialog_Load);
        this.Shown += new System.EventHandler(this.SettingsDialog_Shown);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        this.contentPanel.ResumeLayout(false);
        this.contentPanel.PerformLayout();
        this.dataIndexGroupBox.ResumeLayout(false);
        this.dataIndexGroupBox.PerformLayout();
        this.orderGroupBox.ResumeLayout(false);
        this.orderGroupBox.PerformLayout();
        this.timingGroupBox.ResumeLayout(false);
        this.timingGroupBox.PerformLayout();
        this.modeGroupBox.ResumeLayout(false);
        this.modeGroupBox.PerformLayout();
        this.headerPanel.ResumeLayout(false);
        this.headerPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.titlePictureBox).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    /// <summary>
    /// List entry for a page. ID is the integer key saved in PageIds, and Name is the display
    /// text.
    /// </summary>
    internal sealed class PageItem
    {
        private int id;
        private string name;
        /// <summary>
        /// AddPage compares this value against existing items to skip duplicates.
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        /// <summary>
        /// Built through a format resource from the row's name column and the ID.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
    }
    /// <summary>
    /// List entry for an option. ID is the path string from ItemSelector, saved in OptionIds.
    /// </summary>
    internal sealed class OptionItem
    {
        private string id;
        private string name;
        /// <summary>
        /// AddOption compares this with ==, which compares string contents, so two selections of
        /// the same path count as one.
        /// </summary>
        public string ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        /// <summary>
        /// Built through the same format resource as PageItem.Name, from two columns of the
        /// selected row.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
    }
}
