/*
 * Tests the import through ImportController and the screens built over its data. Join builds an
 * UpdateManager host wired to throwaway status controls and a SettingsManager with loaded options,
 * lets the test change options, and hands both to a new controller. Import then sets the host's
 * cancel flag and runs PrepareImport. Tests that touch the engine run inside a RunFolder. Other
 * facts drive MainForm through its private fields, the edit dialog through Application.Idle, the
 * amount box through its non-public handlers, and MainWindow's exit button.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The import of ImportController over the engine stand-in's records (stubs/engine.sql, table ""),
/// and the main screen that ShowMainForm embeds over the imported tables.
/// </summary>
[Collection("engine")]
public class ImportTests
{
	/// <summary>
	/// Names of the imported data set's three tables, read from StringResources like the column
	/// names below.
	/// </summary>
	private static readonly string Draws = StringResources.ani(2062128958), Pages = StringResources.ani(2062128655), Items = StringResources.ani(2062128930);
	/// <summary>
	/// The key column, the foreign keys to the draw and page rows, and a text column.
	/// </summary>
	private static readonly string Key = StringResources.ani(2062135072), DrawKey = StringResources.ani(2062129090), PageKey = StringResources.ani(2062128855), Text = StringResources.ani(2062127114);

	/// <summary>
	/// Joins the host as MainWindow.StartApplication does and the options as the dialog leaves them.
	/// </summary>
	private static ImportController Join(Action<SettingsManager> options)
	{
		UpdateManager host = new UpdateManager();
		// Initialize must succeed before the settings are built on the host.
		Assert.True(host.Initialize());
		// The progress bar set here is the one read back later to check the import's progress.
		host.SetProgressBar(new ToolStripProgressBar());
		host.SetStatusLabel(new ToolStripStatusLabel());
		host.SetDetailLabel(new ToolStripStatusLabel());
		host.SetMessagePanel(new Panel());
		SettingsManager settings = new SettingsManager(host);
		Assert.True(settings.LoadSettings());
		// The callback runs after LoadSettings, so the test's options replace the loaded ones.
		options(settings);
		return new ImportController(host, settings);
	}

	private static ImportController Import(Action<SettingsManager> options, bool cancel)
	{
		ImportController import = Join(options);
		import.GetHost().SetCancelRequested(cancel);
		// PrepareImport returns false when cancel was requested beforehand and true otherwise.
		Assert.Equal(!cancel, import.PrepareImport());
		import.GetHost().GetSettings().GetNativeMethods().Close();
		return import;
	}

	private static string Names(ImportController import)
	{
		// Select with an empty filter and a sort on val_Nome gives every row in name order, so the
		// result does not depend on import order.
		return string.Join(",", import.GetDataSet().Tables[Items].Select(string.Empty, "val_Nome").Select(row => row["val_Nome"]));
	}

	[Fact]
	public void ImportLandsTheAcceptedRecordsInThreeLinkedTablesAndAdvancesTheProgress()
	{
		using (new RunFolder())
		{
			ImportController import = Import(settings => { }, false);
			DataSet data = import.GetDataSet();
			Assert.Equal("Ana Souza,Bruno Lima,Davi Rocha", Names(import));
			DataRow draw = data.Tables[Draws].Rows.Cast<DataRow>().Single();
			// With the default lookup all accepted records share one draw row, whose contest is 0.
			Assert.Equal(0, draw["val_Concurso"]);
			// Ana and Davi come from the same page and option: one P row for both.
			Assert.Equal(2, data.Tables[Pages].Rows.Count);
			foreach (DataRow item in data.Tables[Items].Rows)
			{
				// The filter reads like "key='value'", picking the page row whose key matches the
				// item's page key.
				DataRow parent = data.Tables[Pages].Select(string.Format("{0}='{1}'", Key, item[PageKey])).Single();
				// Each item's val_pdvvendedor equals its page's val_prontuarioL.
				Assert.Equal(item["val_pdvvendedor"], parent["val_prontuarioL"]);
				Assert.Equal(draw[Key], parent[DrawKey]);
				Assert.Equal(draw[Key], item[DrawKey]);
			}
			DataRow bruno = data.Tables[Items].Select("val_Nome='Bruno Lima'").Single();
			Assert.Equal(40m, bruno["val_registrado"]);
			Assert.Equal(20m, bruno["val_valorTicket"]);
			Assert.Equal("PDV-2", bruno["val_prontuarioPDV"]);
			Assert.Equal("3f2504e0-4f89-11d3-9a0c-0305e82c3302", bruno["val_idPDV"]);
			// Maximum and Value are both 6, so the bar ends full after a complete import.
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
			// Only the first record lands when cancel is already set, and the bar was not
			// advanced.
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
		// Rows 1 and 2 show the exclude flag inverting a list: page "1" keeps Ana and Davi, and
		// excluding it keeps Bruno. Rows 3 and 4 do the same for option "2/2".
		using (new RunFolder())
		{
			ImportController import = Import(settings =>
			{
				settings.UsePages(usePages);
				settings.PageIds(pages);
				settings.ExcludePages(leavePagesOut);
				settings.UseOptions(useOptions);
				settings.OptionIds(options);
				settings.ExcludeOptions(leaveOptionsOut);
				settings.CalculationMode(mode);
			}, false);
			Assert.Equal(imported, Names(import));
		}
	}

	[Fact]
	public void ByContestTheDrawIsLookedUpAndEachContestGetsItsOwnRows()
	{
		using (new RunFolder())
		{
			// ByContest looks each record's contest up instead of using one draw with contest 0.
			ImportController import = Import(settings => settings.DrawLookup(LookupMode.ByContest), false);
			DataSet data = import.GetDataSet();
			DataRow draw = data.Tables[Draws].Select("val_Concurso=2501").Single();
			// Draw 2501 carries its date as text and "D-2501" as val_dataLimite. It owns two of
			// the items, the third record going to the other draw.
			Assert.Equal("2024-03-02", draw[Text]);
			Assert.Equal("D-2501", draw["val_dataLimite"]);
			Assert.Equal(2, data.Tables[Draws].Rows.Count);
			Assert.Equal(2, data.Tables[Pages].Rows.Count);
			Assert.Equal(2, data.Tables[Items].Select(string.Format("{0}='{1}'", DrawKey, draw[Key])).Length);
		}
	}

	private static T Field<T>(object owner, string name)
	{
		// Reads a private instance field by name; a wrong name makes GetField return null and the
		// call throw.
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	private static BindingSource List(MainForm form, string grid)
	{
		// The grid's inner DataGridView is bound through a BindingSource, or null when the list is
		// off.
		return (BindingSource)Field<lcdgv.LCGrid>(form, grid).dgwMain.DataSource;
	}

	private static string Names(BindingSource list)
	{
		// The names are sorted so the grid's own row order does not matter.
		return string.Join(",", list.Cast<DataRowView>().Select(row => row["val_Nome"]).OrderBy(name => name));
	}

	/// <summary>
	/// ShowMainForm imports and embeds MainForm, whose lists are chained through the imported
	/// tables' keys; the toggles' state is saved on close (of a shown form, as in MainWindow's
	/// panel) and read by the next main screen.
	/// </summary>
	[Fact]
	public void TheMainScreenChainsTheImportedListsAndKeepsTheTogglesState()
	{
		using (new RunFolder())
		using (Form container = new Form())
		{
			// The container is shown so that closing the embedded form saves the toggles' state.
			container.Show();
			ImportController import = Join(settings => settings.DrawLookup(LookupMode.ByContest));
			Assert.True(import.ShowMainForm(container));
			MainForm form = container.Controls.OfType<MainForm>().Single();
			BindingSource draws = List(form, "leftGrid");
			Assert.Equal("2024-03-02,2024-03-09", string.Join(",", draws.Cast<DataRowView>().Select(row => row[Text])));
			// The middle list starts on the first draw's page, whose text is "A".
			Assert.Equal("A", ((DataRowView)List(form, "middleGrid").Current)[Text]);
			Assert.Equal("Ana Souza,Davi Rocha", Names(List(form, "rightGrid")));
			// Moving to the second draw re-filters the right list to that draw's items.
			draws.MoveNext();
			Assert.Equal("Bruno Lima", Names(List(form, "rightGrid")));
			Field<ToolStripButton>(form, "removeButton").PerformClick();
			Assert.Equal(0, List(form, "rightGrid").Count);
			// Removing Bruno deletes his row from the Items table itself, leaving two of the
			// three.
			Assert.Equal(2, import.GetDataSet().Tables[Items].Rows.Count);
			Field<ToolStripButton>(form, "toggleMiddleButton").PerformClick();
			// Toggling the middle list off unbinds its grid, and the right list shows Ana and Davi
			// again.
			Assert.Null(List(form, "middleGrid"));
			Assert.Equal("Ana Souza,Davi Rocha", Names(List(form, "rightGrid")));
			import.CloseMainForm();

			// A new controller over the same host and settings reads the saved toggle, so the
			// middle list starts off.
			ImportController next = new ImportController(import.GetHost(), import.GetSettings());
			Assert.True(next.ShowMainForm(container));
			form = container.Controls.OfType<MainForm>().Single();
			Assert.Null(List(form, "middleGrid"));
			Assert.Equal(2, List(form, "leftGrid").Count);
			next.CloseMainForm();
			import.GetHost().GetSettings().GetNativeMethods().Close();
		}
	}

	/// <summary>
	/// The edit that MainForm.EditCurrentRow opens: the amount shows in the box with the dialog's
	/// four digits and separator, and the amount typed there comes back through the model on OK.
	/// </summary>
	[Fact]
	public void TheEditDialogShowsTheAmountAndWritesTheTypedOneBack()
	{
		// No owner is passed, and the dialog opens as a modal loop driven by the Idle handler
		// below.
		DialogModel model = new DialogModel(null);
		model.SetAmount(75.5m);
		string shown = null;
		EventHandler type = null;
		// Runs until the dialog is open, then unhooks itself so it acts once. It reads the box,
		// types a new amount and clicks the first toolbar item.
		type = (sender, e) =>
		{
			Form dialog = Application.OpenForms.OfType<SettingsEditDialog>().FirstOrDefault();
			if (dialog == null)
				return;
			Application.Idle -= type;
			// The amount box sits one level down, inside a container control of the dialog.
			CurrencyTextBox amount = dialog.Controls.Cast<Control>().SelectMany(control => control.Controls.Cast<Control>()).OfType<CurrencyTextBox>().Single();
			shown = amount.Text;
			// The box's own decimal separator is used so the typed text parses in the box's
			// format.
			amount.Text = "825" + amount.GetDecimalSeparator() + "5";
			dialog.Controls.OfType<ToolStrip>().Single().Items[0].PerformClick();
		};
		Application.Idle += type;
		Assert.True(model.ShowEditDialog(null));
		// 75.5 shows with four decimals and the separator from StringResources.
		Assert.Equal("75" + StringResources.ani(2062134587) + "5000", shown);
		Assert.Equal(825.5m, model.GetAmount());
	}

	private static void Press(CurrencyTextBox box, string handler, EventArgs e)
	{
		// The key handlers are non-public, so they are invoked by reflection with the event args.
		typeof(CurrencyTextBox).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { e });
	}

	/// <summary>
	/// The amount box's keys: a minus typed into the emptied box, no minus and no Down below zero
	/// where negatives are not allowed, and a paste read in the box's own format.
	/// </summary>
	[Fact]
	public void TheAmountBoxTakesAMinusWhenEmptyKeepsNegativesOutAndPastesInItsFormat()
	{
		using (CurrencyTextBox box = new CurrencyTextBox())
		{
			box.Text = string.Empty;
			KeyPressEventArgs minus = new KeyPressEventArgs('-');
			Press(box, "OnKeyPress", minus);
			// In an emptied box the minus is not handled, so the keystroke goes through.
			Assert.False(minus.Handled);
			box.SetValue(0m);
			box.SetAllowNegative(false);
			Press(box, "OnKeyPress", minus = new KeyPressEventArgs('-'));
			// With negatives off, the minus is swallowed at zero.
			Assert.True(minus.Handled);
			Press(box, "OnKeyDown", new KeyEventArgs(Keys.Down));
			// Down at zero does not go below it.
			Assert.Equal(0m, box.GetValue());
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// The thread culture is set to en-US so the paste below shows the box reading
			// "1.234,5" with its own separators, giving 1234.5, not the thread's.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				Clipboard.SetText("1.234,5");
				Press(box, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.V));
			}
			finally
			{
				// Restored in finally so later tests keep their culture.
				Thread.CurrentThread.CurrentCulture = culture;
			}
			Assert.Equal(1234.5m, box.GetValue());
		}
	}

	[Fact]
	public void TheExitButtonClosesTheMainWindow()
	{
		using (MainWindow form = new MainWindow(new UpdateManager()))
		{
			// The menu is the single ToolStrip inside the window's GradientPanel.
			ToolStrip menu = form.Controls.OfType<GradientPanel>().Single().Controls.OfType<ToolStrip>().Single();
			// The exit item is found by its text, and clicking it disposes the window.
			menu.Items.Cast<ToolStripItem>().Single(item => item.Text == "Выход").PerformClick();
			Assert.True(form.IsDisposed);
		}
	}
}
