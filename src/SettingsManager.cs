/*
 * Loads, edits and saves a fixed set of report and calculation options for one UpdateManager
 * context through an XmlConfig file. The section name joins a resource prefix with the settings'
 * encoded name, so each encoded name keeps its own group of keys in the same file.
 * ShowSettingsDialog loads the stored values, hands this object to a SettingsDialog that reads and
 * changes its fields, and saves only when the dialog returns OK. LoadSettings and SaveSettings use
 * the same resource key for each option, so a key must be changed in both together. Until
 * LoadSettings runs, the fields hold C# defaults: false, null and 0.
 */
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
    /// <summary>
    /// The constructor dereferences this at once for the encoded name, and every load and save
    /// reads the settings path from it, so it must not be null.
    /// </summary>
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

    #region UsePages
    private bool usePages;
    public bool UsePages()
    {
        return usePages;
    }
    public void UsePages(bool usePages)
    {
        this.usePages = usePages;
    }
    #endregion
    #region PageIds
    /// <summary>
    /// Stored and returned as plain text; nothing here parses or checks the ids. LoadSettings sets
    /// it to an empty string when the key is missing.
    /// </summary>
    private string pageIds;
    public string PageIds()
    {
        return pageIds;
    }
    public void PageIds(string pageIds)
    {
        this.pageIds = pageIds;
    }
    #endregion
    #region ExcludePages
    private bool excludePages;
    public bool ExcludePages()
    {
        return excludePages;
    }
    public void ExcludePages(bool excludePages)
    {
        this.excludePages = excludePages;
    }
    #endregion
    #region UseOptions
    private bool useOptions;
    public bool UseOptions()
    {
        return useOptions;
    }
    public void UseOptions(bool useOptions)
    {
        this.useOptions = useOptions;
    }
    #endregion
    #region OptionIds
    private string optionIds;
    public string OptionIds()
    {
        return optionIds;
    }
    public void OptionIds(string optionIds)
    {
        this.optionIds = optionIds;
    }
    #endregion
    #region ExcludeOptions
    private bool excludeOptions;
    public bool ExcludeOptions()
    {
        return excludeOptions;
    }
    public void ExcludeOptions(bool excludeOptions)
    {
        this.excludeOptions = excludeOptions;
    }
    #endregion
    #region SubtractGuardaGratis
    /// <summary>
    /// Before LoadSettings runs this field is false, although a missing key loads as true. Read it
    /// after loading.
    /// </summary>
    private bool subtractGuardaGratis;
    public bool SubtractGuardaGratis()
    {
        return subtractGuardaGratis;
    }
    public void SubtractGuardaGratis(bool subtractGuardaGratis)
    {
        this.subtractGuardaGratis = subtractGuardaGratis;
    }
    #endregion
    #region AddBonusPrevisao
    private bool addBonusPrevisao;
    public bool AddBonusPrevisao()
    {
        return addBonusPrevisao;
    }
    public void AddBonusPrevisao(bool addBonusPrevisao)
    {
        this.addBonusPrevisao = addBonusPrevisao;
    }
    #endregion
    #region CalculationMode
    private CalcMode calculationMode;
    public CalcMode CalculationMode()
    {
        return calculationMode;
    }
    public void CalculationMode(CalcMode calculationMode)
    {
        this.calculationMode = calculationMode;
    }
    #endregion
    #region DrawLookup
    private LookupMode drawLookup;
    public LookupMode DrawLookup()
    {
        return drawLookup;
    }
    public void DrawLookup(LookupMode drawLookup)
    {
        this.drawLookup = drawLookup;
    }
    #endregion
    #region DateField
    private ExportFormat dateField;
    public ExportFormat DateField()
    {
        return dateField;
    }
    public void DateField(ExportFormat dateField)
    {
        this.dateField = dateField;
    }
    #endregion

    #region UseReducaoGravarMinimo
    private bool useReducaoGravarMinimo;
    public bool UseReducaoGravarMinimo()
    {
        return useReducaoGravarMinimo;
    }
    public void UseReducaoGravarMinimo(bool useReducaoGravarMinimo)
    {
        this.useReducaoGravarMinimo = useReducaoGravarMinimo;
    }
    #endregion
    #endregion
    /// <summary>
    /// The empty value lasts only until the constructor replaces it.
    /// </summary>
    private string section = string.Empty;
    public SettingsManager(UpdateManager context)
    {
        Context(context);
        // The encoded name is read once here, so a later change to it does not move this object's
        // section.
        section = StringResources.ani(2062127282) + Context().GetSettings().GetEncodedName();
    }
    /// <summary>
    /// Returns true only when the user confirms and the save returns true. The dialog works on this
    /// object directly, so any values it writes before a cancel stay in memory, unsaved, until the
    /// next LoadSettings.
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
            dialog.SetSettings(this);
            if (dialog.ShowDialog(parent) == DialogResult.OK)
            {
                retcode = SaveSettings();
            }
        }
        return retcode;
    }
    /// <summary>
    /// Defaults for missing keys: SubtractGuardaGratis and AddBonusPrevisao true, CalculationMode 1, and every other
    /// option false, empty or 0. Stored integers are cast straight to their enums. C# accepts a
    /// value that names no member.
    /// </summary>
    public bool LoadSettings()
    {
        // Each call opens its own XmlConfig and closes it before returning; no handle is kept
        // between loads and saves.
        XmlConfig config = new XmlConfig(Context().GetSettingsPath(), true);
        UsePages(config.GetBool(section, StringResources.ani(2062127960), false));
        ExcludePages(config.GetBool(section, StringResources.ani(2062127944), false));
        PageIds(config.GetText(section, StringResources.ani(2062127991), string.Empty));
        UseOptions(config.GetBool(section, StringResources.ani(2062127975), false));
        ExcludeOptions(config.GetBool(section, StringResources.ani(2062127892), false));
        OptionIds(config.GetText(section, StringResources.ani(2062127872), string.Empty));
        SubtractGuardaGratis(config.GetBool(section, StringResources.ani(2062127921), true));
        AddBonusPrevisao(config.GetBool(section, StringResources.ani(2062128090), true));
        // Stored integers round-trip through the (int) casts in SaveSettings. Renumbering
        // CalcMode, LookupMode or ExportFormat members would change what values already stored in
        // the file mean.
        CalculationMode((CalcMode)config.GetInt(section, StringResources.ani(2062128073), 1));
        DrawLookup((LookupMode)config.GetInt(section, StringResources.ani(2062129973), 0));
        DateField((ExportFormat)config.GetInt(section, StringResources.ani(2062128118), 0));
        UseReducaoGravarMinimo(config.GetBool(section, StringResources.ani(2062128025), false));
        config.Close();
        return true;
    }
    /// <summary>
    /// Writes every option each time, changed or not, under the same keys LoadSettings reads.
    /// </summary>
    public bool SaveSettings()
    {
        XmlConfig config = new XmlConfig(Context().GetSettingsPath(), true);
        config.SetBool(section, StringResources.ani(2062127960), UsePages(), false);
        config.SetBool(section, StringResources.ani(2062127944), ExcludePages(), false);
        config.SetText(section, StringResources.ani(2062127991), PageIds(), false);
        config.SetBool(section, StringResources.ani(2062127975), UseOptions(), false);
        config.SetBool(section, StringResources.ani(2062127892), ExcludeOptions(), false);
        config.SetText(section, StringResources.ani(2062127872), OptionIds(), false);
        config.SetBool(section, StringResources.ani(2062127921), SubtractGuardaGratis(), false);
        config.SetBool(section, StringResources.ani(2062128090), AddBonusPrevisao(), false);
        // Enums are stored as their integer values. For example, a CalculationMode of 1 is written
        // as 1 and read back through the cast in LoadSettings.
        config.SetInt(section, StringResources.ani(2062128073), (int)CalculationMode(), false);
        config.SetInt(section, StringResources.ani(2062129973), (int)DrawLookup(), false);
        config.SetInt(section, StringResources.ani(2062128118), (int)DateField(), false);
        config.SetBool(section, StringResources.ani(2062128025), UseReducaoGravarMinimo(), false);
        // Save runs before Close, while LoadSettings only closes because it writes nothing.
        config.Save();
        config.Close();
        return true;
    }
}
