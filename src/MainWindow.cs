/*
 * Hosts the application's main window and runs its startup, its settings and import cycle, and its
 * shutdown. When the form is first shown, StartApplication hands the toolbar, progress bar, labels
 * and content panel to the shared UpdateManager session, then runs a chain of initialization,
 * configuration, update and load steps; the first step that fails ends the process. OpenSettings
 * then shows the settings dialog and places a new ImportController inside the content panel,
 * replacing any earlier one. On close, ReleaseResources tears down the controller and the native
 * handle and deletes the files listed in the session's log messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

internal sealed class MainWindow : Form
{
  /// <summary>
  /// At most one controller exists at a time; it is created in OpenSettings and closed there, or in
  /// ReleaseResources.
  /// </summary>
  private ImportController importController;

  private System.ComponentModel.IContainer components;

  private StatusStrip statLer;

  private GradientPanel panel;

  private Panel pnlForm;

  private ToolStripStatusLabel tssStatus;

  private ToolStripProgressBar tssProgress;

  private ToolStripStatusLabel tssMessageToClient;

  private ToolStripStatusLabel tssMessageToProgrammer;

  private ToolStripStatusLabel tssUserProgram;

  private ToolStripStatusLabel tssVersion;

  private ToolStrip tsMenu;

  private GradientPanel pnlLedBar;

  private ToolStripButton tsmiExit;

  private ToolStripSeparator toolStripSeparator1;

  private ToolStripButton tsmiHelp;

  private ToolStripButton tsmiAbout;

  private ToolStripButton tsmiPanel;

  private ToolStripStatusLabel tssDateExpired;

  /// <summary>
  /// Set before InitializeComponent runs, because every handler and startup step goes through it.
  /// </summary>
  private UpdateManager session;

  public MainWindow(UpdateManager session)
  {
    SetSession(session);
    InitializeComponent();
  }

  public UpdateManager Session
  {
    get { return session; }
  }

  public void SetSession(UpdateManager session)
  {
    this.session = session;
  }

  /// <summary>
  /// The UI parts are handed to the session before Initialize so that later steps can report
  /// progress and status through them. Each step after that returns false at its first failure,
  /// leaving the toolbar disabled. Settings are flushed only when every step succeeds.
  /// </summary>
  private bool StartApplication()
  {
    bool result = false;
    Session.ShowProgress("Инициализация...", false);
    Session.SetCloseCallback(new ActionCallback(CloseApplication));
    SetToolbarEnabled(false);
    Session.SetToolbar(tsMenu);
    Session.SetProgressBar(tssProgress);
    Session.SetStatusLabel(tssMessageToClient);
    Session.SetDetailLabel(tssMessageToProgrammer);
    Session.SetMessagePanel(pnlForm);
    Session.HideStatus();
    this.Text = Session.GetProductName();
    if (!Session.Initialize())
    {
      return result;
    }
    if (!Session.EnsureDirectory(Session.GetTempDirectory()))
    {
      return result;
    }
    if (!Session.SynchronizeConfig())
    {
      return result;
    }
    if (!Session.TryLoadRelease(false, false))
    {
      return result;
    }
    Session.ShowProgress("Проверка обновлений...", false);
    // The bool passed here is true unless GetProgressValue returns 2, the same value that
    // UpdateStatusBar uses to show the expiry label.
    UpdateChecker checker = new UpdateChecker("<product-id>", Session.GetProductVersion(), Session.GetLastCheckTime(), Session.GetCommonDataPath(), Session.GetSettings().GetLossText(), Session.GetProgressValue() != 2, this, false);
    if (!checker.CheckForUpdate())
    {
      return result;
    }
    Session.ShowProgress("Загрузка данных...", false);
    if (!Session.LoadConfig())
    {
      return result;
    }
    UpdateStatusBar();
    Session.HideProgress();
    Session.GetSettings().Flush();
    result = true;
    return result;
  }

  /// <summary>
  /// If startup fails the process exits with code 1 without going through the normal close path, so
  /// ReleaseResources does not run.
  /// </summary>
  private void FormMain_Shown(object sender, EventArgs e)
  {
    if (!StartApplication())
    {
      Environment.Exit(1);
    }
    OpenSettings();
  }

  /// <summary>
  /// The expiry label appears only when GetProgressValue is 2. It becomes a clickable link once
  /// that date falls less than 30 days after today or has already passed. For example, a date 20
  /// days ahead is earlier than today plus 30, so the link is turned on.
  /// </summary>
  private void UpdateStatusBar()
  {
    if (Session.GetProgressValue() == 2)
    {
      tssDateExpired.Visible = true;
      tssDateExpired.Text = string.Format("Действует до {0}", Session.GetLastCheckTime().ToShortDateString());
      if (DateTime.Now.Date.AddDays(30d) > Session.GetLastCheckTime())
      {
        tssDateExpired.IsLink = true;
      }
    }
    tssVersion.Visible = true;
    tssVersion.Text = string.Format("Версия {0}", Session.GetVersionShort());
    tssStatus.Visible = true;
    tssStatus.Text = string.Format("{0}", Session.GetStatusText());
    Session.HideStatus();
  }

  private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
  {
    ReleaseResources();
  }

  private void CloseApplication()
  {
    Close();
  }

  /// <summary>
  /// Cleanup steps are ordered from controller to native handle to files, and each failure is
  /// swallowed. A native close that throws, or a file that cannot be deleted, does not stop the
  /// remaining files from being processed.
  /// </summary>
  private void ReleaseResources()
  {
    if (importController != null)
    {
      importController.CloseMainForm();
      importController = null;
    }
    try
    {
      Session.GetSettings().GetNativeMethods().Close();
    }
    catch
    {
    }
    foreach (string fileName in Session.GetLogMessages())
    {
      try
      {
        File.Delete(fileName);
      }
      catch
      {
      }
    }
  }

  private void ExitApplication()
  {
    CloseApplication();
  }

  private void tsmiHelp_Click(object sender, EventArgs e)
  {
    ShowHelp();
  }

  private void ShowHelp()
  {
    Help.ShowHelp(this, Session.GetHelpFilePath(), "index.htm");
  }

  /// <summary>
  /// The previous controller is closed before a new one is created, so only one form is hosted in
  /// pnlForm. Cancelling the dialog or failing to show the form closes the whole application.
  /// </summary>
  private void OpenSettings()
  {
    Session.GetSettings().Begin();
    if (importController != null)
    {
      importController.CloseMainForm();
      importController = null;
    }
    SettingsManager settings = new SettingsManager(Session);
    if (!settings.ShowSettingsDialog(this))
    {
      CloseApplication();
      return;
    }
    importController = new ImportController(Session, settings);
    if (!importController.ShowMainForm(pnlForm))
    {
      CloseApplication();
      return;
    }
    SetToolbarEnabled(true);
    UpdateStatusBar();
    Session.GetSettings().Flush();
  }

  /// <summary>
  /// DoEvents runs before and after the changes so pending messages are handled and the toolbar
  /// repaints, even while long startup work holds the UI thread.
  /// </summary>
  private void SetToolbarEnabled(bool enabled)
  {
    Application.DoEvents();
    tsmiExit.Enabled = enabled;
    tsmiHelp.Enabled = enabled;
    tsmiAbout.Enabled = enabled;
    tsmiPanel.Enabled = enabled;
    tssStatus.Visible = enabled;
    tssVersion.Visible = enabled;
    Application.DoEvents();
  }

  /// <summary>
  /// This label is set as a link; clicking it asks the session to cancel the running work.
  /// </summary>
  private void tssMessageToClient_Click(object sender, EventArgs e)
  {
    Session.SetCancelRequested(true);
  }

  private void tsmiAbout_Click(object sender, EventArgs e)
  {
    ShowAbout();
  }

  private void ShowAbout()
  {
    ItemEditorHelper editor = new ItemEditorHelper(Session);
    editor.ShowAboutDialog(this);
  }

  private void tsmiExit_Click(object sender, EventArgs e)
  {
    ExitApplication();
  }

  private void tsmiPanel_Click(object sender, EventArgs e)
  {
    ShowPanel();
  }

  private void ShowPanel()
  {
    OpenSettings();
  }

  /// <summary>
  /// The click only does something once UpdateStatusBar has turned the label into a link.
  /// </summary>
  private void tssRegisterInfo_Click(object sender, EventArgs e)
  {
    if (!tssDateExpired.IsLink)
    {
      return;
    }
    ShowLicenseInfo();
  }

  /// <summary>
  /// The message is chosen by whether today is already past the session's date or still on or
  /// before it.
  /// </summary>
  private void ShowLicenseInfo()
  {
    string message = string.Empty;
    if (DateTime.Now.Date > Session.GetLastCheckTime())
    {
      message = "Срок действия лицензии истек.";
    }
    else
    {
      message = "Срок действия лицензии скоро истекает.";
    }
    Session.ShowInfo(message);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && (this.components != null))
    {
      this.components.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Designer layout. The menu panel is docked at the top, the status strip at the bottom and
  /// pnlForm fills the rest. Shown and FormClosed are wired here to start and clean up the
  /// application.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
    this.statLer = new System.Windows.Forms.StatusStrip();
    this.tssMessageToProgrammer = new System.Windows.Forms.ToolStripStatusLabel();
    this.tssProgress = new System.Windows.Forms.ToolStripProgressBar();
    this.tssMessageToClient = new System.Windows.Forms.ToolStripStatusLabel();
    this.tssUserProgram = new System.Windows.Forms.ToolStripStatusLabel();
    this.tssDateExpired = new System.Windows.Forms.ToolStripStatusLabel();
    this.tssStatus = new System.Windows.Forms.ToolStripStatusLabel();
    this.tssVersion = new System.Windows.Forms.ToolStripStatusLabel();
    this.pnlForm = new System.Windows.Forms.Panel();
    this.panel = new GradientPanel();
    this.pnlLedBar = new GradientPanel();
    this.tsMenu = new System.Windows.Forms.ToolStrip();
    this.tsmiExit = new System.Windows.Forms.ToolStripButton();
    this.tsmiHelp = new System.Windows.Forms.ToolStripButton();
    this.tsmiAbout = new System.Windows.Forms.ToolStripButton();
    this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
    this.tsmiPanel = new System.Windows.Forms.ToolStripButton();
    this.statLer.SuspendLayout();
    this.panel.SuspendLayout();
    this.tsMenu.SuspendLayout();
    this.SuspendLayout();
    // 
    // statLer
    // 
    this.statLer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.tssMessageToProgrammer,
          this.tssProgress,
          this.tssMessageToClient,
          this.tssUserProgram,
          this.tssDateExpired,
          this.tssStatus,
          this.tssVersion});
    this.statLer.Location = new System.Drawing.Point(0, 448);
    this.statLer.Name = "statLer";
    this.statLer.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
    this.statLer.Size = new System.Drawing.Size(987, 22);
    this.statLer.SizingGrip = false;
    this.statLer.TabIndex = 2;
    this.statLer.Text = "StatusBar";
    // 
    // tssMessageToProgrammer
    // 
    this.tssMessageToProgrammer.Name = "tssMessageToProgrammer";
    this.tssMessageToProgrammer.Size = new System.Drawing.Size(25, 19);
    this.tssMessageToProgrammer.Text = "   ";
    this.tssMessageToProgrammer.Visible = false;
    // 
    // tssProgress
    // 
    this.tssProgress.Name = "tssProgress";
    this.tssProgress.Size = new System.Drawing.Size(233, 18);
    this.tssProgress.Visible = false;
    // 
    // tssMessageToClient
    // 
    this.tssMessageToClient.IsLink = true;
    this.tssMessageToClient.Name = "tssMessageToClient";
    this.tssMessageToClient.Size = new System.Drawing.Size(47, 17);
    this.tssMessageToClient.Text = "Warning";
    this.tssMessageToClient.Visible = false;
    this.tssMessageToClient.Click += new System.EventHandler(this.tssMessageToClient_Click);
    // 
    // tssUserProgram
    // 
    this.tssUserProgram.Name = "tssUserProgram";
    this.tssUserProgram.Size = new System.Drawing.Size(970, 17);
    this.tssUserProgram.Spring = true;
    // 
    // tssDateExpired
    // 
    this.tssDateExpired.BackColor = System.Drawing.SystemColors.Control;
    this.tssDateExpired.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(114)))), ((int)(((byte)(71)))));
    this.tssDateExpired.Name = "tssDateExpired";
    this.tssDateExpired.Size = new System.Drawing.Size(25, 17);
    this.tssDateExpired.Text = "   ";
    this.tssDateExpired.Visible = false;
    this.tssDateExpired.Click += new System.EventHandler(this.tssRegisterInfo_Click);
    // 
    // tssStatus
    // 
    this.tssStatus.Name = "scsPanelEmpty";
    this.tssStatus.Size = new System.Drawing.Size(25, 17);
    this.tssStatus.Text = "   ";
    this.tssStatus.Visible = false;
    // 
    // tssVersion
    // 
    this.tssVersion.Name = "tssWarning";
    this.tssVersion.Size = new System.Drawing.Size(25, 17);
    this.tssVersion.Text = "   ";
    this.tssVersion.Visible = false;
    // 
    // pnlForm
    // 
    this.pnlForm.BackColor = System.Drawing.Color.Gray;
    this.pnlForm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
    this.pnlForm.Dock = System.Windows.Forms.DockStyle.Fill;
    this.pnlForm.Location = new System.Drawing.Point(0, 64);
    this.pnlForm.Name = "pnlForm";
    this.pnlForm.Size = new System.Drawing.Size(987, 384);
    this.pnlForm.TabIndex = 4;
    // 
    // panel
    // 
    this.panel.Controls.Add(this.pnlLedBar);
    this.panel.Controls.Add(this.tsMenu);
    this.panel.Dock = System.Windows.Forms.DockStyle.Top;
    this.panel.EndColor = System.Drawing.SystemColors.Control;
    this.panel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
    this.panel.StartColor = System.Drawing.SystemColors.Control;
    this.panel.Location = new System.Drawing.Point(0, 0);
    this.panel.Name = "panel";
    this.panel.Size = new System.Drawing.Size(987, 64);
    this.panel.TabIndex = 3;
    // 
    // pnlLedBar
    // 
    this.pnlLedBar.Dock = System.Windows.Forms.DockStyle.Fill;
    this.pnlLedBar.EndColor = System.Drawing.Color.White;
    this.pnlLedBar.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
    this.pnlLedBar.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(192)))));
    this.pnlLedBar.Location = new System.Drawing.Point(0, 54);
    this.pnlLedBar.Name = "pnlLedBar";
    this.pnlLedBar.Size = new System.Drawing.Size(987, 10);
    this.pnlLedBar.TabIndex = 4;
    // 
    // tsMenu
    // 
    this.tsMenu.BackColor = System.Drawing.Color.White;
    this.tsMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
    this.tsMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
    this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
          this.tsmiExit,
          this.tsmiHelp,
          this.tsmiAbout,
          this.toolStripSeparator1,
          this.tsmiPanel});
    this.tsMenu.Location = new System.Drawing.Point(0, 0);
    this.tsMenu.Name = "tsMenu";
    this.tsMenu.ShowItemToolTips = false;
    this.tsMenu.Size = new System.Drawing.Size(987, 54);
    this.tsMenu.TabIndex = 3;
    // 
    // tsmiExit
    // 
    this.tsmiExit.BackColor = System.Drawing.Color.White;
    this.tsmiExit.Image = ((System.Drawing.Image)(resources.GetObject("tsmiEditFind.Image")));
    this.tsmiExit.ImageTransparentColor = System.Drawing.Color.Magenta;
    this.tsmiExit.Name = "tsmiEditFind";
    this.tsmiExit.Size = new System.Drawing.Size(41, 51);
    this.tsmiExit.Text = "Выход";
    this.tsmiExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
    this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
    // 
    // tsmiHelp
    // 
    this.tsmiHelp.BackColor = System.Drawing.Color.White;
    this.tsmiHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsmiHelp.Image")));
    this.tsmiHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
    this.tsmiHelp.Name = "tsmiHelp";
    this.tsmiHelp.Size = new System.Drawing.Size(65, 51);
    this.tsmiHelp.Text = "Помощь";
    this.tsmiHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
    this.tsmiHelp.Click += new System.EventHandler(this.tsmiHelp_Click);
    // 
    // tsmiAbout
    // 
    this.tsmiAbout.BackColor = System.Drawing.Color.White;
    this.tsmiAbout.Image = ((System.Drawing.Image)(resources.GetObject("tsmiEditFindNext.Image")));
    this.tsmiAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
    this.tsmiAbout.Name = "tsmiEditFindNext";
    this.tsmiAbout.Size = new System.Drawing.Size(63, 51);
    this.tsmiAbout.Text = "Обзор";
    this.tsmiAbout.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
    this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
    // 
    // toolStripSeparator1
    // 
    this.toolStripSeparator1.Name = "toolStripSeparator1";
    this.toolStripSeparator1.Size = new System.Drawing.Size(6, 54);
    // 
    // tsmiPanel
    // 
    this.tsmiPanel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
    this.tsmiPanel.BackColor = System.Drawing.Color.White;
    this.tsmiPanel.Image = ((System.Drawing.Image)(resources.GetObject("tsmiFileInsertFromFile.Image")));
    this.tsmiPanel.ImageTransparentColor = System.Drawing.Color.Magenta;
    this.tsmiPanel.Name = "tsmiFileInsertFromFile";
    this.tsmiPanel.Size = new System.Drawing.Size(79, 51);
    this.tsmiPanel.Text = "Панель";
    this.tsmiPanel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
    this.tsmiPanel.Click += new System.EventHandler(this.tsmiPanel_Click);
    // 
    // FormMain
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(987, 470);
    this.Controls.Add(this.pnlForm);
    this.Controls.Add(this.panel);
    this.Controls.Add(this.statLer);
    this.Font = new System.Drawing.Font("Tahoma", 9F);
    this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
    this.Name = "FormMain";
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "Genetics Lobster";
    this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
    this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
    this.Shown += new System.EventHandler(this.FormMain_Shown);
    this.statLer.ResumeLayout(false);
    this.statLer.PerformLayout();
    this.panel.ResumeLayout(false);
    this.panel.PerformLayout();
    this.tsMenu.ResumeLayout(false);
    this.tsMenu.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
