/// <summary>
/// Shows a three-tab dialog (about, register, lookup) over a LicenseManager and turns the user's
/// actions into the form's DialogResult. The constructor stores the manager and the mustActivate
/// flag and builds the controls, and then LoadInfo picks the starting tab and fills the labels from
/// the manager. A key is typed into four boxes or pasted as one dashed string, and Activate passes
/// the name, the key parts and the additional text to ActivateKey and maps its result to messages
/// and OK or Cancel. The lookup tab fetches these values by a web request, decrypts and parses the
/// reply, fills the register fields and then calls the same Activate. failedAttempts is reset in
/// LoadInfo and limits how many -1 results Activate accepts before it cancels.
/// </summary>
internal sealed class ActivationForm : System.Windows.Forms.Form
{


	public ActivationForm(LicenseManager manager, bool activate)
	{
		licenseManager = manager;
		mustActivate = activate;
		// InitializeComponent must run before LoadInfo, because LoadInfo sets properties on
		// controls that are null until they are created.
		InitializeComponent();
		LoadInfo();
	}
	private void LoadInfo()
	{
		int daysLeft;
		// When activation is required, OK and the tab toggle are hidden, so the user can only
		// activate or cancel.
		okButton.Visible = !mustActivate;
		toggleButton.Visible = !mustActivate;
		// The additional-text box, its label and its paste link are visible only when
		// IsPersistEnabled returns true, but Activate still passes additionalTextBox.Text either
		// way.
		additionalTextBox.Visible = licenseManager.IsPersistEnabled();
		additionalLabel.Visible = licenseManager.IsPersistEnabled();
		pasteAdditionalLink.Visible = licenseManager.IsPersistEnabled();
		// Must activate with the nag screen gives the lookup tab with the ID box focused, must
		// activate without it gives the register tab with the name box focused, and otherwise the
		// about tab is shown.
		if (mustActivate) {
			if (licenseManager.GetShowNagScreen()) {
				tabControl.SetSelectedTab(lookupTab);
				lookupIdTextBox.Select();
			} else {
				tabControl.SetSelectedTab(registerTab);
				nameTextBox.Select();
			}
		} else {
			tabControl.SetSelectedTab(aboutTab);
		}
		// Restarts the five-attempt limit in Activate from zero on each LoadInfo call.
		failedAttempts = 0;
		productNameLabel.Text = licenseManager.GetProductName();
		versionLabel.Text = licenseManager.GetProductVersion();
		daysLeftLabel.Text = string.Format(StringResources.ani(2062152897), (daysLeft = licenseManager.GetDaysLeft()).ToString());
		productUrlLink.Text = licenseManager.GetProductUrl();
		publisherLink.Text = licenseManager.GetPublisherName();
		// Must follow the tab selection above, because the caption depends on which tab is
		// selected.
		UpdateToggleButtonText();

	}
	/// <summary>
	/// Leaving the about tab goes to lookup or register according to the nag-screen setting, the
	/// same choice LoadInfo makes under activation.
	/// </summary>
	private void ToggleTab()
	{
		if (tabControl.GetSelectedTab() == aboutTab) {
			if (licenseManager.GetShowNagScreen()) {
				tabControl.SetSelectedTab(lookupTab);
			} else {
				tabControl.SetSelectedTab(registerTab);
			}
		} else {
			tabControl.SetSelectedTab(aboutTab);
		}
		UpdateToggleButtonText();
	}
	private void UpdateToggleButtonText()
	{
		// One caption is used while the about tab is selected and another on any other tab, and
		// ToggleTab and LoadInfo call this after each tab change.
		toggleButton.Text = ((tabControl.GetSelectedTab() != aboutTab) ? StringResources.ani(2062152872) : StringResources.ani(2062153547));
	}
	private void ToggleButton_Click(object sender, System.EventArgs e)
	{
		ToggleTab();
	}
	private void CancelButton_Click(object sender, System.EventArgs e)
	{
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
	}
	private void OkButton_Click(object sender, System.EventArgs e)
	{
		DialogResult = System.Windows.Forms.DialogResult.OK;
	}
	private void ActivateButton_Click(object sender, System.EventArgs e)
	{
		Activate();
	}
	/// <summary>
	/// Declared with new, so it hides Form.Activate: calls made on this type, from
	/// ActivateButton_Click and LookupActivation, reach it, while calls through a Form reference
	/// run the base method.
	/// </summary>
	private new void Activate()
	{
		int result;
		string name;
		string part1;
		string part2;
		string part3;
		string part4;
		string additional;
		result = licenseManager.ActivateKey(name = nameTextBox.Text, part1 = keyPart1TextBox.Text, part2 = keyPart2TextBox.Text, part3 = keyPart3TextBox.Text, part4 = keyPart4TextBox.Text, additional = additionalTextBox.Text);
		// 0 means accepted: a message is shown and DialogResult is set to OK, which closes the
		// form when it is shown with ShowDialog. -1 counts as a failed attempt, and any other
		// result shows an error without counting.
		if (result == 0)
		{
			System.Windows.Forms.MessageBox.Show(StringResources.ani(2062153593), StringResources.ani(2062134244), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			return;
		}
		if (result == -1)
		{
			failedAttempts++;
			System.Windows.Forms.MessageBox.Show(StringResources.ani(2062153528), StringResources.ani(2062134244), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			// On the fifth -1 result the counter is 5, and 5 > 5 is false, so DialogResult becomes
			// Cancel; the first four failures only return and leave the form open.
			if (5 > failedAttempts)
			{
				return;
			}
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		else
		{
			System.Windows.Forms.MessageBox.Show(StringResources.ani(2062153709), StringResources.ani(2062134704), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
		}
	}
	private void PasteNameLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		PasteName();
	}
	private void PasteName()
	{
		nameTextBox.Text = System.Windows.Forms.Clipboard.GetText();
	}
	private void PasteKeyLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		PasteKey();
	}
	private void PasteKey()
	{
		string[] parts;
		string key;
		// The trimmed clipboard text must be exactly 19 characters, four groups of four plus three
		// separators such as ABCD-EFGH-IJKL-MNOP; otherwise a message is shown and no box changes.
		if ((key = System.Windows.Forms.Clipboard.GetText().Trim()).Length != 19)
		{
			System.Windows.Forms.MessageBox.Show(StringResources.ani(2062153290), StringResources.ani(2062134244), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			return;
		}
		// A 19-character string that does not split into exactly four parts on '-' is dropped
		// silently, and the boxes keep their text.
		if ((parts = key.Split(new char[]
		{
			'-'
		})).Length != 4)
		{
			return;
		}
		keyPart1TextBox.Text = parts[0];
		keyPart2TextBox.Text = parts[1];
		keyPart3TextBox.Text = parts[2];
		keyPart4TextBox.Text = parts[3];
	}
	private void ProductUrlLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
		startInfo.UseShellExecute = true;
		// Passes the link text set by LoadInfo from GetProductUrl to the shell, which opens it
		// with its default handler.
		startInfo.FileName = productUrlLink.Text;
		System.Diagnostics.Process.Start(startInfo);
	}
	private void PublisherLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
		startInfo.UseShellExecute = true;
		// The target is two resource strings joined around the publisher link text and the product
		// name label, both filled by LoadInfo.
		startInfo.FileName = StringResources.ani(2062152055) + publisherLink.Text + StringResources.ani(2062152041) + productNameLabel.Text;
		System.Diagnostics.Process.Start(startInfo);
	}
	private void PasteAdditionalLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		PasteAdditional();
	}
	private void PasteAdditional()
	{
		additionalTextBox.Text = System.Windows.Forms.Clipboard.GetText();
	}
	/// <summary>
	/// Ctrl+V (key value 86 is Keys.V) is intercepted so that the whole clipboard key goes through
	/// PasteKey and is split across all four boxes. SuppressKeyPress stops the box's own paste from
	/// also running. The other three key boxes use the same handler body.
	/// </summary>
	private void KeyPart1TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		if (e.Control && e.KeyValue == 86)
		{
			e.Handled = true;
			e.SuppressKeyPress = true;
			PasteKey();
		}
	}
	private void KeyPart2TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		if (e.Control && e.KeyValue == 86)
		{
			e.Handled = true;
			e.SuppressKeyPress = true;
			PasteKey();
		}
	}
	private void KeyPart3TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		if (e.Control && e.KeyValue == 86)
		{
			e.Handled = true;
			e.SuppressKeyPress = true;
			PasteKey();
		}
	}
	private void KeyPart4TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		if (e.Control && e.KeyValue == 86)
		{
			e.Handled = true;
			e.SuppressKeyPress = true;
			PasteKey();
		}
	}
	private void PasteLookupIdLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		PasteLookupId();
	}
	private void PasteLookupId()
	{
		lookupIdTextBox.Text = System.Windows.Forms.Clipboard.GetText();
	}
	private void PasteLookupCodeLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		PasteLookupCode();
	}
	private void PasteLookupCode()
	{
		lookupCodeTextBox.Text = System.Windows.Forms.Clipboard.GetText();
	}
	private void ShowRegisterTab()
	{
		tabControl.SetSelectedTab(registerTab);
	}
	private void LookupButton_Click(object sender, System.EventArgs e)
	{
		LookupWithWaitCursor();
	}
	private void LookupWithWaitCursor()
	{
		// The lookup runs on the UI thread, so the form does not respond until the web call
		// returns; the wait cursor covers that time.
		Cursor = System.Windows.Forms.Cursors.WaitCursor;
		LookupActivation();
		Cursor = System.Windows.Forms.Cursors.Default;
	}

	private void ManualButton_Click(object sender, System.EventArgs e)
	{
		ShowRegisterTab();
	}
	private void LookupActivation()
	{
		string response;
		string productInfo;
		bool failed;
		string lookupId;
		string lookupCode;
		KeyValueStore values;
		// A resource-defined substring is removed from both fields before the empty check, and if
		// either field is empty afterwards a message is shown and no request is sent.
		if (string.IsNullOrEmpty(lookupId = lookupIdTextBox.Text.Replace(StringResources.ani(2062134579), string.Empty)) || string.IsNullOrEmpty(lookupCode = lookupCodeTextBox.Text.Replace(StringResources.ani(2062134579), string.Empty)))
		{
			System.Windows.Forms.MessageBox.Show(StringResources.ani(2062151961), StringResources.ani(2062134244), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			return;
		}
		response = string.Empty;
		failed = false;
		productInfo = string.Format(StringResources.ani(2062128060), licenseManager.GetProductName(), licenseManager.GetProductVersion());
		try
		{
			System.Net.WebClient webClient = new System.Net.WebClient();
			// The ID and the code each go through Scramble, and the product name and version are
			// formatted and URL-encoded into the query. DownloadString blocks until the reply
			// arrives or throws.
			response = webClient.DownloadString(string.Format(StringResources.ani(2062152134), Scramble(lookupId), Scramble(lookupCode), System.Web.HttpUtility.UrlEncode(productInfo)));
			// The reply is decrypted by TripleDesHelper and parsed by KeyValueStore. An exception
			// at any step jumps to the catch, and fields already assigned keep their new values.
			response = TripleDesHelper.Decrypt(response);
			(values = new KeyValueStore()).LoadText(response);
			nameTextBox.Text = values.GetValue(StringResources.ani(2062153182));
			string key;
			// The key fills the four boxes only if it is 19 characters long and splits into four
			// parts, as in PasteKey; otherwise the boxes stay unchanged and no message is shown.
			if ((key = values.GetValue(StringResources.ani(2062153164))).Length == 19)
			{
				string[] parts;
				if ((parts = key.Split(new char[]
				{
					'-'
				})).Length == 4)
				{
					keyPart1TextBox.Text = parts[0];
					keyPart2TextBox.Text = parts[1];
					keyPart3TextBox.Text = parts[2];
					keyPart4TextBox.Text = parts[3];
				}
			}
			additionalTextBox.Text = values.GetValue(StringResources.ani(2062153214));
		}
		catch
		{
			failed = true;
		}
		// An empty reply counts as a failure even when no exception was thrown.
		if (string.IsNullOrEmpty(response))
		{
			failed = true;
		}
		if (failed)
		{
			System.Windows.Forms.MessageBox.Show(StringResources.ani(2062152102), StringResources.ani(2062134704), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			return;
		}
		// The filled fields are submitted through the same Activate path as the Activate button,
		// so its result handling and attempt limit apply.
		Activate();
	}
	/// <summary>
	/// Each input character becomes three: two random letters A–Z (Next excludes its upper bound of
	/// 91), then the character code plus 20. For "12", '1' (49) becomes 'E' (69) and '2' (50)
	/// becomes 'F' (70), giving for example "QDEKRF", three times the input length.
	/// </summary>
	private string Scramble(string value)
	{
		string result = string.Empty;
		System.Random random = new System.Random();
		for (int i = 0; i < value.Length; i++)
		{
			result = result + (char)random.Next(65, 91);
			result = result + (char)random.Next(65, 91);
			result = result + (char)(value[i] + 20);
		}
		return result;
	}
	protected override void Dispose(bool disposing)
	{
		// The container is disposed only on an explicit Dispose call, not during finalization, and
		// only when it exists.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// Creates every control, sets its layout and wires its handlers. Tabs are added in the order
	/// about, register, lookup, and each key box accepts four typed characters. Layout is suspended
	/// until all properties are set and then resumed.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
		bottomPanel = new System.Windows.Forms.Panel();
		cancelButton = new System.Windows.Forms.Button();
		okButton = new System.Windows.Forms.Button();
		toggleButton = new System.Windows.Forms.Button();
		headerPanel = new System.Windows.Forms.Panel();
		productNameLabel = new System.Windows.Forms.Label();
		tabControl = new GuardedTabControl();
		aboutTab = new System.Windows.Forms.TabPage();
		publisherLink = new System.Windows.Forms.LinkLabel();
		productUrlLink = new System.Windows.Forms.LinkLabel();
		daysLeftLabel = new System.Windows.Forms.Label();
		daysLeftBevel = new BevelControl();
		separatorBevel = new BevelControl();
		iconPictureBox = new System.Windows.Forms.PictureBox();
		footerLabel = new System.Windows.Forms.Label();
		publisherInfoLabel = new System.Windows.Forms.Label();
		websiteInfoLabel = new System.Windows.Forms.Label();
		descriptionLabel = new System.Windows.Forms.Label();
		subtitleLabel = new System.Windows.Forms.Label();
		versionLabel = new System.Windows.Forms.Label();
		versionCaptionLabel = new System.Windows.Forms.Label();
		registerTab = new System.Windows.Forms.TabPage();
		pasteAdditionalLink = new System.Windows.Forms.LinkLabel();
		additionalTextBox = new System.Windows.Forms.TextBox();
		additionalLabel = new System.Windows.Forms.Label();
		dash3Label = new System.Windows.Forms.Label();
		dash2Label = new System.Windows.Forms.Label();
		pasteKeyLink = new System.Windows.Forms.LinkLabel();
		pasteNameLink = new System.Windows.Forms.LinkLabel();
		activateButton = new System.Windows.Forms.Button();
		activateHintLabel = new System.Windows.Forms.Label();
		keyPart4TextBox = new System.Windows.Forms.TextBox();
		keyPart3TextBox = new System.Windows.Forms.TextBox();
		keyPart2TextBox = new System.Windows.Forms.TextBox();
		keyPart1TextBox = new System.Windows.Forms.TextBox();
		keyLabel = new System.Windows.Forms.Label();
		nameTextBox = new System.Windows.Forms.TextBox();
		nameLabel = new System.Windows.Forms.Label();
		registerInfoLabel = new System.Windows.Forms.Label();
		dash1Label = new System.Windows.Forms.Label();
		lookupTab = new System.Windows.Forms.TabPage();
		manualHintLabel = new System.Windows.Forms.Label();
		manualButton = new System.Windows.Forms.Button();
		lookupButton = new System.Windows.Forms.Button();
		lookupHintLabel = new System.Windows.Forms.Label();
		pasteLookupCodeLink = new System.Windows.Forms.LinkLabel();
		lookupCodeTextBox = new System.Windows.Forms.TextBox();
		lookupCodeLabel = new System.Windows.Forms.Label();
		pasteLookupIdLink = new System.Windows.Forms.LinkLabel();
		lookupIdTextBox = new System.Windows.Forms.TextBox();
		lookupIdLabel = new System.Windows.Forms.Label();
		lookupInfoLabel = new System.Windows.Forms.Label();
		bottomPanel.SuspendLayout();
		headerPanel.SuspendLayout();
		tabControl.SuspendLayout();
		aboutTab.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
		registerTab.SuspendLayout();
		lookupTab.SuspendLayout();
		SuspendLayout();
		bottomPanel.Controls.Add(cancelButton);
		bottomPanel.Controls.Add(okButton);
		bottomPanel.Controls.Add(toggleButton);
		bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		bottomPanel.Location = new System.Drawing.Point(0, 380);
		bottomPanel.Name = StringResources.ani(2062152511);
		bottomPanel.Size = new System.Drawing.Size(341, 50);
		bottomPanel.TabIndex = 0;
		cancelButton.Location = new System.Drawing.Point(233, 13);
		cancelButton.Name = StringResources.ani(2062152496);
		cancelButton.Size = new System.Drawing.Size(89, 27);
		cancelButton.TabIndex = 2;
		cancelButton.Text = StringResources.ani(2062127658);
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += new System.EventHandler(CancelButton_Click);
		okButton.Location = new System.Drawing.Point(126, 13);
		okButton.Name = StringResources.ani(2062152480);
		okButton.Size = new System.Drawing.Size(89, 27);
		okButton.TabIndex = 1;
		okButton.Text = StringResources.ani(2062127623);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += new System.EventHandler(OkButton_Click);
		toggleButton.Location = new System.Drawing.Point(19, 13);
		toggleButton.Name = StringResources.ani(2062152654);
		toggleButton.Size = new System.Drawing.Size(89, 27);
		toggleButton.TabIndex = 0;
		toggleButton.Text = StringResources.ani(2062130796);
		toggleButton.UseVisualStyleBackColor = true;
		toggleButton.Click += new System.EventHandler(ToggleButton_Click);
		headerPanel.BackColor = System.Drawing.SystemColors.Control;
		headerPanel.Controls.Add(productNameLabel);
		headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
		headerPanel.Location = new System.Drawing.Point(0, 0);
		headerPanel.Name = StringResources.ani(2062152700);
		headerPanel.Size = new System.Drawing.Size(341, 42);
		headerPanel.TabIndex = 1;
		productNameLabel.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f, System.Drawing.FontStyle.Bold);
		productNameLabel.Location = new System.Drawing.Point(14, 13);
		productNameLabel.Name = StringResources.ani(2062130755);
		productNameLabel.Size = new System.Drawing.Size(313, 17);
		productNameLabel.TabIndex = 0;
		productNameLabel.Text = StringResources.ani(2062130796);
		productNameLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		tabControl.Controls.Add(aboutTab);
		tabControl.Controls.Add(registerTab);
		tabControl.Controls.Add(lookupTab);
		tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
		tabControl.Location = new System.Drawing.Point(0, 42);
		tabControl.Name = StringResources.ani(2062152684);
		tabControl.SetSelectedIndex(0);
		tabControl.SetAllowSelecting(false);
		tabControl.Size = new System.Drawing.Size(341, 338);
		tabControl.TabIndex = 2;
		aboutTab.BackColor = System.Drawing.Color.White;
		aboutTab.Controls.Add(publisherLink);
		aboutTab.Controls.Add(productUrlLink);
		aboutTab.Controls.Add(daysLeftLabel);
		aboutTab.Controls.Add(daysLeftBevel);
		aboutTab.Controls.Add(separatorBevel);
		aboutTab.Controls.Add(iconPictureBox);
		aboutTab.Controls.Add(footerLabel);
		aboutTab.Controls.Add(publisherInfoLabel);
		aboutTab.Controls.Add(websiteInfoLabel);
		aboutTab.Controls.Add(descriptionLabel);
		aboutTab.Controls.Add(subtitleLabel);
		aboutTab.Controls.Add(versionLabel);
		aboutTab.Controls.Add(versionCaptionLabel);
		aboutTab.Location = new System.Drawing.Point(4, 24);
		aboutTab.Name = StringResources.ani(2062152673);
		aboutTab.Padding = new System.Windows.Forms.Padding(3);
		aboutTab.Size = new System.Drawing.Size(333, 310);
		aboutTab.TabIndex = 0;
		publisherLink.AutoSize = true;
		publisherLink.Location = new System.Drawing.Point(58, 190);
		publisherLink.Name = StringResources.ani(2062152595);
		publisherLink.Size = new System.Drawing.Size(25, 15);
		publisherLink.TabIndex = 13;
		publisherLink.TabStop = true;
		publisherLink.Text = StringResources.ani(2062130796);
		publisherLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(PublisherLink_LinkClicked);
		productUrlLink.AutoSize = true;
		productUrlLink.Location = new System.Drawing.Point(14, 153);
		productUrlLink.Name = StringResources.ani(2062152639);
		productUrlLink.Size = new System.Drawing.Size(25, 15);
		productUrlLink.TabIndex = 12;
		productUrlLink.TabStop = true;
		productUrlLink.Text = StringResources.ani(2062130796);
		productUrlLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(ProductUrlLink_LinkClicked);
		daysLeftLabel.BackColor = System.Drawing.Color.White;
		daysLeftLabel.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f, System.Drawing.FontStyle.Bold);
		daysLeftLabel.ForeColor = System.Drawing.Color.Red;
		daysLeftLabel.Location = new System.Drawing.Point(19, 228);
		daysLeftLabel.Name = StringResources.ani(2062152621);
		daysLeftLabel.Size = new System.Drawing.Size(294, 15);
		daysLeftLabel.TabIndex = 0;
		daysLeftLabel.Text = StringResources.ani(2062130796);
		daysLeftBevel.EdgeStyle = BevelStyle.Horizontal;
		daysLeftBevel.EdgeSides = BevelSides.Top;
		daysLeftBevel.HighlightColor = System.Drawing.Color.Black;
		daysLeftBevel.Location = new System.Drawing.Point(14, 225);
		daysLeftBevel.Name = StringResources.ani(2062152276);
		daysLeftBevel.ShadowColor = System.Drawing.Color.Black;
		daysLeftBevel.Size = new System.Drawing.Size(303, 23);
		daysLeftBevel.TabIndex = 11;
		daysLeftBevel.Text = StringResources.ani(2062152276);
		separatorBevel.EdgeStyle = BevelStyle.Horizontal;
		separatorBevel.EdgeSides = BevelSides.Top;
		separatorBevel.HighlightColor = System.Drawing.Color.Black;
		separatorBevel.Location = new System.Drawing.Point(14, 95);
		separatorBevel.Name = StringResources.ani(2062129604);
		separatorBevel.ShadowColor = System.Drawing.Color.Black;
		separatorBevel.Size = new System.Drawing.Size(303, 1);
		separatorBevel.TabIndex = 9;
		separatorBevel.Text = StringResources.ani(2062129604);
		iconPictureBox.Image = (System.Drawing.Image)resources.GetObject(StringResources.ani(2062152256));
		iconPictureBox.Location = new System.Drawing.Point(14, 14);
		iconPictureBox.Name = StringResources.ani(2062152296);
		iconPictureBox.Size = new System.Drawing.Size(32, 32);
		iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
		iconPictureBox.TabIndex = 8;
		iconPictureBox.TabStop = false;
		footerLabel.Location = new System.Drawing.Point(14, 271);
		footerLabel.Name = StringResources.ani(2062152214);
		footerLabel.Size = new System.Drawing.Size(303, 35);
		footerLabel.TabIndex = 7;
		footerLabel.Text = StringResources.ani(2062152200);
		footerLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		publisherInfoLabel.Location = new System.Drawing.Point(14, 175);
		publisherInfoLabel.Name = StringResources.ani(2062152359);
		publisherInfoLabel.Size = new System.Drawing.Size(303, 35);
		publisherInfoLabel.TabIndex = 6;
		publisherInfoLabel.Text = StringResources.ani(2062142808);
		websiteInfoLabel.Location = new System.Drawing.Point(14, 108);
		websiteInfoLabel.Name = StringResources.ani(2062142753);
		websiteInfoLabel.Size = new System.Drawing.Size(303, 63);
		websiteInfoLabel.TabIndex = 5;
		websiteInfoLabel.Text = StringResources.ani(2062142930);
		descriptionLabel.Location = new System.Drawing.Point(64, 51);
		descriptionLabel.Name = StringResources.ani(2062142691);
		descriptionLabel.Size = new System.Drawing.Size(258, 38);
		descriptionLabel.TabIndex = 4;
		descriptionLabel.Text = StringResources.ani(2062142612);
		subtitleLabel.AutoSize = true;
		subtitleLabel.ForeColor = System.Drawing.Color.Maroon;
		subtitleLabel.Location = new System.Drawing.Point(64, 32);
		subtitleLabel.Name = StringResources.ani(2062143253);
		subtitleLabel.Size = new System.Drawing.Size(123, 15);
		subtitleLabel.TabIndex = 3;
		subtitleLabel.Text = StringResources.ani(2062154259);
		versionLabel.AutoSize = true;
		versionLabel.Location = new System.Drawing.Point(108, 14);
		versionLabel.Name = StringResources.ani(2062130786);
		versionLabel.Size = new System.Drawing.Size(25, 15);
		versionLabel.TabIndex = 2;
		versionLabel.Text = StringResources.ani(2062130796);
		versionCaptionLabel.AutoSize = true;
		versionCaptionLabel.Location = new System.Drawing.Point(64, 14);
		versionCaptionLabel.Name = StringResources.ani(2062143238);
		versionCaptionLabel.Size = new System.Drawing.Size(37, 15);
		versionCaptionLabel.TabIndex = 1;
		versionCaptionLabel.Text = StringResources.ani(2062143291);
		registerTab.BackColor = System.Drawing.Color.White;
		registerTab.Controls.Add(pasteAdditionalLink);
		registerTab.Controls.Add(additionalTextBox);
		registerTab.Controls.Add(additionalLabel);
		registerTab.Controls.Add(dash3Label);
		registerTab.Controls.Add(dash2Label);
		registerTab.Controls.Add(pasteKeyLink);
		registerTab.Controls.Add(pasteNameLink);
		registerTab.Controls.Add(activateButton);
		registerTab.Controls.Add(activateHintLabel);
		registerTab.Controls.Add(keyPart4TextBox);
		registerTab.Controls.Add(keyPart3TextBox);
		registerTab.Controls.Add(keyPart2TextBox);
		registerTab.Controls.Add(keyPart1TextBox);
		registerTab.Controls.Add(keyLabel);
		registerTab.Controls.Add(nameTextBox);
		registerTab.Controls.Add(nameLabel);
		registerTab.Controls.Add(registerInfoLabel);
		registerTab.Controls.Add(dash1Label);
		registerTab.Location = new System.Drawing.Point(4, 24);
		registerTab.Name = StringResources.ani(2062143276);
		registerTab.Padding = new System.Windows.Forms.Padding(3);
		registerTab.Size = new System.Drawing.Size(333, 310);
		registerTab.TabIndex = 1;
		pasteAdditionalLink.AutoSize = true;
		pasteAdditionalLink.Location = new System.Drawing.Point(208, 190);
		pasteAdditionalLink.Name = StringResources.ani(2062143453);
		pasteAdditionalLink.Size = new System.Drawing.Size(107, 15);
		pasteAdditionalLink.TabIndex = 8;
		pasteAdditionalLink.TabStop = true;
		pasteAdditionalLink.Text = StringResources.ani(2062143484);
		pasteAdditionalLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(PasteAdditionalLink_LinkClicked);
		additionalTextBox.Location = new System.Drawing.Point(14, 209);
		additionalTextBox.Name = StringResources.ani(2062143375);
		additionalTextBox.Size = new System.Drawing.Size(301, 23);
		additionalTextBox.TabIndex = 7;
		additionalLabel.AutoSize = true;
		additionalLabel.Location = new System.Drawing.Point(14, 190);
		additionalLabel.Name = StringResources.ani(2062143423);
		additionalLabel.Size = new System.Drawing.Size(76, 15);
		additionalLabel.TabIndex = 12;
		additionalLabel.Text = StringResources.ani(2062143399);
		dash3Label.Location = new System.Drawing.Point(238, 155);
		dash3Label.Name = StringResources.ani(2062143046);
		dash3Label.Size = new System.Drawing.Size(9, 18);
		dash3Label.TabIndex = 10;
		dash3Label.Text = StringResources.ani(2062154444);
		dash2Label.Location = new System.Drawing.Point(160, 155);
		dash2Label.Name = StringResources.ani(2062143096);
		dash2Label.Size = new System.Drawing.Size(9, 18);
		dash2Label.TabIndex = 8;
		dash2Label.Text = StringResources.ani(2062154444);
		pasteKeyLink.AutoSize = true;
		pasteKeyLink.Location = new System.Drawing.Point(208, 129);
		pasteKeyLink.Name = StringResources.ani(2062143082);
		pasteKeyLink.Size = new System.Drawing.Size(107, 15);
		pasteKeyLink.TabIndex = 6;
		pasteKeyLink.TabStop = true;
		pasteKeyLink.Text = StringResources.ani(2062143484);
		pasteKeyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(PasteKeyLink_LinkClicked);
		pasteNameLink.AutoSize = true;
		pasteNameLink.Location = new System.Drawing.Point(208, 75);
		pasteNameLink.Name = StringResources.ani(2062142989);
		pasteNameLink.Size = new System.Drawing.Size(107, 15);
		pasteNameLink.TabIndex = 1;
		pasteNameLink.TabStop = true;
		pasteNameLink.Text = StringResources.ani(2062143484);
		pasteNameLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(PasteNameLink_LinkClicked);
		activateButton.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f, System.Drawing.FontStyle.Bold);
		activateButton.Location = new System.Drawing.Point(229, 258);
		activateButton.Name = StringResources.ani(2062143020);
		activateButton.Size = new System.Drawing.Size(87, 27);
		activateButton.TabIndex = 9;
		activateButton.Text = StringResources.ani(2062143008);
		activateButton.UseVisualStyleBackColor = true;
		activateButton.Click += new System.EventHandler(ActivateButton_Click);
		activateHintLabel.Location = new System.Drawing.Point(14, 265);
		activateHintLabel.Name = StringResources.ani(2062148825);
		activateHintLabel.Size = new System.Drawing.Size(201, 17);
		activateHintLabel.TabIndex = 15;
		activateHintLabel.Text = StringResources.ani(2062143193);
		keyPart4TextBox.Location = new System.Drawing.Point(248, 152);
		keyPart4TextBox.MaxLength = 4;
		keyPart4TextBox.Name = StringResources.ani(2062143118);
		keyPart4TextBox.Size = new System.Drawing.Size(67, 23);
		keyPart4TextBox.TabIndex = 5;
		keyPart4TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyPart4TextBox_KeyDown);
		keyPart3TextBox.Location = new System.Drawing.Point(170, 152);
		keyPart3TextBox.MaxLength = 4;
		keyPart3TextBox.Name = StringResources.ani(2062143167);
		keyPart3TextBox.Size = new System.Drawing.Size(67, 23);
		keyPart3TextBox.TabIndex = 4;
		keyPart3TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyPart3TextBox_KeyDown);
		keyPart2TextBox.Location = new System.Drawing.Point(92, 152);
		keyPart2TextBox.MaxLength = 4;
		keyPart2TextBox.Name = StringResources.ani(2062143148);
		keyPart2TextBox.Size = new System.Drawing.Size(67, 23);
		keyPart2TextBox.TabIndex = 3;
		keyPart2TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyPart2TextBox_KeyDown);
		keyPart1TextBox.Location = new System.Drawing.Point(14, 152);
		keyPart1TextBox.MaxLength = 4;
		keyPart1TextBox.Name = StringResources.ani(2062141789);
		keyPart1TextBox.Size = new System.Drawing.Size(67, 23);
		keyPart1TextBox.TabIndex = 2;
		keyPart1TextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyPart1TextBox_KeyDown);
		keyLabel.AutoSize = true;
		keyLabel.Location = new System.Drawing.Point(14, 134);
		keyLabel.Name = StringResources.ani(2062127764);
		keyLabel.Size = new System.Drawing.Size(88, 15);
		keyLabel.TabIndex = 4;
		keyLabel.Text = StringResources.ani(2062141770);
		nameTextBox.Location = new System.Drawing.Point(14, 93);
		nameTextBox.Name = StringResources.ani(2062141799);
		nameTextBox.Size = new System.Drawing.Size(301, 23);
		nameTextBox.TabIndex = 0;
		nameLabel.AutoSize = true;
		nameLabel.Location = new System.Drawing.Point(14, 75);
		nameLabel.Name = StringResources.ani(2062132216);
		nameLabel.Size = new System.Drawing.Size(102, 15);
		nameLabel.TabIndex = 1;
		nameLabel.Text = StringResources.ani(2062141719);
		registerInfoLabel.Location = new System.Drawing.Point(3, 3);
		registerInfoLabel.Name = StringResources.ani(2062148927);
		registerInfoLabel.Size = new System.Drawing.Size(324, 62);
		registerInfoLabel.TabIndex = 0;
		registerInfoLabel.Text = StringResources.ani(2062141740);
		registerInfoLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		dash1Label.Location = new System.Drawing.Point(82, 155);
		dash1Label.Name = StringResources.ani(2062141627);
		dash1Label.Size = new System.Drawing.Size(9, 18);
		dash1Label.TabIndex = 6;
		dash1Label.Text = StringResources.ani(2062154444);
		lookupTab.BackColor = System.Drawing.Color.White;
		lookupTab.Controls.Add(manualHintLabel);
		lookupTab.Controls.Add(manualButton);
		lookupTab.Controls.Add(lookupButton);
		lookupTab.Controls.Add(lookupHintLabel);
		lookupTab.Controls.Add(pasteLookupCodeLink);
		lookupTab.Controls.Add(lookupCodeTextBox);
		lookupTab.Controls.Add(lookupCodeLabel);
		lookupTab.Controls.Add(pasteLookupIdLink);
		lookupTab.Controls.Add(lookupIdTextBox);
		lookupTab.Controls.Add(lookupIdLabel);
		lookupTab.Controls.Add(lookupInfoLabel);
		lookupTab.Location = new System.Drawing.Point(4, 24);
		lookupTab.Name = StringResources.ani(2062141613);
		lookupTab.Padding = new System.Windows.Forms.Padding(3);
		lookupTab.Size = new System.Drawing.Size(333, 310);
		lookupTab.TabIndex = 2;
		manualHintLabel.Location = new System.Drawing.Point(3, 243);
		manualHintLabel.Name = StringResources.ani(2062142300);
		manualHintLabel.Size = new System.Drawing.Size(217, 62);
		manualHintLabel.TabIndex = 20;
		manualHintLabel.Text = StringResources.ani(2062142286);
		manualHintLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		manualButton.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f);
		manualButton.Location = new System.Drawing.Point(227, 279);
		manualButton.Name = StringResources.ani(2062142033);
		manualButton.Size = new System.Drawing.Size(87, 27);
		manualButton.TabIndex = 19;
		manualButton.Text = StringResources.ani(2062142077);
		manualButton.UseVisualStyleBackColor = true;
		manualButton.Click += new System.EventHandler(ManualButton_Click);
		lookupButton.Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f, System.Drawing.FontStyle.Bold);
		lookupButton.Location = new System.Drawing.Point(227, 208);
		lookupButton.Name = StringResources.ani(2062141982);
		lookupButton.Size = new System.Drawing.Size(87, 27);
		lookupButton.TabIndex = 16;
		lookupButton.Text = StringResources.ani(2062141958);
		lookupButton.UseVisualStyleBackColor = true;
		lookupButton.Click += new System.EventHandler(LookupButton_Click);
		lookupHintLabel.Location = new System.Drawing.Point(13, 215);
		lookupHintLabel.Name = StringResources.ani(2062142006);
		lookupHintLabel.Size = new System.Drawing.Size(211, 17);
		lookupHintLabel.TabIndex = 17;
		lookupHintLabel.Text = StringResources.ani(2062141992);
		pasteLookupCodeLink.AutoSize = true;
		pasteLookupCodeLink.Location = new System.Drawing.Point(206, 163);
		pasteLookupCodeLink.Name = StringResources.ani(2062142107);
		pasteLookupCodeLink.Size = new System.Drawing.Size(107, 15);
		pasteLookupCodeLink.TabIndex = 6;
		pasteLookupCodeLink.TabStop = true;
		pasteLookupCodeLink.Text = StringResources.ani(2062143484);
		pasteLookupCodeLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(PasteLookupCodeLink_LinkClicked);
		lookupCodeTextBox.Location = new System.Drawing.Point(13, 181);
		lookupCodeTextBox.Name = StringResources.ani(2062142141);
		lookupCodeTextBox.Size = new System.Drawing.Size(301, 23);
		lookupCodeTextBox.TabIndex = 5;
		lookupCodeLabel.AutoSize = true;
		lookupCodeLabel.Location = new System.Drawing.Point(13, 163);
		lookupCodeLabel.Name = StringResources.ani(2062142124);
		lookupCodeLabel.Size = new System.Drawing.Size(87, 15);
		lookupCodeLabel.TabIndex = 7;
		lookupCodeLabel.Text = StringResources.ani(2062140766);
		pasteLookupIdLink.AutoSize = true;
		pasteLookupIdLink.Location = new System.Drawing.Point(206, 118);
		pasteLookupIdLink.Name = StringResources.ani(2062140795);
		pasteLookupIdLink.Size = new System.Drawing.Size(107, 15);
		pasteLookupIdLink.TabIndex = 3;
		pasteLookupIdLink.TabStop = true;
		pasteLookupIdLink.Text = StringResources.ani(2062143484);
		pasteLookupIdLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(PasteLookupIdLink_LinkClicked);
		lookupIdTextBox.Location = new System.Drawing.Point(13, 136);
		lookupIdTextBox.Name = StringResources.ani(2062140702);
		lookupIdTextBox.Size = new System.Drawing.Size(301, 23);
		lookupIdTextBox.TabIndex = 2;
		lookupIdLabel.AutoSize = true;
		lookupIdLabel.Location = new System.Drawing.Point(13, 118);
		lookupIdLabel.Name = StringResources.ani(2062140690);
		lookupIdLabel.Size = new System.Drawing.Size(107, 15);
		lookupIdLabel.TabIndex = 4;
		lookupIdLabel.Text = StringResources.ani(2062140676);
		lookupInfoLabel.Location = new System.Drawing.Point(3, 3);
		lookupInfoLabel.Name = StringResources.ani(2062140887);
		lookupInfoLabel.Size = new System.Drawing.Size(324, 108);
		lookupInfoLabel.TabIndex = 1;
		lookupInfoLabel.Text = resources.GetString(StringResources.ani(2062140873));
		lookupInfoLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(341, 430);
		Controls.Add(tabControl);
		Controls.Add(headerPanel);
		Controls.Add(bottomPanel);
		Font = new System.Drawing.Font(StringResources.ani(2062134618), 9f);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringResources.ani(2062140916);
		ShowIcon = false;
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = StringResources.ani(2062140897);
		bottomPanel.ResumeLayout(false);
		headerPanel.ResumeLayout(false);
		tabControl.ResumeLayout(false);
		aboutTab.ResumeLayout(false);
		aboutTab.PerformLayout();
		((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
		registerTab.ResumeLayout(false);
		registerTab.PerformLayout();
		lookupTab.ResumeLayout(false);
		lookupTab.PerformLayout();
		ResumeLayout(false);
	}
	/// <summary>
	/// Source of every displayed product value and the only path for ActivateKey calls.
	/// </summary>
	private LicenseManager licenseManager;
	/// <summary>
	/// Set once by the constructor; decides the visible buttons and the starting tab.
	/// </summary>
	private bool mustActivate;
	/// <summary>
	/// Counts the -1 results from ActivateKey since the last LoadInfo call.
	/// </summary>
	private int failedAttempts;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Panel bottomPanel;
	private System.Windows.Forms.Button okButton;
	private System.Windows.Forms.Button toggleButton;
	private System.Windows.Forms.Button cancelButton;
	private System.Windows.Forms.Panel headerPanel;
	private System.Windows.Forms.Label productNameLabel;
	private GuardedTabControl tabControl;
	private System.Windows.Forms.TabPage aboutTab;
	private System.Windows.Forms.TabPage registerTab;
	private System.Windows.Forms.Label daysLeftLabel;
	private System.Windows.Forms.Label registerInfoLabel;
	private System.Windows.Forms.TextBox keyPart1TextBox;
	private System.Windows.Forms.Label keyLabel;
	private System.Windows.Forms.TextBox nameTextBox;
	private System.Windows.Forms.Label nameLabel;
	private System.Windows.Forms.TextBox keyPart4TextBox;
	private System.Windows.Forms.TextBox keyPart3TextBox;
	private System.Windows.Forms.TextBox keyPart2TextBox;
	private System.Windows.Forms.Button activateButton;
	private System.Windows.Forms.Label activateHintLabel;
	private System.Windows.Forms.LinkLabel pasteNameLink;
	private System.Windows.Forms.LinkLabel pasteKeyLink;
	private System.Windows.Forms.Label descriptionLabel;
	private System.Windows.Forms.Label subtitleLabel;
	private System.Windows.Forms.Label versionLabel;
	private System.Windows.Forms.Label versionCaptionLabel;
	private System.Windows.Forms.Label footerLabel;
	private System.Windows.Forms.Label publisherInfoLabel;
	private System.Windows.Forms.Label websiteInfoLabel;
	private System.Windows.Forms.PictureBox iconPictureBox;
	private BevelControl separatorBevel;
	private BevelControl daysLeftBevel;
	private System.Windows.Forms.Label dash1Label;
	private System.Windows.Forms.Label dash2Label;
	private System.Windows.Forms.Label dash3Label;
	private System.Windows.Forms.LinkLabel productUrlLink;
	private System.Windows.Forms.LinkLabel publisherLink;
	private System.Windows.Forms.LinkLabel pasteAdditionalLink;
	private System.Windows.Forms.TextBox additionalTextBox;
	private System.Windows.Forms.Label additionalLabel;
	private System.Windows.Forms.TabPage lookupTab;
	private System.Windows.Forms.LinkLabel pasteLookupCodeLink;
	private System.Windows.Forms.TextBox lookupCodeTextBox;
	private System.Windows.Forms.Label lookupCodeLabel;
	private System.Windows.Forms.LinkLabel pasteLookupIdLink;
	private System.Windows.Forms.TextBox lookupIdTextBox;
	private System.Windows.Forms.Label lookupIdLabel;
	private System.Windows.Forms.Label lookupInfoLabel;
	private System.Windows.Forms.Button lookupButton;
	private System.Windows.Forms.Label lookupHintLabel;
	private System.Windows.Forms.Button manualButton;
	private System.Windows.Forms.Label manualHintLabel;
}
