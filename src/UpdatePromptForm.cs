/*
 * Yes/no dialog that shows a message and an optional details link. The caller sets the message,
 * the details and an UpdateChecker, then shows the form. On Load, the message and details are
 * copied into labels, and the details row is hidden when the details are empty. Once the form is
 * shown, a one-shot 2-second timer tries to bring the window to the front. Yes, No and the details
 * link each stop that timer and set DialogResult; the link also opens its text through the shell.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal sealed class UpdatePromptForm : Form
{
	private System.ComponentModel.IContainer components;
	private PictureBox iconPictureBox;
	private Label messageLabel;
	private Button yesButton;
	private Button noButton;
	private Timer activateTimer;
	private Label detailsLabel;
	private LinkLabel detailsLinkLabel;
	private UpdateChecker updateChecker;
	private string message;
	private string details;
	[DllImport("user32.dll")]public static extern bool SystemParametersInfo(uint action, uint param, uint value, uint flags);
	[DllImport("user32.dll")]private static extern bool SystemParametersInfo(uint action, uint param, out uint value, uint flags);
	[DllImport("user32.dll")]public static extern bool SetForegroundWindow(IntPtr handle);
	[DllImport("User32.dll")]private static extern bool ShowWindowAsync(IntPtr handle, int command);
	public UpdatePromptForm() { InitializeComponent(); }
	public UpdateChecker GetActiveItem() { return updateChecker; }
	public void SetActiveItem(UpdateChecker value) { updateChecker = value; }
	public string GetMessage()
	{
		return message;
	}
	public void SetMessage(string value)
	{
		message = value;
	}
	public string GetDetails() { return details; }
	public void SetDetails(string value) { details = value; }
	private void UpdatePromptForm_Load(object sender, EventArgs e)
	{
		ShowContent();
	}
	private void ShowContent()
	{
		messageLabel.Text = GetMessage();
		bool hasDetails = !string.IsNullOrEmpty(GetDetails());
		detailsLabel.Visible = hasDetails;
		detailsLinkLabel.Visible = hasDetails;
		detailsLinkLabel.Text = GetDetails();
	}
	private void yesButton_Click(object sender, EventArgs e)
	{
		AcceptUpdate();
	}
	private void AcceptUpdate()
	{
		StopActivateTimer();
		this.DialogResult = DialogResult.Yes;
	}
	private void noButton_Click(object sender, EventArgs e)
	{
		// Escape reaches this click through CancelButton, so it also yields No.
		DeclineUpdate();
	}
	private void DeclineUpdate()
	{
		StopActivateTimer();
		this.DialogResult = DialogResult.No;
	}
	private void ActivateWindow()
	{
		// Any failure here is swallowed, so activation is best effort.
		try
		{
			if (this.WindowState == FormWindowState.Minimized)
			{
				// Paired with the call after SetForegroundWindow, so the system setting is changed
				// only around the restore and focus steps, then set back to the value read here.
				uint lockTimeout;
				SystemParametersInfo(8192U, 0U, out lockTimeout, 0U);
				SystemParametersInfo(8193U, 0U, 0U, 3U);
				ShowWindowAsync(this.Handle, 1);
				SetForegroundWindow(this.Handle);
				SystemParametersInfo(8193U, lockTimeout, lockTimeout, 3U);
			}
			// Setting TopMost and then clearing it raises the window to the top of the z-order
			// without leaving it always on top.
			this.TopMost = true;
			this.TopMost = false;
		}
		catch { }
	}
	private void StartActivateTimer()
	{
		this.activateTimer.Enabled = true;
	}
	private void StopActivateTimer()
	{
		this.activateTimer.Enabled = false;
	}
	private void UpdatePromptForm_Shown(object sender, EventArgs e)
	{
		StartActivateTimer();
	}
	private void activateTimer_Tick(object sender, EventArgs e)
	{
		// The timer is stopped first so the window is activated only once per showing.
		StopActivateTimer();
		ActivateWindow();
	}
	private void detailsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		StopActivateTimer();
		ProcessStartInfo startInfo = new ProcessStartInfo();
		startInfo.UseShellExecute = true;
		// The link text is placed into a format string taken from resources. The started process
		// handle is disposed without waiting for it.
		startInfo.FileName = string.Format(StringResources.ani(2062124580), this.detailsLinkLabel.Text);
		using (Process.Start(startInfo))
		{
		}
		// Opening the details also counts as accepting and returns Yes.
		AcceptUpdate();
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// Enter and Escape map to the yes and no buttons, and the activation timer interval is 2000
	/// ms.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdatePromptForm));
		this.iconPictureBox = new PictureBox();
		this.messageLabel = new Label();
		this.yesButton = new Button();
		this.noButton = new Button();
		this.activateTimer = new Timer(this.components);
		this.detailsLabel = new Label();
		this.detailsLinkLabel = new LinkLabel();
		((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
		this.SuspendLayout();
		this.iconPictureBox.Image = ((Image)(resources.GetObject(StringResources.ani(2062124754))));
		this.iconPictureBox.Location = new Point(14, 14);
		this.iconPictureBox.Name = StringResources.ani(2062124796);
		this.iconPictureBox.Size = new Size(32, 32);
		this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		this.iconPictureBox.TabIndex = 0;
		this.iconPictureBox.TabStop = false;
		this.messageLabel.Location = new Point(63, 14);
		this.messageLabel.Name = StringResources.ani(2062124780);
		this.messageLabel.Size = new Size(395, 207);
		this.messageLabel.TabIndex = 1;
		this.messageLabel.Text = StringResources.ani(2062131713);
		this.yesButton.Location = new Point(276, 233);
		this.yesButton.Name = StringResources.ani(2062124697);
		this.yesButton.Size = new Size(87, 27);
		this.yesButton.TabIndex = 2;
		this.yesButton.Text = StringResources.ani(2062124682);
		this.yesButton.UseVisualStyleBackColor = true;
		this.yesButton.Click += new EventHandler(this.yesButton_Click);
		this.noButton.DialogResult = DialogResult.Cancel;
		this.noButton.Location = new Point(371, 233);
		this.noButton.Name = StringResources.ani(2062124672);
		this.noButton.Size = new Size(87, 27);
		this.noButton.TabIndex = 3;
		this.noButton.Text = StringResources.ani(2062124724);
		this.noButton.UseVisualStyleBackColor = true;
		this.noButton.Click += new EventHandler(this.noButton_Click);
		this.activateTimer.Interval = 2000;
		this.activateTimer.Tick += new EventHandler(this.activateTimer_Tick);
		this.detailsLabel.AutoSize = true;
		this.detailsLabel.Location = new Point(14, 239);
		this.detailsLabel.Name = StringResources.ani(2062124717);
		this.detailsLabel.Size = new Size(98, 15);
		this.detailsLabel.TabIndex = 4;
		this.detailsLabel.Text = StringResources.ani(2062123356);
		this.detailsLinkLabel.AutoSize = true;
		this.detailsLinkLabel.Location = new Point(114, 239);
		this.detailsLinkLabel.Name = StringResources.ani(2062123332);
		this.detailsLinkLabel.Size = new Size(15, 15);
		this.detailsLinkLabel.TabIndex = 5;
		this.detailsLinkLabel.TabStop = true;
		this.detailsLinkLabel.Text = StringResources.ani(2062131713);
		this.detailsLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.detailsLinkLabel_LinkClicked);
		this.AcceptButton = this.yesButton;
		this.AutoScaleDimensions = new SizeF(7F, 15F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.noButton;
		this.ClientSize = new Size(472, 272);
		this.Controls.Add(this.detailsLinkLabel);
		this.Controls.Add(this.detailsLabel);
		this.Controls.Add(this.noButton);
		this.Controls.Add(this.yesButton);
		this.Controls.Add(this.messageLabel);
		this.Controls.Add(this.iconPictureBox);
		this.Font = new Font(StringResources.ani(2062134618), 9F);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.Icon = ((Icon)(resources.GetObject(StringResources.ani(2062137656))));
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringResources.ani(2062123380);
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = StringResources.ani(2062123292);
		this.Load += new EventHandler(this.UpdatePromptForm_Load);
		this.Shown += new EventHandler(this.UpdatePromptForm_Shown);
		((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
