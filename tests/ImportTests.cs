using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The import of ImportController over the engine stand-in's records (stubs/engine.sql, table "").
/// ShowProgress runs PrepareImport and then embeds MainForm, whose BindGrids looks these tables up
/// under hidden names (MainForm.cs:357), so the tests run the import as ShowProgress starts it.
/// </summary>
[Collection("engine")]
public class ImportTests
{
	/// <summary>
	/// Joins the host as MainForm2.StartApplication does and the options as the dialog leaves them.
	/// </summary>
	private static ImportController Import(Action<SettingsManager> options, bool cancel)
	{
		UpdateManager host = new UpdateManager();
		Assert.True(host.Initialize());
		host.SetProgressBar(new ToolStripProgressBar());
		host.SetStatusLabel(new ToolStripStatusLabel());
		host.SetDetailLabel(new ToolStripStatusLabel());
		host.SetMessagePanel(new Panel());
		SettingsManager settings = new SettingsManager(host);
		Assert.True(settings.LoadSettings());
		options(settings);
		ImportController import = new ImportController(host, settings);
		host.SetUpdateRequired(cancel);
		Assert.Equal(!cancel, import.PrepareImport());
		host.GetSettings().aze().alf();
		return import;
	}

	private static string Names(ImportController import)
	{
		return string.Join(",", import.GetDataSet().Tables["val_guardaVolume"].Select(string.Empty, "val_Nome").Select(row => row["val_Nome"]));
	}

	[Fact]
	public void ImportLandsTheAcceptedRecordsInThreeLinkedTablesAndAdvancesTheProgress()
	{
		using (new RunFolder())
		{
			ImportController import = Import(settings => { }, false);
			DataSet data = import.GetDataSet();
			Assert.Equal("Ana Souza,Bruno Lima,Davi Rocha", Names(import));
			DataRow draw = data.Tables["Draw"].Rows.Cast<DataRow>().Single();
			Assert.Equal(0, draw["val_Concurso"]);
			// Ana and Davi come from the same page and option: one P row for both.
			Assert.Equal(2, data.Tables["P"].Rows.Count);
			foreach (DataRow item in data.Tables["val_guardaVolume"].Rows)
			{
				DataRow parent = data.Tables["P"].Select(string.Format("IdUserCartaoAssinante='{0}'", item["idVendedor"])).Single();
				Assert.Equal(item["val_pdvvendedor"], parent["val_prontuarioL"]);
				Assert.Equal(draw["IdUserCartaoAssinante"], parent["IdUserJogo"]);
				Assert.Equal(draw["IdUserCartaoAssinante"], item["IdUserJogo"]);
			}
			DataRow bruno = data.Tables["val_guardaVolume"].Select("val_Nome='Bruno Lima'").Single();
			Assert.Equal(40m, bruno["val_registrado"]);
			Assert.Equal(20m, bruno["val_valorTicket"]);
			Assert.Equal("PDV-2", bruno["val_prontuarioPDV"]);
			Assert.Equal(6, import.GetHost().GetProgressBar().Maximum);
			Assert.Equal(6, import.GetHost().GetProgressBar().Value);
		}
	}

	[Fact]
	public void ACancelDuringTheImportStopsItAfterTheCurrentRecord()
	{
		using (new RunFolder())
		{
			ImportController import = Import(settings => { }, true);
			Assert.Equal("Ana Souza", Names(import));
			Assert.Equal(0, import.GetHost().GetProgressBar().Value);
		}
	}

	/// <summary>
	/// Pages are keyed by val_prontuarioL, options by P and val_prontuarioL in ItemSelector's path
	/// form; the flag beside each list leaves the listed ones out. The mode sets the threshold.
	/// </summary>
	[Theory]
	[InlineData(true, "1", false, false, "", false, CalcMode.Insured, "Ana Souza,Davi Rocha")]
	[InlineData(true, "1", true, false, "", false, CalcMode.Insured, "Bruno Lima")]
	[InlineData(false, "", false, true, "2/2", false, CalcMode.Insured, "Bruno Lima")]
	[InlineData(false, "", false, true, "2/2", true, CalcMode.Insured, "Ana Souza,Davi Rocha")]
	[InlineData(false, "", false, false, "", false, CalcMode.Standard, "Ana Souza")]
	[InlineData(false, "", false, false, "", false, CalcMode.PreSale, "Bruno Lima")]
	public void RecordsPassThePageAndOptionFiltersAndTheModesThreshold(bool usePages, string pages, bool leavePagesOut, bool useOptions, string options, bool leaveOptionsOut, CalcMode mode, string imported)
	{
		using (new RunFolder())
		{
			ImportController import = Import(settings =>
			{
				settings.ShowHeader(usePages);
				settings.ServerName(pages);
				settings.UseSsl(leavePagesOut);
				settings.Compress(useOptions);
				settings.UserName(options);
				settings.RememberLogin(leaveOptionsOut);
				settings.ThemeChoice(mode);
			}, false);
			Assert.Equal(imported, Names(import));
		}
	}

	[Fact]
	public void ByContestTheDrawIsLookedUpAndEachContestGetsItsOwnRows()
	{
		using (new RunFolder())
		{
			ImportController import = Import(settings => settings.ViewMode(LookupMode.ByContest), false);
			DataSet data = import.GetDataSet();
			DataRow draw = data.Tables["Draw"].Select("val_Concurso=2501").Single();
			Assert.Equal("2024-03-02", draw["val_Tipo"]);
			Assert.Equal("D-2501", draw["val_dataLimite"]);
			Assert.Equal(2, data.Tables["Draw"].Rows.Count);
			Assert.Equal(2, data.Tables["P"].Rows.Count);
			Assert.Equal(2, data.Tables["val_guardaVolume"].Select(string.Format("IdUserJogo='{0}'", draw["IdUserCartaoAssinante"])).Length);
		}
	}

	/// <summary>
	/// The edit that MainForm.EditCurrentRow opens: the amount shows in the box, and the amount
	/// typed there comes back through the model on OK.
	/// </summary>
	[Fact]
	public void TheEditDialogShowsTheAmountAndWritesTheTypedOneBack()
	{
		DialogModel model = new DialogModel(null);
		model.SetAmount(75.5m);
		string shown = null;
		EventHandler type = null;
		type = (sender, e) =>
		{
			Form dialog = Application.OpenForms.OfType<SettingsEditDialog>().FirstOrDefault();
			if (dialog == null)
				return;
			Application.Idle -= type;
			CurrencyTextBox amount = dialog.Controls.Cast<Control>().SelectMany(control => control.Controls.Cast<Control>()).OfType<CurrencyTextBox>().Single();
			shown = amount.Text;
			amount.Text = "825,5";
			dialog.Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
		};
		Application.Idle += type;
		Assert.True(model.ShowEditDialog(null));
		Assert.Equal("75,50", shown);
		Assert.Equal(825.5m, model.GetAmount());
	}
}
