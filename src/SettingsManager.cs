using System.Windows.Forms;

/// <summary>
/// Holds the user options kept in the XML file at Context().GetSettingsPath(), all under the
/// one section set in the constructor. Each option is a pair of overloaded getter and setter
/// methods.
/// </summary>
internal sealed class SettingsManager
{
    #region Properties
    #region Context
    private UpdateManager context;
    public UpdateManager Context()
    {
        return context;
    }
    public void Context(UpdateManager context)
    {
        this.context = context;
    }
    #endregion

    #region ShowHeader
    private bool showHeader;
    public bool ShowHeader()
    {
        return showHeader;
    }
    public void ShowHeader(bool showHeader)
    {
        this.showHeader = showHeader;
    }
    #endregion
    #region ServerName
    private string serverName;
    public string ServerName()
    {
        return serverName;
    }
    public void ServerName(string serverName)
    {
        this.serverName = serverName;
    }
    #endregion
    #region UseSsl
    private bool useSsl;
    public bool UseSsl()
    {
        return useSsl;
    }
    public void UseSsl(bool useSsl)
    {
        this.useSsl = useSsl;
    }
    #endregion
    #region Compress
    private bool compress;
    public bool Compress()
    {
        return compress;
    }
    public void Compress(bool compress)
    {
        this.compress = compress;
    }
    #endregion
    #region UserName
    private string userName;
    public string UserName()
    {
        return userName;
    }
    public void UserName(string userName)
    {
        this.userName = userName;
    }
    #endregion
    #region RememberLogin
    private bool rememberLogin;
    public bool RememberLogin()
    {
        return rememberLogin;
    }
    public void RememberLogin(bool rememberLogin)
    {
        this.rememberLogin = rememberLogin;
    }
    #endregion
    #region AutoSave
    private bool autoSave;
    public bool AutoSave()
    {
        return autoSave;
    }
    public void AutoSave(bool autoSave)
    {
        this.autoSave = autoSave;
    }
    #endregion
    #region ShowTooltips
    private bool showTooltips;
    public bool ShowTooltips()
    {
        return showTooltips;
    }
    public void ShowTooltips(bool showTooltips)
    {
        this.showTooltips = showTooltips;
    }
    #endregion
    #region ThemeChoice
    private CalcMode themeChoice;
    public CalcMode ThemeChoice()
    {
        return themeChoice;
    }
    public void ThemeChoice(CalcMode themeChoice)
    {
        this.themeChoice = themeChoice;
    }
    #endregion
    #region ViewMode
    private LookupMode viewMode;
    public LookupMode ViewMode()
    {
        return viewMode;
    }
    public void ViewMode(LookupMode viewMode)
    {
        this.viewMode = viewMode;
    }
    #endregion
    #region ExportFormat
    private ExportFormat exportFormat;
    public ExportFormat ExportFormat()
    {
        return exportFormat;
    }
    public void ExportFormat(ExportFormat exportFormat)
    {
        this.exportFormat = exportFormat;
    }
    #endregion

    #region Verbose
    private bool verbose;
    public bool Verbose()
    {
        return verbose;
    }
    public void Verbose(bool verbose)
    {
        this.verbose = verbose;
    }
    #endregion
    #endregion
    private string section = string.Empty;
    public SettingsManager(UpdateManager context)
    {
        Context(context);
        // The section name is fixed once here. LoadSettings and SaveSettings both rely on it, so a
        // later change in the settings of the context does not move the section.
        section = StringResources.ani(2062127282) + Context().GetSettings().yp();
    }
    /// <summary>
    /// Returns true only after OK is pressed and the save reports success. Cancel writes nothing to
    /// the file.
    /// </summary>
    public bool ShowSettingsDialog(Form parent)
    {
        bool retcode = false;
        // recupero parametri
        if (!LoadSettings())
            return retcode;
        // visualizzazione dialog
        using (SettingsDialog dialog = new SettingsDialog())
        {
            // The dialog receives this instance, so it works on the values just loaded.
            dialog.SetSettings(this);
            if (dialog.ShowDialog(parent) == DialogResult.OK)
            {
                retcode = SaveSettings();
            }
        }
        return retcode;
    }
    /// <summary>
    /// Defaults for missing keys: AutoSave and ShowTooltips true, ThemeChoice 1, and every other
    /// option false, empty or 0. Stored integers are cast straight to their enums. C# accepts a
    /// value that names no member.
    /// </summary>
    public bool LoadSettings()
    {
        XmlConfig config = new XmlConfig(Context().GetSettingsPath(), true);
        ShowHeader(config.GetBool(section, StringResources.ani(2062127960), false));
        UseSsl(config.GetBool(section, StringResources.ani(2062127944), false));
        ServerName(config.GetText(section, StringResources.ani(2062127991), string.Empty));
        Compress(config.GetBool(section, StringResources.ani(2062127975), false));
        RememberLogin(config.GetBool(section, StringResources.ani(2062127892), false));
        UserName(config.GetText(section, StringResources.ani(2062127872), string.Empty));
        AutoSave(config.GetBool(section, StringResources.ani(2062127921), true));
        ShowTooltips(config.GetBool(section, StringResources.ani(2062128090), true));
        ThemeChoice((CalcMode)config.GetInt(section, StringResources.ani(2062128073), 1));
        ViewMode((LookupMode)config.GetInt(section, StringResources.ani(2062129973), 0));
        ExportFormat((ExportFormat)config.GetInt(section, StringResources.ani(2062128118), 0));
        Verbose(config.GetBool(section, StringResources.ani(2062128025), false));
        // Load never calls Save, so reading leaves the file as it was.
        config.Close();
        return true;
    }
    /// <summary>
    /// Must use exactly the same section and keys as LoadSettings, or saved values will not be read
    /// back. Save runs after all twelve values are set and before Close.
    /// </summary>
    public bool SaveSettings()
    {
        XmlConfig config = new XmlConfig(Context().GetSettingsPath(), true);
        config.SetBool(section, StringResources.ani(2062127960), ShowHeader(), false);
        config.SetBool(section, StringResources.ani(2062127944), UseSsl(), false);
        config.SetText(section, StringResources.ani(2062127991), ServerName(), false);
        config.SetBool(section, StringResources.ani(2062127975), Compress(), false);
        config.SetBool(section, StringResources.ani(2062127892), RememberLogin(), false);
        config.SetText(section, StringResources.ani(2062127872), UserName(), false);
        config.SetBool(section, StringResources.ani(2062127921), AutoSave(), false);
        config.SetBool(section, StringResources.ani(2062128090), ShowTooltips(), false);
        // Enums are stored as their integer value, so renumbering a member changes the meaning of
        // files already saved.
        config.SetInt(section, StringResources.ani(2062128073), (int)ThemeChoice(), false);
        config.SetInt(section, StringResources.ani(2062129973), (int)ViewMode(), false);
        config.SetInt(section, StringResources.ani(2062128118), (int)ExportFormat(), false);
        config.SetBool(section, StringResources.ani(2062128025), Verbose(), false);
        config.Save();
        config.Close();
        return true;
    }
}
