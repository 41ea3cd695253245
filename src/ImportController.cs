/*
 * ShowMainForm drives an import. PrepareImport reads every remote record through LoadRecords,
 * which filters each with IsAccepted and passes the survivors to ImportRecord, and the results are
 * then shown in an embedded MainForm. ImportRecord keeps only records whose owed value is below a
 * mode-dependent threshold and that match a user row, a PDV row and a card row. It then links the
 * new item to a draw row and a page row, each found or created on demand. The constructor builds
 * the three tables once in one DataSet, and ClearTables only empties them. Progress, status and
 * cancellation go through the host, and Application.DoEvents calls let the UI react while the load
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

/// <summary>
/// Imports remote records into three in-memory tables: the draws (one row per contest), the pages
/// (one row per draw and source pair) and the items (one row per subscriber needing a top-up).
/// </summary>
internal sealed class ImportController
{
	/// <summary>
	/// Tables are created here, so GetDataSet returns a populated DataSet from construction on
	/// unless SetDataSet is later given something else.
	/// </summary>
	public ImportController(UpdateManager host, SettingsManager settings)
		{
		SetHost(host);

		SetSettings(settings);

		CreateTables();

		}
	public UpdateManager GetHost() => host;

	public void SetHost(UpdateManager value) => host = value;

	public SettingsManager GetSettings() => settings;

	public void SetSettings(SettingsManager value) => settings = value;

	public DataSet GetDataSet() => dataSet;

	public void SetDataSet(DataSet value) => dataSet = value;

	/// <summary>
	/// Returns false only when PrepareImport fails, which happens only on a cancelled load; no form
	/// is created then. On success the form is placed inside container as a docked child instead of
	/// opening as its own window.
	/// </summary>
	public bool ShowMainForm(Control container) 
	{
		bool result = default;
		// Reset before loading, since LoadRecords stops and reports failure as soon as this flag
		// is set.
		GetHost().SetCancelRequested(false);

		if (!PrepareImport())
		{
			GetHost().HideStatus();
			GetHost().GetMessagePanel().BackgroundImage = null;
			return result;
		}

		GetHost().HideStatus();
		GetHost().GetMessagePanel().BackgroundImage = null;
		GetHost().ShowProgress("Moldura não Encontrada!", false);

		mainForm = new MainForm();
		mainForm.SetContext(this);
		// TopLevel must be false before Parent is assigned, because WinForms does not allow a
		// top-level form to be added to another control.
		mainForm.TopLevel = false;
		mainForm.Parent = container;
		mainForm.FormBorderStyle = FormBorderStyle.None;
		mainForm.Dock = DockStyle.Fill;
		// Processes pending window messages, such as layout and paint for the newly docked form,
		// before InitializeGrids fills it.
		Application.DoEvents();

		mainForm.InitializeGrids();
		mainForm.Show();

		GetHost().HideProgress();
		result = true;
		return result;
	}

	/// <summary>
	/// Does nothing when no form is shown. Clearing the field makes a second call a no-op and lets
	/// a later ShowMainForm create a fresh form.
	/// </summary>
	public void CloseMainForm()
	{

		if (mainForm != null)
		{
			mainForm.Close();
			mainForm.Dispose();

			mainForm = null;
		}
	}

	/// <summary>
	/// Returns false only if LoadRecords is cancelled. The host's progress value is read only after
	/// the load. When it is 1, or when it is 2 and the counter call returns false, all three tables
	/// are emptied, but true is still returned, so the main form opens with empty grids.
	/// </summary>
	public bool PrepareImport()
	{
		bool result = default;
		GetHost().ShowStatus("Lendo Interpretação do Espelho....", true, true);
		GetHost().GetMessagePanel().BackgroundImage = LocalizedStrings.GetBitmap();

		if (!LoadRecords())
		{
			GetHost().HideProgress();
			return result;
		}

		GetHost().HideProgress();

		bool clearData = false;

		if (GetHost().GetProgressValue() == 1)
		{
			clearData = true;
			GetHost().ShowInfo("Aguarde Finalização do Processo.....");
		}

        // Because && short-circuits, the usage counter is incremented only when the progress value
        // is 2.
        if (GetHost().GetProgressValue() == 2 && !Validation.IncrementUsageCounter(GetHost().GetStatusText(), QueryContainer.RecordQueries.AddTrailingSeparator(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)) + "\\Melronix\\Lotofacil\\0085\\mene.r3", 30))
		{
			clearData = true;
		}

		// Removes rows but keeps every table and column, so the layout CreateTables built stays in
		// place for later loads.
		if (clearData)
            ClearTables();

        result = true;
		return result;

	}

	/// <summary>
	/// Returns true when the item table has a current row matching the IdDraw filter. With
	/// skipOwnDraw, rows whose draw id equals the id of the first draw row matching the Simples
	/// filter are passed over.
	/// </summary>
	public bool HasActiveRows(bool skipOwnDraw)
	{

		bool result = default;

		DataRow[] rows = GetDataSet().Tables[StringResources.ani(2062128958)].Select("Simples = True");
        // new Guid() is Guid.Empty, so when no draw row matches the Simples filter, only items
        // with an empty draw id are skipped.
        Guid ownDrawId = new Guid();

		if (rows.Length > 0)
            ownDrawId = (Guid)rows[0][StringResources.ani(2062135072)];

        foreach (DataRow row in GetDataSet().Tables[StringResources.ani(2062128930)].Select("IdDraw Is Null"))
		{

			if (row.RowState != DataRowState.Deleted)
			{
				if (skipOwnDraw)
				{
					if ((Guid)row[StringResources.ani(2062129090)] == ownDrawId)
                        continue;
					result = true;
					break;
				}

				result = true;
				break;
			}

		}

		return result;
	}

	/// <summary>
	/// Loads with an empty query and no conditions, and feeds each row through IsAccepted and
	/// ImportRecord. It returns false only when cancellation has been requested by the end of the
	/// loop.
	/// </summary>
	private bool LoadRecords()
	{

		bool result = default;

        // LoadKeyFilters must run first, because IsAccepted reads the key sets it builds.
        if (!LoadKeyFilters())
			return result;

		TableReader records = DataLoader.LoadRecord(GetHost().GetSettings().GetConnection(), "", null, null, null, 0, -1);

		if (records != null)
		{

			// With no rows the maximum keeps its previous value; the value is reset to 0 either
			// way.
			if (records.RowCount > 0)
				GetHost().GetProgressBar().Maximum = records.RowCount;
			GetHost().GetProgressBar().Value = 0;
			// The do-while handles the reader's current row before the first Read, so the reader
			// returned by LoadRecord is expected to be on its first row already.
			do
			{
				if (IsAccepted(records))
				{
                    ImportRecord(records);
				}

				// Checked after each record, so the record in hand is finished before the loop
				// stops, and the progress step for it is skipped.
				if (GetHost().IsCancelRequested())
					break;
				GetHost().GetProgressBar().Value += 1;
				// Processes pending UI messages between records, so the progress bar repaints and
				// input such as a cancel request is handled during the load.
				Application.DoEvents();
			} while (records.Read());
		}

		if (GetHost().IsCancelRequested())
			return result;

		result = true;
		return result;

	}

	/// <summary>
	/// The owed value is val_guardaVolume, minus val_guardaGratis under SubtractGuardaGratis, plus
	/// val_bonusPrevisao under AddBonusPrevisao. For example, 50 - 10 + 5 = 45.
	/// </summary>
	private void ImportRecord(TableReader record)
	{

		decimal value = record.GetValue("val_guardaVolume").GetDecimal();

		if (GetSettings().SubtractGuardaGratis())
			value -= record.GetValue("val_guardaGratis").GetDecimal();

		if (GetSettings().AddBonusPrevisao())
			value += record.GetValue("val_bonusPrevisao").GetDecimal();

		// This is the threshold the owed value must fall below for an item to be created. Standard
		// keeps it at 0.
		decimal limiteVendaMinima = 0;

		// Insured and PreSale records without their own flag are dropped entirely. Any mode value
		// not listed here leaves the threshold at 0.
		switch (GetSettings().CalculationMode())
		{
			case CalcMode.Standard:
                limiteVendaMinima = 0;
				break;
			case CalcMode.Insured:

				if (!record.GetValue("val_Seguro").GetBoolean())
					return;

                limiteVendaMinima = record.GetValue("val_SeguroValorLimite").GetDecimal();

                break;

			case CalcMode.PreSale:

				if (!record.GetValue("val_preVenda").GetBoolean())
					return;
                    //Reducao
                limiteVendaMinima= record.GetValue("val_ReducaoGravarMinimo").GetDecimal();

                break;
		}

		// Only values strictly below the threshold continue. Under Standard only negative values
		// qualify, so a value of 45 against 0 is skipped, while Insured with a limit of 60 keeps
		// it.
		if (value >= limiteVendaMinima)
			return;

		SchemaReader userSource = GetHost().GetSettings().GetConnection();

		string[] userConditions = new string[2];
		userConditions[0] = string.Format(StringResources.ani(2062128767), record.GetValue("val_prontuarioL").GetInt());
		userConditions[1] = string.Format("val_Concurso={0}", record.GetValue("P").GetInt());

		// Each of the three lookups only has to return a row, and a null reader drops the record.
		// The user row also supplies val_Tipo for the page row and can supply the draw date.
		TableReader userRecord = DataLoader.LoadRecord(userSource, "Select * From sec_Usuario Where val_prontuarioApostador={0}", DataLoader.Conditions.Create(userConditions), null, null, 0, -1);

		if (userRecord == null)
			return;
			SchemaReader pdvSource = GetHost().GetSettings().GetConnection();
		string[] pdvConditions = new string[1];
		pdvConditions[0] = string.Format("val_Concurso={0}", record.GetValue("val_prontuarioL").GetInt());
		TableReader pdvRecord = DataLoader.LoadRecord(pdvSource, "Select IdPDV,val_Prontuario From PDV Where val_Situacao=1 And val_prontuarioL={0}", DataLoader.Conditions.Create(pdvConditions), null, null, 0, -1);

		if (pdvRecord == null)
			return;

		SchemaReader cardSource = GetHost().GetSettings().GetConnection();

		string[] cardConditions = new string[1];
		cardConditions[0] = string.Format("val_Concurso={0}", record.GetValue("val_Concurso").GetInt());
		TableReader cardRecord = DataLoader.LoadRecord(cardSource, "Select a.IdUserCartaoAssinante From UserCartaoAssinante a Where a.IdDesabilitarUserCartaoAssinante Is Null And a.IdDraw Is Not Null And a.val_numerocartao={0}", DataLoader.Conditions.Create(cardConditions), null, null, 0, -1);

		// cardRecord is never read after this check; only its existence matters.
		if (cardRecord == null)
			return;

		// NoChange, PreviousCard and Changed add nothing. Every other status, including the
		// NewRegistration default, adds one item row.
		switch (GetSyncStatus(record))
		{
			case SyncStatus.NoChange:
			case SyncStatus.PreviousCard:
			case SyncStatus.Changed:
				break;
			default:
			{

				DataRow dr = GetDataSet().Tables[StringResources.ani(2062128930)].NewRow();

				dr[StringResources.ani(2062135072)] = Guid.NewGuid();
				// The draw row is resolved first, because the page row is looked up and keyed by
				// its id.
				Guid id = (Guid)GetOrAddDrawRow(record, userRecord)[StringResources.ani(2062135072)];

				dr[StringResources.ani(2062129090)] = id;

				dr[StringResources.ani(2062128855)] = (Guid)GetOrAddParentRow(id, record, userRecord)[StringResources.ani(2062135072)];

				dr["val_pdvvendedor"] = record.GetValue("val_prontuarioL").GetInt();
				dr["val_prontuarioPDV"] = pdvRecord.GetValue("val_Prontuario").GetText();
				dr["val_prontuario"] = record.GetValue("val_Concurso").GetInt();
				dr["val_idPDV"] = pdvRecord.GetValue("IdPDV").GetText();
				dr["val_loc"] = record.GetValue("P").GetInt();
				dr["val_tipoCartaoAssinante"] = record.GetValue("val_tipoCartaoAssinante").GetText();
				dr["val_Nome"] = record.GetValue("val_Nome").GetText();
				dr["val_Telefone"] = record.GetValue("val_Telefone").GetText();
				dr["val_Endereco"] = record.GetValue("val_Endereco").GetText();
				dr["val_Numero"] = record.GetValue("val_Numero").GetText();
				dr["val_Complemento"] = record.GetValue("val_Complemento").GetText();
				dr["val_guardaVolume"] = record.GetValue("val_guardaVolume").GetDecimal();
				dr["val_bonusPrevisao"] = record.GetValue("val_bonusPrevisao").GetDecimal();
				dr["val_guardaGratis"] = record.GetValue("val_guardaGratis").GetDecimal();
				// val_registrado holds the adjusted owed value, while the three columns above keep
				// the raw inputs it was computed from.
				dr["val_registrado"] = value;
				dr["val_Seguro"] = limiteVendaMinima;
				// Both thresholds start equal. The UseReducaoGravarMinimo branch can only raise val_SeguroValor.
				dr["val_SeguroValor"] = limiteVendaMinima;

                //PreVenda e Seguro
                if (GetSettings().UseReducaoGravarMinimo() && record.GetValue("val_preVenda").GetBoolean())
                {
                    // With UseReducaoGravarMinimo and pre-sale, the reduction minimum is used unless it is lower
                    // than the threshold.
                    dr["val_SeguroValor"] = record.GetValue("val_ReducaoGravarMinimo").GetDecimal();
                    // Example: a reduction minimum of 50 against a threshold of 60 becomes 60.
                    if ((decimal)dr["val_SeguroValor"] < limiteVendaMinima)
                    {
                        dr["val_SeguroValor"] = limiteVendaMinima;
                    }
                }

                // When this setting is on but the record is not pre-sale, val_SeguroValor still
                // equals the threshold, so both branches give the same ticket.
                if (GetSettings().UseReducaoGravarMinimo())
                {
					// With threshold 60, reduction 80 and value 45, the ticket is 80 - 45 = 35.
					// Without UseReducaoGravarMinimo it is 60 - 45 = 15.
					dr["val_valorTicket"] = (decimal)dr["val_SeguroValor"] - value;
                }
				else
				{
					// This is always positive, because the early return keeps only values below
					// the threshold. For example, 60 - 45 = 15.
					dr["val_valorTicket"] = limiteVendaMinima - value;
				}

                // The row is added only after every column is set. Its draw and page rows were
                // already added to their tables by the two lookups.
                GetDataSet().Tables[StringResources.ani(2062128930)].Rows.Add(dr);
				break;
			}
		}
	}

	/// <summary>
	/// Maps the four flags to a status. Combinations not listed, such as cancelSubscription with
	/// previousCard alone, keep the NewRegistration default.
	/// </summary>
	private SyncStatus GetSyncStatus(TableReader record)
	{

		SyncStatus result = SyncStatus.NewRegistration;

		bool previousCard = record.GetValue("NCartaoAnterior").GetBoolean();
		bool newRegistration = record.GetValue("NovoCadastro").GetBoolean();
		bool changeRegistration = record.GetValue("AlteraCadastro").GetBoolean();
		bool cancelSubscription = record.GetValue("CancelarAssinatura").GetBoolean();


		// The flags read in order as previousCard, newRegistration, changeRegistration and
		// cancelSubscription. This branch matches false, true, false, false, and each branch after
		// it is one exact pattern.
		if (!previousCard && newRegistration && !changeRegistration && !cancelSubscription)
		{
            result = SyncStatus.NewRegistration;
		}
		else if (!previousCard && !newRegistration && !changeRegistration && !cancelSubscription)
		{
			result = SyncStatus.NoChange;
		}
		else if (previousCard && !newRegistration && !changeRegistration && !cancelSubscription)
		{
			result = SyncStatus.PreviousCard;
		}
		else if (previousCard && !newRegistration && changeRegistration && !cancelSubscription)
		{
			result = SyncStatus.Changed;
		}
		else if (previousCard && newRegistration && changeRegistration && !cancelSubscription)
		{
			result = SyncStatus.Reregistered;
		}
		else if (!previousCard && newRegistration && !changeRegistration && cancelSubscription)
		{
			result = SyncStatus.Cancelled;
		}
		else if (previousCard)
		{
			// Reached only with previousCard set. Together with the checks below, this yields All
			// only when all four flags are true; any other mix keeps the default.
			if (newRegistration)
			{
				if (changeRegistration)
				{
					if (cancelSubscription)
					{
                        result = SyncStatus.All;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the page row for this record's P, val_prontuarioL and draw id, creating it the first
	/// time. Items sharing all three values share one page row.
	/// </summary>
	private DataRow GetOrAddParentRow(Guid id, TableReader record, TableReader userRecord)
	{

		DataTable table = GetDataSet().Tables[StringResources.ani(2062128655)];

		// {3} receives the draw-id column name and {2} the Guid, which the filter compares as
		// quoted text.
		string query = "val_Concurso={0} AND val_prontuarioL={1} AND {3}='{2}'";

		int cartao = record.GetValue("P").GetInt();
		int prontuario = record.GetValue("val_prontuarioL").GetInt();

		DataRow[] found = table.Select(string.Format(query, cartao.ToString(), prontuario.ToString(), id.ToString(), StringResources.ani(2062129090)));

		if (found.Length > 0)
		{
			return found[0];
		}

		DataRow dr = GetDataSet().Tables[StringResources.ani(2062128655)].NewRow();
		dr[StringResources.ani(2062135072)] = Guid.NewGuid();
		dr[StringResources.ani(2062129090)] = id;
		dr["val_Concurso"] = record.GetValue("P").GetInt();
		dr["val_prontuarioL"] = record.GetValue("val_prontuarioL").GetInt();
		// Only the record that creates the row sets this from its user's val_Tipo; later matches
		// reuse the row unchanged.
		dr[StringResources.ani(2062127114)] = userRecord.GetValue("val_Tipo").GetText();
		GetDataSet().Tables[StringResources.ani(2062128655)].Rows.Add(dr);

		return dr;
	}

	/// <summary>
	/// Resolves a contest number with the configured lookup, then returns the draw row for it,
	/// creating one on first use. Every record whose contest cannot be resolved shares the single
	/// row with val_Concurso 0 and date 1900-01-01.
	/// </summary>
	private DataRow GetOrAddDrawRow(TableReader record, TableReader userRecord)
	{

		int concurso;
		TableReader drawRecord = null;

		concurso = 0;
		// Any lookup mode other than ByContest and ByDate leaves concurso at 0.
		switch (GetSettings().DrawLookup())
		{
			case LookupMode.None:
                    concurso = 0;
				break;
			case LookupMode.ByContest:

				concurso = record.GetValue("val_concurso").GetInt();

				// A zero contest in the record skips the query, and drawRecord stays null.
				if (concurso != 0)
				{

					SchemaReader source = GetHost().GetSettings().GetConnection();
					string query = "Select * From Draw Where val_Concurso={0}";
					string[] conditions = new string[] { string.Format("val_Concurso={0}", concurso) };
					drawRecord = DataLoader.LoadRecord(source, query, DataLoader.Conditions.Create(conditions), null, null, 0, -1);

					if (drawRecord == null)
						concurso = 0;
				}
			break;

			case LookupMode.ByDate:

				string dateText = GetDrawDate(record, userRecord);

				if (string.IsNullOrEmpty(dateText))
					concurso = 0;
				else
				{

					SchemaReader source = GetHost().GetSettings().GetConnection();
					string query = "Select * From Draw Where val_Concurso={0}";
					// Single quotes in the date text are doubled, so a quote inside it cannot end
					// the SQL string literal; for example, O'B becomes O''B.
					string[] conditions = new string[] { string.Format(StringResources.ani(2062127139), dateText.Replace("'", "''")) };
					drawRecord = DataLoader.LoadRecord(source, query, DataLoader.Conditions.Create(conditions), null, null, 0, -1);

					if (drawRecord == null)
						concurso = 0;
					else
						concurso = drawRecord.GetValue("val_Concurso").GetInt();
				}
				break;
		}

		// Rows are matched by contest number only, so records that resolve to the same contest
		// reuse one draw row even if they were resolved differently.
		DataRow[] found = GetDataSet().Tables[StringResources.ani(2062128958)].Select(string.Format("val_Concurso={0}", concurso.ToString()));

		if (found.Length > 0)
		{
			return found[0];
		}

		DataRow dr = GetDataSet().Tables[StringResources.ani(2062128958)].NewRow();
		dr[StringResources.ani(2062135072)] = Guid.NewGuid();
		dr["val_Concurso"] = concurso;

		string drawDate = "1900-01-01";
		// drawRecord is non-null here, because each branch resets concurso to 0 whenever its query
		// returns null.
		if (concurso != 0)
		{
			drawDate = drawRecord.GetValue("val_dataSorteio").GetText();
			dr["val_dataLimite"] = drawRecord.GetValue("val_Prontuario").GetText();
		}
		dr[StringResources.ani(2062127114)] = drawDate;
		GetDataSet().Tables[StringResources.ani(2062128958)].Rows.Add(dr);

		return dr;
	}

	/// <summary>
	/// Picks the field named by the DateField setting as the date text. A setting not listed here
	/// returns the empty string, which makes GetOrAddDrawRow fall back to contest 0.
	/// </summary>
	private string GetDrawDate(TableReader record, TableReader userRecord)
	{

		string result = string.Empty;

		switch (GetSettings().DateField())
		{
			case ExportFormat.Address:
                result = record.GetValue("val_Endereco").GetText();
                break;
			case ExportFormat.FirstEntry:
                // Only the first ';'-separated entry is used; for example, "a;b" gives "a".
                result = GetFirstToken(record.GetValue("val_data").GetText());
				break;
			case ExportFormat.Phone:
                result = record.GetValue("val_Telefone").GetText();
                break;
			case ExportFormat.Notes:
                result = record.GetValue("val_obs").GetText();
                break;
			case ExportFormat.Name:
                result = record.GetValue("val_Nome").GetText();
                break;
			case ExportFormat.UserType:
                result = userRecord.GetValue("val_Tipo").GetText();

                break;
			case ExportFormat.UserName:
                result = userRecord.GetValue("val_Nome").GetText();

                break;
		}

		return result;
	}

	/// <summary>
	/// Split always yields at least one element, so the loop returns the text before the first ';',
	/// or the whole string when there is none. For example, ";b" gives an empty string, and null or
	/// empty input also returns empty.
	/// </summary>
	private string GetFirstToken(string str)
	{

		string result = string.Empty;

		if (string.IsNullOrEmpty(str))
			return result;

        string[] parts = str.Split(';');

        foreach(string part in parts)
		{
			result = part;
			break;
		}

		return result;
	}

	/// <summary>
	/// Both key sets are rebuilt on each load from the settings, split on the separator that
	/// SettingsDialog joins them with. Only the keys matter and duplicates are ignored. An empty
	/// entry between two separators adds an empty key.
	/// </summary>
	private bool LoadKeyFilters()
	{

        // The dictionaries serve as sets; only ContainsKey is used on them, and the int values are
        // never read.
        pageKeys = new Dictionary<string, int>();

		if (!string.IsNullOrEmpty(GetSettings().PageIds()))
		{

			string pageList = GetSettings().PageIds();

            string[] pageIds = pageList.Split(new string[] { StringResources.ani(2062127706) }, StringSplitOptions.None);

			foreach (string key in pageIds)
			{

				if (!pageKeys.ContainsKey(key))
					pageKeys.Add(key, 0);
			}

		}


        optionKeys = new Dictionary<string, int>();

		if (!string.IsNullOrEmpty(GetSettings().OptionIds()))
		{
            string[] optionIds = GetSettings().OptionIds().Split(new string[] { StringResources.ani(2062127706) }, StringSplitOptions.None);

			foreach (string key in optionIds)
			{

				if (!optionKeys.ContainsKey(key))
					optionKeys.Add(key, 0);
			}

		}

		// Always returns true.
		return true;
	}

	/// <summary>
	/// Rejects records whose P is -1, then applies the page filter and the option filter in turn. A
	/// record must pass every enabled filter.
	/// </summary>
	private bool IsAccepted(TableReader record)
	{

		bool result = false;

        if (record.GetValue("P").GetInt() == -1)
			return result;

		bool exists = false;

		if (GetSettings().UsePages())
		{

			// The key is the decimal text of val_prontuarioL, so a stored key such as 007 never
			// matches the value 7.
			exists = pageKeys.ContainsKey(record.GetValue("val_prontuarioL").GetInt().ToString());

			// When ExcludePages is false the keys form an include list and absent keys are
			// rejected; when it is true they form an exclude list and present keys are rejected.
			if (GetSettings().ExcludePages() == exists)
				return result;
		}

		if (GetSettings().UseOptions())
		{

			// The option key is P and val_prontuarioL in ItemSelector's path form, for example "12/345".
			exists = optionKeys.ContainsKey(string.Format("{0}/{1}", record.GetValue("P").GetInt().ToString(), record.GetValue("val_prontuarioL").GetInt().ToString()));

			// The option filter follows the same include or exclude rule, driven by
			// ExcludeOptions.
			if (GetSettings().ExcludeOptions() == exists)
				return result;
		}

		result = true;
		return result;
	}

	private void ClearTables()
	{

		foreach (DataTable table in GetDataSet().Tables)
		{
			table.Clear();
		}
	}

	/// <summary>
	/// Builds the draw, page and item tables in that order. Page rows point to a draw through a
	/// Guid column, and item rows point to both a page and a draw. These links are plain columns
	/// with no DataRelation or constraint.
	/// </summary>
	private void CreateTables()
	{

		SetDataSet(new DataSet());

		DataTable table = new DataTable(StringResources.ani(2062128958));
		table.Columns.Add(StringResources.ani(2062135072), typeof(Guid));
		// Column names here must match the names used in the Select filter strings and the row
		// indexers elsewhere in this class.
		table.Columns.Add("val_Concurso", typeof(int));
		table.Columns.Add("val_dataLimite", typeof(string));
		table.Columns.Add(StringResources.ani(2062127114), typeof(string));
		GetDataSet().Tables.Add(table);

		table = new DataTable(StringResources.ani(2062128655));
		table.Columns.Add(StringResources.ani(2062135072), typeof(Guid));
		table.Columns.Add(StringResources.ani(2062129090), typeof(Guid));
		table.Columns.Add("val_Concurso", typeof(int));
		table.Columns.Add("val_prontuarioL", typeof(int));
		table.Columns.Add(StringResources.ani(2062127114), typeof(string));
		GetDataSet().Tables.Add(table);

		table = new DataTable(StringResources.ani(2062128930));
		table.Columns.Add(StringResources.ani(2062135072), typeof(Guid));
		table.Columns.Add(StringResources.ani(2062128855), typeof(Guid));
		table.Columns.Add(StringResources.ani(2062129090), typeof(Guid));
		table.Columns.Add("val_pdvvendedor", typeof(int));
		table.Columns.Add("val_prontuarioPDV", typeof(string));
		table.Columns.Add("val_prontuario", typeof(int));
		table.Columns.Add("val_idPDV", typeof(string));
		table.Columns.Add("val_loc", typeof(int));
		table.Columns.Add("val_tipoCartaoAssinante", typeof(string));
		table.Columns.Add("val_Nome", typeof(string));
		table.Columns.Add("val_Telefone", typeof(string));
		table.Columns.Add("val_Endereco", typeof(string));
		table.Columns.Add("val_Numero", typeof(string));
		table.Columns.Add("val_Complemento", typeof(string));
		table.Columns.Add("val_guardaVolume", typeof(decimal));
		table.Columns.Add("val_bonusPrevisao", typeof(decimal));
		table.Columns.Add("val_guardaGratis", typeof(decimal));
		table.Columns.Add("val_registrado", typeof(decimal));
		table.Columns.Add("val_Seguro", typeof(decimal));
		table.Columns.Add("val_valorTicket", typeof(decimal));
		table.Columns.Add("val_SeguroValor", typeof(decimal));
		GetDataSet().Tables.Add(table);
	}
	/// <summary>
	/// Set by ShowMainForm and cleared by CloseMainForm.
	/// </summary>
	private MainForm mainForm;
	/// <summary>
	/// Both key sets are null until the first LoadRecords call builds them.
	/// </summary>
	private Dictionary<string, int> optionKeys;
	private Dictionary<string, int> pageKeys;
	private UpdateManager host;
	private SettingsManager settings;
	private DataSet dataSet;
}
