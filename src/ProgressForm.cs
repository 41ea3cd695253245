/*
 * Small borderless, centred progress window with a message label and an optional cancel link; the
 * panel stays hidden until the form is shown. SetMessage pumps messages so the label repaints
 * while the caller keeps the UI thread busy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal sealed class ProgressForm : Form
{
    private System.ComponentModel.IContainer components;
    private Panel panel;
    private Label messageLabel;
    private LinkLabel cancelLink;

    private UpdateManager progressContext;
    public ProgressForm(UpdateManager context)
    {
        InitializeComponent();
        SetProgressContext(context);
    }

    public UpdateManager GetProgressContext()
    {
        return this.progressContext;
    }

    public void SetProgressContext(UpdateManager value)
    {
        this.progressContext = value;
    }

    public string GetMessage()
    {
        return this.messageLabel.Text;
    }

    /// <summary>
    /// DoEvents lets the new text paint during long work on the UI thread.
    /// </summary>
    public void SetMessage(string value)
    {
        this.messageLabel.Text = value;
        Application.DoEvents();
    }

    public bool GetCancelVisible()
    {
        return this.cancelLink.Visible;
    }

    public void SetCancelVisible(bool value)
    {
        this.cancelLink.Visible = value;
    }

    /// <summary>
    /// Only sets the context's cancel flag; the running work must check it and stop on its own.
    /// </summary>
    private void OnCancelClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        GetProgressContext().SetCancelRequested(true);
    }

    private void OnShown(object sender, EventArgs e)
    {
        panel.Visible = true;
        cancelLink.Visible = GetCancelVisible();
        Application.DoEvents();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    
#region Код, автоматически созданный конструктором форм Windows
    
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressForm));
        panel = new Panel();
        cancelLink = new LinkLabel();
        messageLabel = new Label();
        panel.SuspendLayout();
        this.SuspendLayout();
        panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        panel.Controls.Add(cancelLink);
        panel.Controls.Add(messageLabel);
        panel.Dock = System.Windows.Forms.DockStyle.Fill;
        panel.Font = new System.Drawing.Font(StringResources.Get(2062134618), 9F);
        panel.Location = new System.Drawing.Point(0, 0);
        panel.Name = StringResources.Get(2062129548);
        panel.Size = new System.Drawing.Size(325, 70);
        panel.TabIndex = 0;
        panel.Visible = false;
        cancelLink.AutoSize = true;
        cancelLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
        cancelLink.Location = new System.Drawing.Point(136, 47);
        cancelLink.Name = StringResources.Get(2062129598);
        cancelLink.Size = new Size(55, 15);
        cancelLink.TabIndex = 1;
        cancelLink.TabStop = true;
        cancelLink.Text = StringResources.Get(2062129582);
        cancelLink.Visible = false;
        cancelLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnCancelClicked);
        messageLabel.Location = new System.Drawing.Point(3, 28);
        messageLabel.Name = StringResources.Get(2062129237);
        messageLabel.Size = new System.Drawing.Size(317, 15);
        messageLabel.TabIndex = 0;
        messageLabel.Text = StringResources.Get(2062130796);
        messageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new System.Drawing.Size(325, 70);
        ControlBox = false;
        this.Controls.Add(panel);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        Icon = ((System.Drawing.Icon) (resources.GetObject(StringResources.Get(2062137656))));
        this.Name = StringResources.Get(2062129219);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringResources.Get(2062129219);
        Shown += new System.EventHandler(OnShown);
        panel.ResumeLayout(false);
        panel.PerformLayout();
        this.ResumeLayout(false);
    }
#endregion
}
