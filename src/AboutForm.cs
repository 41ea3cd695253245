/*
 * Shows the product name, short version and status text read from the session of the
 * ItemEditorHelper passed to SetInfo, and lets the user refresh them, open two web pages or close
 * the dialog. SetInfo must be called before the form loads, because the Load handler reads
 * GetInfo() at once. The refresh button and the Load handler both go through ShowAppInfo, so the
 * three labels are always filled the same way.
 */
#pragma warning disable IDE1006

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

/// <summary>
/// 关于对话框
/// </summary>
sealed class AboutForm : global::System.Windows.Forms.Form
{
    private System.ComponentModel.IContainer components = null;
    private global::System.Windows.Forms.ToolStrip toolStrip1;
    private global::System.Windows.Forms.ToolStripButton btnClose;
    private global::System.Windows.Forms.PictureBox picLogo;
    private global::System.Windows.Forms.Label lblProductName;
    private global::System.Windows.Forms.Label lblVersion;
    private BevelControl line1;
    private global::System.Windows.Forms.Label label3;
    private global::System.Windows.Forms.Label label4;
    private BevelControl line2;
    private global::System.Windows.Forms.PictureBox pictureBox1;
    private global::System.Windows.Forms.Label lblCopyright;
    private global::System.Windows.Forms.LinkLabel LinkLabel1;
    private global::System.Windows.Forms.ToolStripButton btnRefreshStatistics;
    private global::System.Windows.Forms.LinkLabel LinkLabel2;
    private ItemEditorHelper info;

