/*
 * Drives startup for a Windows Forms tool. It reads command-line values into an AppSettings
 * instance, derives folder keys and display names, opens a native data engine and checks that the
 * given user exists. It then loads configuration and, when a stored marker differs from the
 * installed one, merges report rows from an XML table. Feedback goes through a progress form,
 * toolbar items set from outside, and message boxes, with Application.DoEvents pumping messages on
 * the calling thread. Initialize must run before LoadConfig and before AppSettings.Begin or Flush,
 * because it creates the native wrapper and the connection those calls use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

internal sealed partial class UpdateManager
{
    /// <summary>
    /// The progress form gets this manager as its owner. Settings and the log list are created here
    /// so their getters never return null. The toolbar items, panel and config loader stay null
    /// until their setters run.
    /// </summary>
    public UpdateManager()
    {
        this.progressForm = new ProgressForm(this);
        this.SetSettings(new AppSettings());
        this.SetLogMessages(new List<string>());
    }


    #region "Private fields"

    private ActionCallback closeCallback;
    private ProgressForm progressForm;
    /// <summary>
    /// Set by Initialize from whether a marker file exists in the application folder.
    /// SynchronizeConfig reads it to decide whether the report repository allows design.
    /// </summary>
    private bool silent;
    private bool cancelRequested;
    private AppSettings settings;
    private ToolStripProgressBar progressBar = null;
    private ToolStripLabel statusLabel = null;
    private ToolStripLabel detailLabel = null;
    private Panel messagePanel = null;
    private ToolStrip toolbar = null;
    private ConfigLoader configLoader;
    /// <summary>
    /// TryLoadRelease fills this field, progressValue, lastCheckTime and cancelled with the serial
    /// key, status, expiry date and feature flag from LicenseManager, but only when its dialog
    /// succeeds.
    /// </summary>
    private string statusText;
    private int progressValue = default;
    private DateTime lastCheckTime;
    private bool cancelled = false;
    private List<string> logMessages;

    #endregion

    #region "ToolStripItems functions"

    public ActionCallback GetCloseCallback() => closeCallback;
    public void SetCloseCallback(ActionCallback value) => closeCallback = value;

    /// <summary>
    /// AddTrailingSeparator lets callers append a file name directly, as GetHelpFilePath and
    /// GetLocalConfigPath do.
    /// </summary>
    public string GetAppDirectory() => QueryContainer.RecordQueries.AddTrailingSeparator(AppDomain.CurrentDomain.BaseDirectory);
    public string GetTempDirectory() => QueryContainer.RecordQueries.AddTrailingSeparator(Path.GetTempPath()) + StringResources.ani(2062144361);

    /// <summary>
    /// GetFolder comes from Initialize, so this path and BuildTitle are only meaningful after
    /// Initialize has succeeded.
    /// </summary>
    public string GetSettingsPath() => GetSettings().GetFolder() + StringResources.ani(2062144315);
    public string GetReportFilePath() => string.Format(StringResources.ani(2062144292), GetSettings().GetRootFolder());
    public string BuildTitle()
    {
        return string.Format(StringResources.ani(2062144461), GetSettings().GetFolder(), GetSettings().GetSafeName());
    }

    public string GetCommonDataPath() => QueryContainer.RecordQueries.AddTrailingSeparator(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)) + StringResources.ani(2062144497);

    public string GetInstalledExePath() => string.Format(StringResources.ani(2062144394), GetAppDirectory());
    public string GetHelpFilePath() => GetAppDirectory() + StringResources.ani(2062144430);
    public string GetLocalConfigPath() => GetAppDirectory() + StringResources.ani(2062144093);

    public bool IsSilent() => this.silent;
    public void SetSilent(bool value) => this.silent = value;
    public bool IsCancelRequested() => this.cancelRequested;
    public void SetCancelRequested(bool value) => this.cancelRequested = value;

    public string GetProductVersion() => Application.ProductVersion;

    public string GetVersionShort()
    {
        var versionFields = Application.ProductVersion.Split('.');
        return string.Format(StringResources.ani(2062144074), versionFields[0], versionFields[1], versionFields[2]);
    }

    public DateTime GetReleaseDate() => new DateTime(2026, 7, 31);
    public string GetProductName() => StringResources.ani(2062154853);

    public AppSettings GetSettings() => this.settings;
    public void SetSettings(AppSettings value) => this.settings = value;

    public ToolStripProgressBar GetProgressBar()
    {
        return this.progressBar;
    }

    public void SetProgressBar(ToolStripProgressBar value)
    {
        this.progressBar = value;
    }

    public ToolStripLabel GetStatusLabel()
    {
        return this.statusLabel;
    }

    public void SetStatusLabel(ToolStripLabel value)
    {
        this.statusLabel = value;
    }

    public ToolStripLabel GetDetailLabel()
    {
        return this.detailLabel;
    }

    public void SetDetailLabel(ToolStripLabel value)
    {
        this.detailLabel = value;
    }

    public Panel GetMessagePanel()
    {
        return this.messagePanel;
    }

    public void SetMessagePanel(Panel value)
    {
        this.messagePanel = value;
    }

    public ToolStrip GetToolbar()
    {
        return this.toolbar;
    }

    public void SetToolbar(ToolStrip value)
    {
        this.toolbar = value;
    }

    public ConfigLoader GetConfigLoader() => this.configLoader;
    public void SetConfigLoader(ConfigLoader value) => this.configLoader = value;

    public string GetStatusText() => this.statusText;
    public void SetStatusText(string value) => this.statusText = value;

    public int GetProgressValue() => this.progressValue;
    public void SetProgressValue(int value) => this.progressValue = value;

    public DateTime GetLastCheckTime() => this.lastCheckTime;
    public void SetLastCheckTime(DateTime value) => this.lastCheckTime = value;

    public bool IsCancelled()
    {
        return this.cancelled;
    }

    public void SetCancelled(bool value)
    {
        this.cancelled = value;
    }

    public List<string> GetLogMessages() => this.logMessages;
    public void SetLogMessages(List<string> value) => this.logMessages = value;

    #endregion

    #region "Interface functions"

    /// <summary>
    /// Setting TopMost to true and then false, with DoEvents in between, raises the form above
    /// other windows once and then returns it to normal stacking. The second DoEvents repaints the
    /// new message and cancel button before control goes back to the caller.
    /// </summary>
    public void ShowProgress(string text, bool showCancel)
    {
        this.progressForm.Show();
        this.progressForm.TopMost = true;
        Application.DoEvents();
        this.progressForm.TopMost = false;
        this.progressForm.SetMessage(text);
        this.progressForm.SetCancelVisible(showCancel);
        Application.DoEvents();
    }
    public void HideProgress()
    {
        this.progressForm.Hide();
        Application.DoEvents();
    }

    /// <summary>
    /// The detail label, status label and progress bar must already be set through their setters.
    /// They start as null, so calling this first throws NullReferenceException.
    /// </summary>
    public void ShowStatus(string text, bool showLabel, bool showProgressBar)
    {
        this.GetDetailLabel().Text = text;
        this.GetDetailLabel().Visible = true;
        this.GetStatusLabel().Visible = showLabel;
        this.GetProgressBar().Visible = showProgressBar;
        Application.DoEvents();
    }
    public void HideStatus()
    {
        this.GetDetailLabel().Visible = false;
        this.GetStatusLabel().Visible = false;
        this.GetProgressBar().Visible = false;
        Application.DoEvents();
    }

    /// <summary>
    /// Progress is hidden first so the progress form doesn't stay on screen while the modal box
    /// waits. Every ShowInfo, ShowError and ShowWarning call goes through here.
    /// </summary>
    public DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        this.HideProgress();
        return MessageBox.Show(text, caption, buttons, icon);
    }

    public DialogResult ShowInfo(string text) => this.ShowMessage(text, StringResources.ani(2062134244), MessageBoxButtons.OK, MessageBoxIcon.Information);
    public DialogResult ShowError(string text) => this.ShowMessage(text, StringResources.ani(2062134704), MessageBoxButtons.OK, MessageBoxIcon.Error);
    public DialogResult ShowWarning(string text) => this.ShowMessage(text, this.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

    /// <summary>
    /// Returns true if the folder already exists or is created. If creation throws, it shows the
    /// exception message with the path and returns false instead of rethrowing.
    /// </summary>
    public bool EnsureDirectory(string path)
    {
        var result = false;
        if (Directory.Exists(path) == false)
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                this.ShowError(string.Format(StringResources.ani(2062144123), path, ex.Message));
                return result;
            }
        }
        result = true;
        return result;
    }

    /// <summary>
    /// A new LicenseManager is built on each call, with its data file under the common application
    /// data folder. On success, the four licence values are copied into the manager's fields. On
    /// failure, those fields keep their previous values and false is returned.
    /// </summary>
    public bool TryLoadRelease(bool isTrial, bool bypassTrial)
    {
        var result = false;
        var fwc = new LicenseManager(10887
                                        , 30
                                        , this.GetProductName(), this.GetVersionShort()
                                        , StringResources.ani(2062144192), StringResources.ani(2062144238)
                                        , QueryContainer.RecordQueries.AddTrailingSeparator(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))
                                        + StringResources.ani(2062144134));
        // When isTrial is true the registration dialog decides the result. Otherwise PromptTrial
        // decides it, with bypassTrial passed through.
        if (isTrial)
        {
            if (fwc.ShowRegistrationDialog())
            {
                this.SetStatusText(fwc.GetSerialKey());
                this.SetProgressValue(fwc.GetStatus());
                this.SetLastCheckTime(fwc.GetExpiryDate());
                this.SetCancelled(fwc.GetHasFeatureA());
                result = true;
            }
        }
        else
        {
            if (fwc.PromptTrial(bypassTrial))
            {
                this.SetStatusText(fwc.GetSerialKey());
                this.SetProgressValue(fwc.GetStatus());
                this.SetLastCheckTime(fwc.GetExpiryDate());
                this.SetCancelled(fwc.GetHasFeatureA());
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns false after showing an error at the first failing step. Settings filled before that
    /// step stay set. The steps must run in this order: the path gives the folders and keys, the
    /// native methods must be opened and attached before the wrapper is created, and the user check
    /// gates creating the connection.
    /// </summary>
    public bool Initialize()
    {
        var result = false;

        #region "Process command line params"

        // Silent mode depends only on whether the file exists, not on what it contains.
        this.SetSilent(File.Exists(string.Format(StringResources.ani(2062101839), GetAppDirectory())));

        var paramValue = string.Empty;
        // Values are read from the full Environment.CommandLine string, not from parsed arguments,
        // so a value can contain spaces as long as it sits between its markers.
        if (this.TryGetCommandLineValue(StringResources.ani(2062101880), Environment.CommandLine, out paramValue))
        {
            this.GetSettings().SetPath(QueryContainer.RecordQueries.AddTrailingSeparator(paramValue));
        }
        // Without a path no folder can be derived, so startup stops here.
        if (string.IsNullOrEmpty(this.GetSettings().GetPath()))
        {
            this.ShowError(StringResources.ani(2062101869));
            return result;
        }
        else
        {
            // The first call keeps only the parent of the last segment, which must start with the
            // first marker. The second call also requires the next segment up to start with the
            // second marker. Either call can return an empty string if its marker check fails.
            this.GetSettings().SetFolder(this.GetParentFolder(this.GetSettings().GetPath(), true));
            this.GetSettings().SetRootFolder(this.GetParentFolder(this.GetSettings().GetPath(), false));
        }
        if (this.TryGetCommandLineValue(StringResources.ani(2062101968), Environment.CommandLine, out paramValue))
        {
            this.GetSettings().SetUser(paramValue);
        }
        if (this.TryGetCommandLineValue(StringResources.ani(2062101955), Environment.CommandLine, out paramValue))
        {
            this.GetSettings().SetName(paramValue);
        }
        if (this.TryGetCommandLineValue(StringResources.ani(2062102000), Environment.CommandLine, out paramValue))
        {
            this.GetSettings().SetOutputPath(QueryContainer.RecordQueries.AddTrailingSeparator(paramValue));
        }
        if (this.TryGetCommandLineValue(StringResources.ani(2062101991), Environment.CommandLine, out paramValue))
        {
            this.GetSettings().SetLossText(paramValue);
        }
        decimal outValue;
        // The fixed separator is swapped for the current culture's number decimal separator
        // before parsing with the current culture. ToSqlLiteral writes decimals with the same
        // fixed separator.
        if (decimal.TryParse(this.GetSettings().GetLossText().Replace(StringResources.ani(2062125494), CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out outValue))
        {
            this.GetSettings().SetLoss(outValue);
        }
        else
        {
            // Also reached when no loss value was given. The parse then fails on the missing text,
            // unless Replace has already thrown on it.
            this.ShowError(StringResources.ani(2062101912));
            return result;
        }
        // Each key is the last segment of its path with every occurrence of the same resource used
        // as the decimal separator above removed. SchemaReader.SendText and DataLoader.FindByName
        // then use these keys.
        this.GetSettings().SetFolderKey(QueryContainer.RecordQueries.GetLastSegment(QueryContainer.RecordQueries.RemoveTrailingSeparator(this.GetSettings().GetFolder())).Replace(StringResources.ani(2062125494), string.Empty));
        this.GetSettings().SetPathKey(QueryContainer.RecordQueries.GetLastSegment(QueryContainer.RecordQueries.RemoveTrailingSeparator(this.GetSettings().GetPath())).Replace(StringResources.ani(2062125494), string.Empty));

        // GetName is trimmed without a null check, so a name must be supplied on the command line
        // or set in settings beforehand. A blank name falls back to a resource default.
        if (string.IsNullOrEmpty(this.GetSettings().GetName().Trim()))
        {
            this.GetSettings().SetName(StringResources.ani(2062101569));
        }
        // XmlConvert.EncodeName escapes characters that aren't valid in an XML name. The safe name
        // replaces file-name characters with underscores and is used by BuildTitle.
        this.GetSettings().SetEncodedName(XmlConvert.EncodeName(this.GetSettings().GetName()));
        this.GetSettings().SetSafeName(this.EscapeChars(this.GetSettings().GetName(), '_'));

        this.GetSettings().SetNativeMethods(new NativeMethods());
        var envFile = string.Format(StringResources.ani(2062101619), GetAppDirectory());
        var envPassword = StringResources.ani(2062101528);
        // The engine file is opened for decryption with a fixed password from resources. It is
        // then attached to the root folder, which the second GetParentFolder call produced.
        this.GetSettings().GetNativeMethods().Open(envFile, envPassword, NativeMethods.DatabaseMode.Decrypt);
        this.GetSettings().GetNativeMethods().Attach(this.GetSettings().GetRootFolder());
        this.GetSettings().SetNativeWrapper(this.GetSettings().GetNativeMethods().CreateNativeWrapper());
        // The wrapper is marked open and reset before the user check, following the same sequence
        // the connection uses below.
        this.GetSettings().GetNativeWrapper().isOpen = true;
        this.GetSettings().GetNativeWrapper().Reset();
        // An unknown user stops startup before any connection is created.
        if (!this.GetSettings().GetNativeWrapper().CheckExists(this.GetSettings().GetUser()))
        {
            this.ShowError(StringResources.ani(2062101515));
            return result;
        }

        this.GetSettings().SetConnection(this.GetSettings().GetNativeMethods().CreateSchemaReader());
        this.GetSettings().GetConnection().SendText(this.GetSettings().GetFolderKey());
        this.GetSettings().GetConnection().isOpen = true;
        this.GetSettings().GetConnection().Reset();
        // The booking info is looked up by the path key on the connection that just received the
        // folder key.
        this.GetSettings().SetBookingInfo(DataLoader.FindByName(this.GetSettings().GetConnection(), this.GetSettings().GetPathKey()));
        // Both values come from one section and fall back to an empty string when the key is
        // missing.
        var fieldReader = new FieldReader(this.GetSettings().GetConnection(), StringResources.ani(2062101682), 0);
        this.GetSettings().SetGenMod(fieldReader.ReadText(StringResources.ani(2062101671), StringResources.ani(2062102340), string.Empty));
        this.GetSettings().SetQueryParm(fieldReader.ReadText(StringResources.ani(2062101671), StringResources.ani(2062102385), string.Empty));

        #endregion

        result = true;
        return result;
    }

    /// <summary>
    /// Returns true without changing anything when the installed and stored marker values match.
    /// Otherwise it rebuilds report rows and records the installed value. A missing file,
    /// unreadable XML or failed merge shows an error and returns false, leaving the stored value
    /// unchanged so the next call tries again.
    /// </summary>
    public bool SynchronizeConfig()
    {
        var result = false;
        if (!File.Exists(this.GetInstalledExePath()))
        {
            this.ShowError(string.Format(string.Format(StringResources.ani(2062102370), this.GetInstalledExePath())));
            return result;
        }

        IniFile iniFile;
        string installedValue;
        var storedValue = string.Empty;

        #region "Verify local MnCurrentQuery version"

        // The same section and key are read from both the installed file and the common data file.
        // A missing value reads as an empty string, so two missing values count as a match.
        iniFile = new IniFile(this.GetInstalledExePath());
        installedValue = iniFile.ReadString(StringResources.ani(2062102431), StringResources.ani(2062102417), string.Empty);
        iniFile = new IniFile(this.GetCommonDataPath());
        storedValue = iniFile.ReadString(StringResources.ani(2062102431), StringResources.ani(2062102417), string.Empty);
        if (installedValue == storedValue)
        {
            result = true;
            return result;
        }

        #endregion

        // The XML table sits in the local config folder next to the program.
        var mnCurrentQueryDataTablePath = string.Format(StringResources.ani(2062102404), this.GetLocalConfigPath());
        if (!File.Exists(mnCurrentQueryDataTablePath))
        {
            this.ShowError(string.Format(string.Format(StringResources.ani(2062102370), mnCurrentQueryDataTablePath)));
            return result;
        }

        var mnCurrentQueryData = new DataTable(StringResources.ani(2062134149));
        try
        {
            mnCurrentQueryData.ReadXml(mnCurrentQueryDataTablePath);
        }
        catch (Exception ex)
        {
            this.ShowError(string.Format(string.Format(StringResources.ani(2062134692), mnCurrentQueryDataTablePath, ex.Message), new object[0]));
            return result;
        }

        #region "Create MnCurrentQuery"

        // AllowDesign follows silent mode, which Initialize set from the marker file.
        var mnCurrentQuery = new ReportRepository(0, null, this.GetAppDirectory(), this.GetReportFilePath(), true);
        mnCurrentQuery.SetAllowDesign(this.IsSilent());
        if (!mnCurrentQuery.MergeReportRows(mnCurrentQueryData))
        {
            this.ShowError(string.Format(string.Format(StringResources.ani(2062102449), mnCurrentQuery.GetErrorMessage())));
            // Designer settings are restored on both the failure and success paths, so the
            // repository is always returned to its earlier state.
            mnCurrentQuery.RestoreDesignerSettings();
            return result;
        }
        mnCurrentQuery.RestoreDesignerSettings();

        #endregion

        // The installed value is written only after a successful merge, so the next run takes the
        // early return at the comparison above.
        iniFile = new IniFile(this.GetCommonDataPath());
        iniFile.WriteString(StringResources.ani(2062102431), StringResources.ani(2062102417), installedValue);
        result = true;
        return result;
    }

    /// <summary>
    /// Depends on Initialize having created the native wrapper. The loader is stored before
    /// loading, so its Title is available for the error message.
    /// </summary>
    public bool LoadConfig()
    {
        var result = false;
        this.SetConfigLoader(new ConfigLoader(this.GetSettings().GetNativeWrapper()));
        result = this.GetConfigLoader().LoadSettings();
        if (result == false)
        {
            this.ShowError(string.Format(StringResources.ani(2062102016), this.GetConfigLoader().Title()));
        }
        return result;
    }

    #endregion

    /// <summary>
    /// Replaces each character whose one-character string is in the resource list with replaceChar
    /// and keeps all others. Null or empty input is returned unchanged. Entries longer than one
    /// character could never match, because each input character is compared as a single-character
    /// string.
    /// </summary>
    public string EscapeChars(string fileName, char replaceChar)
    {
        string result = fileName;

        if (string.IsNullOrEmpty(fileName)) return result;

        var sb = new StringBuilder();
        var chars = new List<string>
        {
            StringResources.ani(2062102255),
            StringResources.ani(2062130372),
            StringResources.ani(2062130380),
            StringResources.ani(2062137166),
            StringResources.ani(2062102247),
            StringResources.ani(2062102175),
            StringResources.ani(2062137102),
            StringResources.ani(2062137151),
            StringResources.ani(2062102167)
        };
        for (var i = 0; i < fileName.Length; i++)
        {
            if (chars.Contains(fileName[i].ToString()))
            {
                sb.Append(replaceChar);
            }
            else
            {
                sb.Append(fileName[i]);
            }
        }
        result = sb.ToString();
        return result;
    }

    /// <summary>
    /// Keeps digits, dots and commas, skips any other character, and stops at the first space. For
    /// example, "12a,5 7" keeps "1", "2", ",", "5", then breaks at the space and returns "12,5".
    /// </summary>
    public string ExtractDigits(string inValue)
    {
        var result = string.Empty;
        if (string.IsNullOrEmpty(inValue)) return result;
        foreach (var ch in inValue)
        {
            var allowedChars = "0123456789.,";
            if (allowedChars.Contains(ch.ToString()))
            {
                result += ch;
                continue;
            }
            if (ch == ' ') break;
        }
        return result;
    }

    /// <summary>
    /// Returns the text between an opening and a closing marker built from sSource, with one pair
    /// of surrounding quote resources removed. If either marker is missing, it returns false and
    /// sets sValue to an empty string.
    /// </summary>
    private bool TryGetCommandLineValue(string sSource, string stringToParse, out string sValue)
    {
        var result = false;
        sValue = string.Empty;

        // Only the command line is upper-cased, not the marker, so the marker text must already be
        // upper case to be found. Indexes from the upper-cased copy are applied to the original
        // string, so the value keeps its original casing.
        var iIndex = stringToParse.ToUpper().IndexOf(string.Format(StringResources.ani(2062102159), sSource));
        if (iIndex < 0)
        {
            return result;
        }
        // Skips sSource.Length + 2 characters from where the opening marker starts, which must
        // equal the opening marker's length.
        var strSubs = stringToParse.Substring(iIndex + sSource.Length + 2);
        iIndex = strSubs.ToUpper().IndexOf(string.Format(StringResources.ani(2062102147), sSource));
        if (iIndex < 0)
        {
            return result;
        }
        // The closing marker is searched only after the opening one, so the first closing marker
        // after it ends the value.
        strSubs = strSubs.Substring(0, iIndex);
        // Only one leading and one trailing quote resource are removed, and only when both are
        // present. A value quoted on one side only is returned as is.
        if (strSubs.StartsWith(StringResources.ani(2062102175)) && strSubs.EndsWith(StringResources.ani(2062102175)))
        {
            sValue = strSubs.Substring(1, strSubs.Length - 2);
        }
        else
        {
            sValue = strSubs;
        }
        result = true;
        return result;
    }

    /// <summary>
    /// The last path segment must start with the first marker; the path up to and including the
    /// separator before it is returned. With firstLevelOnly false the same is done once more with
    /// the second marker. Any mismatch gives an empty string. With "/" as separator, "a/b/c" is cut
    /// to "a/b/" at the first level before AddTrailingSeparator is applied.
    /// </summary>
    private string GetParentFolder(string sSource, bool firstLevelOnly)
    {
        var result = string.Empty;
        if (string.IsNullOrEmpty(sSource)) return result;
        sSource = QueryContainer.RecordQueries.RemoveTrailingSeparator(sSource.Trim());
        var iPos = GetOffsetFromEnd(sSource, StringResources.ani(2062102255));
        if (iPos == -1)
        {
            return result;
        }
        // sSource.Length - iPos is where the last segment starts, so this checks only the text
        // after the last separator, ignoring case.
        if (sSource.Substring(sSource.Length - iPos).ToUpper().StartsWith(StringResources.ani(2062102198)) == false)
        {
            return result;
        }
        // Cutting at sSource.Length - iPos keeps the separator itself. With "a/b/c", iPos is 1 and
        // the result is "a/b/".
        var sValue1 = QueryContainer.RecordQueries.AddTrailingSeparator(sSource.Substring(0, sSource.Length - iPos));
        if (firstLevelOnly)
        {
            result = sValue1;
            return result;
        }
        // The trailing separator is removed again so the next search finds the separator before
        // the parent segment, not the one just kept.
        sValue1 = QueryContainer.RecordQueries.RemoveTrailingSeparator(sValue1.Trim());
        iPos = GetOffsetFromEnd(sValue1, StringResources.ani(2062102255));
        if (iPos == -1)
        {
            return result;
        }
        if (sValue1.Substring(sValue1.Length - iPos).ToUpper().StartsWith(StringResources.ani(2062101682)) == false)
        {
            return result;
        }
        var sValue2 = QueryContainer.RecordQueries.AddTrailingSeparator(sValue1.Substring(0, sValue1.Length - iPos));
        result = sValue2;
        return result;
    }

    /// <summary>
    /// Counts the characters after the last occurrence of sValue. It returns -1 for null or empty
    /// input, when sValue is absent, or when sValue isn't a single character. For "a/b/c" with "/",
    /// the last match is at index 3, so the result is 5 - 3 - 1 = 1.
    /// </summary>
    private int GetOffsetFromEnd(string sSource, string sValue)
    {
        var result = -1;
        if (string.IsNullOrEmpty(sSource)) return result;
        for (var i = sSource.Length - 1; i >= 0; i--)
        {
            if (sSource[i].ToString() == sValue)
            {
                result = sSource.Length - i - 1;
                break;
            }
        }
        return result;
    }

    internal sealed partial class AppSettings
    {
        /// <summary>
        /// All fields are filled by UpdateManager.Initialize. The native methods, wrapper and
        /// connection stay null until their steps there succeed.
        /// </summary>
        private string _mnFolder;
        private string _mnPath;
        private string _mnUser;
        private string _mnName;
        private string _mnLossText;
        private decimal _mnLoss;
        private string _mnOutputPath;
        private string _mnRootFolder;
        private string _mnEncodedName;
        private string _mnSafeName;
        private string _mnFolderKey;
        private string _mnPathKey;
        private string _queryParm;
        private string _mnGenMod;
        private NativeMethods _nativeMethods;
        private NativeWrapper _nativeWrapper;
        private SchemaReader _connection;
        private BookingInfo _bookingInfo;

        public string GetFolder() => this._mnFolder;
        public void SetFolder(string value) => this._mnFolder = value;
        public string GetPath() => this._mnPath;
        public void SetPath(string value) => this._mnPath = value;
        public string GetUser() => this._mnUser;
        public void SetUser(string value) => this._mnUser = value;
        public string GetName() => this._mnName;
        public void SetName(string value) => this._mnName = value;
        public string GetLossText() => this._mnLossText;
        public void SetLossText(string value) => this._mnLossText = value;
        public string GetOutputPath() => this._mnOutputPath;
        public void SetOutputPath(string value) => this._mnOutputPath = value;
        public string GetRootFolder() => this._mnRootFolder;
        public void SetRootFolder(string value) => this._mnRootFolder = value;
        public string GetEncodedName() => this._mnEncodedName;
        public void SetEncodedName(string value) => this._mnEncodedName = value;
        public string GetSafeName() => this._mnSafeName;
        public void SetSafeName(string value) => this._mnSafeName = value;
        public string GetFolderKey() => this._mnFolderKey;
        public void SetFolderKey(string value) => this._mnFolderKey = value;
        public string GetPathKey() => this._mnPathKey;
        public void SetPathKey(string value) => this._mnPathKey = value;
        public string GetQueryParm() => this._queryParm;
        public void SetQueryParm(string value) => this._queryParm = value;
        public string GetGenMod() => this._mnGenMod;
        public void SetGenMod(string value) => this._mnGenMod = value;
        public void SetLoss(decimal value) => this._mnLoss = value;
        public void SetNativeMethods(NativeMethods value) => this._nativeMethods = value;
        public void SetNativeWrapper(NativeWrapper value) => this._nativeWrapper = value;
        public void SetConnection(SchemaReader value) => this._connection = value;
        public void SetBookingInfo(BookingInfo value) => this._bookingInfo = value;
        public NativeMethods GetNativeMethods() => this._nativeMethods;
        public NativeWrapper GetNativeWrapper() => this._nativeWrapper;
        public SchemaReader GetConnection() => this._connection;
        public BookingInfo GetBookingInfo() => this._bookingInfo;

        /// <summary>
        /// Opens a unit of work on the engine before modal work; Flush commits it after.
        /// </summary>
        public void Begin() => this.GetConnection().Begin();

        /// <summary>
        /// Commits the open unit of work; without one it does nothing.
        /// </summary>
        public void Flush() => this.GetConnection().Flush();
    }
}