    /// <summary>
    /// 构造函数
    /// </summary>
    public AboutForm()
    {
        InitializeComponent();
    }
    /// <summary>
    /// 信息来源
    /// </summary>
    public ItemEditorHelper GetInfo()
    {
        return info;
    }
    /// <summary>
    /// 信息来源
    /// </summary>
    public void SetInfo(ItemEditorHelper value)
    {
        info = value;
    }
    private void ShowAppInfo()
    {
        // Replaces the placeholder text that the designer puts in all three labels, so until Load
        // runs the dialog shows that placeholder.
        lblProductName.Text = GetInfo().GetSession().GetProductName();
        lblVersion.Text = "版本: " + GetInfo().GetSession().GetVersionShort();
        label4.Text = StringResources.GetString(2062130336) + GetInfo().GetSession().GetStatusText();
    }
    private void wnd_about_Load(object sender, System.EventArgs e)
    {
        ShowAppInfo();
    }
    private void btnClose_Click(object sender, System.EventArgs e)
    {
        CloseDialog();
    }
    private void CloseDialog()
    {
        // Setting DialogResult closes a form shown with ShowDialog, and the caller gets Cancel
        // whichever way the dialog is closed.
        DialogResult = DialogResult.Cancel;
    }
    private void wnd_about_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        // KeyPreview is on, so Enter and Escape reach the form before the focused control, and
        // both close it.
        if (e.KeyValue == (int)Keys.Enter)
        {
            btnClose.PerformClick();
        }
        if (e.KeyValue == (int)Keys.Escape)
        {
            btnClose.PerformClick();
        }
    }
    private void LinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        OpenHomePage();
    }
    private void OpenHomePage()
    {
        System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
        // Shell execution is what lets a web address open in the default browser. Without it,
        // Process.Start would try to run the address as an executable.
        p.UseShellExecute = true;
        p.FileName = "http://www.vendor.example";
        System.Diagnostics.Process.Start(p);
    }
    private void pictureBox1_Click(object sender, EventArgs e)
    {
        OpenHomePage();
    }
    private void btnRefreshStatistics_Click(object sender, EventArgs e)
    {
        RefreshInfo();
    }
    private void RefreshInfo()
    {
        // If the reload fails, the labels keep the values they already show.
        if (!GetInfo().GetSession().TryLoadRelease(true, true))
        {
            return;
        }
        ShowAppInfo();
    }
    private void LinkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        OpenStatisticsPage();
    }
    private void OpenStatisticsPage()
    {
        System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
        p.UseShellExecute = true;
        // The target is built from the text LinkLabel2 displays, so editing that text changes
        // where the link goes. For displayed text T and product P, the result is
        // T/?ActionName=P&mode=panel.
        p.FileName = string.Format("{0}/?ActionName={1}&mode=panel", LinkLabel2.Text, GetInfo().GetSession().GetProductName());
        System.Diagnostics.Process.Start(p);
    }
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.btnClose = new System.Windows.Forms.ToolStripButton();
        this.btnRefreshStatistics = new System.Windows.Forms.ToolStripButton();
        this.picLogo = new System.Windows.Forms.PictureBox();
        this.lblProductName = new System.Windows.Forms.Label();
        this.lblVersion = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.lblCopyright = new System.Windows.Forms.Label();
        this.LinkLabel1 = new System.Windows.Forms.LinkLabel();
        this.LinkLabel2 = new System.Windows.Forms.LinkLabel();
        this.line2 = new BevelControl();
        this.line1 = new BevelControl();
        this.toolStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.SuspendLayout();
        // 
        // toolStrip1
        // 
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.btnClose,
        this.btnRefreshStatistics});
        this.toolStrip1.Location = new System.Drawing.Point(0, 0);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new System.Drawing.Size(447, 25);
        this.toolStrip1.TabIndex = 2;
        this.toolStrip1.Text = "toolStrip1";
        // 
        // btnClose
        // 
        this.btnClose.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("btnClose.Image")));
        this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnClose.Name = "btnClose";
        this.btnClose.Size = new System.Drawing.Size(57, 22);
        this.btnClose.Text = "关闭(&C)";
        this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
        // 
        // btnRefreshStatistics
        // 
        this.btnRefreshStatistics.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("btnOnlineHomePage.Image")));
        this.btnRefreshStatistics.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnRefreshStatistics.Name = "btnOnlineHomePage";
        this.btnRefreshStatistics.Size = new System.Drawing.Size(102, 22);
        this.btnRefreshStatistics.Text = "网站统计信息";
        this.btnRefreshStatistics.Click += new System.EventHandler(this.btnRefreshStatistics_Click);
        // 
        // picLogo
        // 
        this.picLogo.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("picLogo.Image")));
        this.picLogo.Location = new System.Drawing.Point(14, 42);
        this.picLogo.Name = "picLogo";
        this.picLogo.Size = new System.Drawing.Size(48, 48);
        this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.picLogo.TabIndex = 3;
        this.picLogo.TabStop = false;
        //
        // lblProductName
        // 
        this.lblProductName.AutoSize = true;
        this.lblProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.lblProductName.ForeColor = System.Drawing.Color.SteelBlue;
        this.lblProductName.Location = new System.Drawing.Point(77, 42);
        this.lblProductName.Name = "lblProductName";
        this.lblProductName.Size = new System.Drawing.Size(28, 15);
        this.lblProductName.TabIndex = 4;
        this.lblProductName.Text = "正在连接";
        // 
        // lblVersion
        // 
        this.lblVersion.AutoSize = true;
        this.lblVersion.Location = new System.Drawing.Point(77, 60);
        this.lblVersion.Name = "lblVersion";
        this.lblVersion.Size = new System.Drawing.Size(25, 15);
        this.lblVersion.TabIndex = 5;
        this.lblVersion.Text = "正在连接";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(14, 132);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(206, 15);
        this.label3.TabIndex = 9;
        this.label3.Text = "你已成功从本地系统转换到云数据库。";
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(77, 78);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(25, 15);
        this.label4.TabIndex = 10;
        this.label4.Text = "正在连接";
        // 
        // pictureBox1
        // 
        this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
        this.pictureBox1.Image = ((System.Drawing.Image)(componentResourceManager.GetObject("pictureBox1.Image")));
        this.pictureBox1.Location = new System.Drawing.Point(15, 174);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(356, 234);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox1.TabIndex = 13;
        this.pictureBox1.TabStop = false;
        this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
        // 
        // lblCopyright
        // 
        this.lblCopyright.AutoSize = true;
        this.lblCopyright.Location = new System.Drawing.Point(14, 459);
        this.lblCopyright.Name = "lblCopyright";
        this.lblCopyright.Size = new System.Drawing.Size(338, 15);
        this.lblCopyright.TabIndex = 14;
        this.lblCopyright.Text = "文本图片批量批注替换系统 for WPS, Microsoft Office 365 and Frontly.";
        // 
        // LinkLabel1
        // 
        this.LinkLabel1.AutoSize = true;
        this.LinkLabel1.Location = new System.Drawing.Point(348, 459);
        this.LinkLabel1.Name = "LinkLabel1";
        this.LinkLabel1.Size = new System.Drawing.Size(75, 15);
        this.LinkLabel1.TabIndex = 15;
        this.LinkLabel1.TabStop = true;
        this.LinkLabel1.Text = "www.vendor.example";
        this.LinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1_LinkClicked);
        //
        //LinkLabel2
        //
        this.LinkLabel2.AutoSize = true;
        this.LinkLabel2.Location = new System.Drawing.Point(302, 132);
        this.LinkLabel2.Name = "LinkLabel2";
        this.LinkLabel2.Size = new System.Drawing.Size(124, 15);
        this.LinkLabel2.TabIndex = 16;
        this.LinkLabel2.TabStop = true;
        this.LinkLabel2.Text = "http://www.vendor.example/stats.aspx";
        this.LinkLabel2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabel2_LinkClicked);
        // 
        // line2
        // 
        this.line2.EdgeStyle = BevelStyle.Default;
        this.line2.EdgeSides = BevelSides.Default;
        this.line2.HighlightColor = System.Drawing.SystemColors.ButtonHighlight;
        this.line2.Location = new System.Drawing.Point(14, 173);
        this.line2.Name = "line2";
        this.line2.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
        this.line2.Size = new System.Drawing.Size(418, 271);
        this.line2.TabIndex = 12;
        this.line2.Text = "line2";
        // 
        // line1
        // 
        this.line1.EdgeStyle = BevelStyle.Default;
        this.line1.EdgeSides = BevelSides.Default;
        this.line1.HighlightColor = System.Drawing.SystemColors.ButtonHighlight;
        this.line1.Location = new System.Drawing.Point(14, 106);
        this.line1.Name = "line1";
        this.line1.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
        this.line1.Size = new System.Drawing.Size(418, 3);
        this.line1.TabIndex = 8;
        this.line1.Text = "line1";
        // 
        // wnd_about
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(447, 485);
        this.Controls.Add(this.LinkLabel2);
        this.Controls.Add(this.LinkLabel1);
        this.Controls.Add(this.lblCopyright);
        this.Controls.Add(this.pictureBox1);
        this.Controls.Add(this.line2);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.line1);
        this.Controls.Add(this.lblVersion);
        this.Controls.Add(this.lblProductName);
        this.Controls.Add(this.picLogo);
        this.Controls.Add(this.toolStrip1);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject("$this.Icon")));
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "wnd_about";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "关于";
        this.Load += new System.EventHandler(this.wnd_about_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wnd_about_KeyDown);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
