/*
 * Drives the backup job, the record picker, the config writer, the batch runner and the results
 * dialog end to end inside a RunFolder. Each test that starts a manager closes its native methods
 * at the end. Tests that open modal dialogs wrap the call in a DialogAnswer, whose
 * Application.Idle handler fills in or closes each dialog while the modal loop of the code under
 * test is still running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The backup job (MainForm.RunBackup -> BackupExporter.RunBackup) and the rules it rests on,
/// against the engine stand-in. Modal dialogs are answered from Application.Idle.
/// </summary>
[Collection("engine")]
public class BackupTests
{
	/// <summary>
	/// This is the absolute path of the stubs/run/1 folder two levels above the test binaries,
	/// ending with a slash; the batch test passes it to SetOutputPath.
	/// </summary>
	private static readonly string Createtable = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "stubs", "run", "1")) + "/";

	/// <summary>
	/// The manager's Initialize must return true, or the test fails right here.
	/// </summary>
	private static UpdateManager Start()
	{
		UpdateManager manager = new UpdateManager();
		Assert.True(manager.Initialize());
		return manager;
	}

	/// <summary>
	/// This is a depth-first search in Controls order that returns the first nested control of type
	/// T. The parent itself is not checked, and it gives null when nothing matches.
	/// </summary>
	private static T Find<T>(Control parent) where T : Control
	{
		foreach (Control control in parent.Controls)
		{
			T found = control as T ?? Find<T>(control);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Hands every dialog that opens to the given action once; message boxes are closed and their
	/// captions kept.
	/// </summary>
	private sealed class DialogAnswer : IDisposable
	{
		public readonly List<string> Messages = new List<string>();
		private readonly HashSet<Form> seen = new HashSet<Form>();
		private readonly Action<Form> answer;

		public DialogAnswer(Action<Form> answer)
		{
			this.answer = answer;
			Application.Idle += this.Answer;
		}

		private void Answer(object sender, EventArgs e)
		{
			// OpenForms is copied first because closing a message box changes that collection
			// while the loop is running.
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				// Idle fires many times while a dialog stays open; the seen set makes sure each
				// form is handled only on its first pass.
				if (form.Visible && form.Modal && this.seen.Add(form))
				{
					if (form.GetType().Name == "MessageBoxForm")
					{
						this.Messages.Add(form.Text);
						form.Close();
					}
					else
					{
						this.answer(form);
					}
				}
			}
		}

		public void Dispose()
		{
			Application.Idle -= this.Answer;
		}
	}

	[Fact]
	public void BackupShowsTheStoredChoiceThenStopsAtTheHiddenXmlVersion()
	{
		using (new RunFolder())
		{
			UpdateManager manager = Start();
			ImportController database = new ImportController(manager, null);
			BackupExporter stored = new BackupExporter(manager, database);
			stored.SetAnnotation("QN-0010");
			stored.SetExportAll(true);
			stored.SaveSettings();
			BackupExporter exporter = new BackupExporter(manager, database);
			string shown = null;
			// The picker's own OK stops on its hidden key filter (DataImporter.FindRow), so it is closed
			// with OK here, as after a valid key.
			using (new DialogAnswer(form =>
			{
				shown = Find<TextInputBox>(form).GetText();
				form.DialogResult = DialogResult.OK;
			}))
			{
				// The export stops at its first line: the XML declaration gets the hidden version
				// string (BackupExporter's XML declaration).
				ArgumentException stop = Assert.Throws<ArgumentException>(() => exporter.RunBackup(null));
				// The stack trace shows that the exception comes from the XML declaration step and
				// not from some earlier step of the backup.
				Assert.Contains("CreateXmlDeclaration", stop.StackTrace);
			}
			Assert.Equal("QN-0010", shown);
			Assert.True(exporter.GetExportAll());
			// The output path is still null because the export stopped before it got that far.
			Assert.Null(exporter.GetOutputPath());
			manager.GetSettings().GetNativeMethods().Close();
		}
	}

	[Fact]
	public void PickerLooksUpTheKeyWithItsButtonAndRefusesAnEmptyKey()
	{
		using (new RunFolder())
		{
			UpdateManager manager = Start();
			BackupExporter exporter = new BackupExporter(manager, new ImportController(manager, null));
			exporter.SetAnnotation("stored");
			string chosen = null;
			int lookups = 0;
			using (RecordPickerForm picker = new RecordPickerForm())
			using (DialogAnswer answer = new DialogAnswer(form =>
			{
				lookups++;
				DataGridView grid = Find<DataGridView>(form);
				// The second row is made current, and its key-column value is kept so the test can
				// later check that the box received it.
				grid.CurrentCell = grid.Rows[1].Cells[0];
				chosen = ((DataRowView)grid.Rows[1].DataBoundItem)[StringResources.Get(2062127430)].ToString();
				Find<ToolStrip>(form).Items[0].PerformClick();
			}))
			{
				picker.Context = exporter;
				picker.Show();
				TextInputBox box = Find<TextInputBox>(picker);
				Assert.Equal("stored", box.GetText());
				Find<Button>(box).PerformClick();
				Assert.Equal(1, lookups);
				Assert.NotEmpty(chosen);
				Assert.Equal(chosen, box.GetText());
				// With the key emptied, OK must do no lookup and show one message box captioned
				// with the product name. The picker must not return OK, and the exporter keeps its
				// old annotation.
				box.SetText(string.Empty);
				Find<ToolStrip>(picker).Items[0].PerformClick();
				Assert.Equal(1, lookups);
				Assert.Equal(new[] { manager.GetProductName() }, answer.Messages);
				Assert.NotEqual(DialogResult.OK, picker.DialogResult);
				Assert.Equal("stored", exporter.GetAnnotation());
			}
			manager.GetSettings().GetNativeMethods().Close();
		}
	}

	/// <summary>
	/// Loads the records whose id column equals the given id and returns the text of the named
	/// column from the reader.
	/// </summary>
	private static string Cell(UpdateManager manager, int id, int column)
	{
		TableReader reader = DataLoader.LoadRecord(manager.GetSettings().GetConnection(), StringResources.Get(2062100821), DataLoader.Conditions.Create(new[] { StringResources.Get(2062128675) + "=" + id }), null, null, 0, -1);
		return reader.GetValue(StringResources.Get(column)).GetText();
	}

	[Fact]
	public void ConfigWriterUpdatesTheFoundTargetAndInsertsAMissingOneAfterTheHighestId()
	{
		using (new RunFolder())
		{
			UpdateManager manager = Start();
			string shipped = manager.GetLocalConfigPath() + StringResources.Get(2062100895);
			File.WriteAllText(shipped, "target");
			Directory.CreateDirectory(manager.GetSettings().GetPath());
			try
			{
				Assert.True(new ConfigWriter(manager).SaveTarget(AccessMode.Default));
				Assert.Equal(StringResources.Get(2062100518), Cell(manager, 1, 2062127442));
				Assert.Equal(StringResources.Get(2062100873), Cell(manager, 1, 2062100642));
				Assert.Equal("Quina", Cell(manager, 2, 2062127442));
				Assert.Equal("target", File.ReadAllText(manager.GetSettings().GetPath() + StringResources.Get(2062100873)));
				Assert.Equal(2, DataLoader.LoadRecord(manager.GetSettings().GetConnection(), StringResources.Get(2062100821), null, null, null, 0, -1).RowCount);

				// Once no record matches the lookup, a new one gets the highest id plus one.
				ValueList clear = new ValueList();
				clear.AddValue(StringResources.Get(2062100804), VariantValue.FromBoolean(false));
				// Sets the boolean column to false on every row, so that no record matches the
				// writer's lookup any more.
				manager.GetSettings().GetConnection().SendCountWith(StringResources.Get(2062100821), clear, null);
				Assert.True(new ConfigWriter(manager).SaveTarget(AccessMode.Default));
				// The new record gets id 3: the highest existing id, 2, plus one.
				Assert.Equal(StringResources.Get(2062100829), Cell(manager, 3, 2062100850));
				Assert.Equal(StringResources.Get(2062102188), Cell(manager, 3, 2062127430));
			}
			finally
			{
				File.Delete(shipped);
			}
			manager.GetSettings().GetNativeMethods().Close();
		}
	}

	[Fact]
	public void BatchRunnerStartsCreatetableOncePerGroupWithQuotedArguments()
	{
		using (new RunFolder())
		{
			UpdateManager manager = new UpdateManager();
			manager.GetSettings().SetOutputPath(Createtable);
			manager.GetSettings().SetFolderKey(string.Empty);
			// The path key contains a quote, and the second group has a space, a quote and a
			// trailing backslash. The log lines below show createtable received each argument
			// intact, once per group.
			manager.GetSettings().SetPathKey("p\"q");
			manager.GetSettings().SetUser("1");
			BatchRunner runner = new BatchRunner(manager, new List<string> { "g1", "a b\"c\\" });
			Assert.True(runner.RunAll());
			// Each table name is "MN", then the group, then "BaseTableCreate".
			Assert.Equal(new[] { "MNg1BaseTableCreate", "MNa b\"c\\BaseTableCreate" }, runner.GetTableNames());
			Assert.Equal(runner.GetTableNames(), manager.GetLogMessages());
			Assert.Equal(new[]
			{
				"MNg1BaseTableCreate\t\tp\"q\t1\t[g1]",
				"MNa b\"c\\BaseTableCreate\t\tp\"q\t1\t[a b\"c\\]",
			}, File.ReadAllLines("createtable.log"));
		}
	}

	[Fact]
	public void ResultsDialogListsTheResultRows()
	{
		UpdateManager manager = new UpdateManager();
		DataTable table = new BackupExporter(manager, null).GetTable();
		// The rows the dialog's Open button looks for are picked by a hidden filter (ResultsForm.InitializeGrid),
		// which reads this column.
		table.Columns.Add(StringResources.Get(2062129155), typeof(bool));
		// The values follow GetTable's column order, with the bool column added above as the last
		// value.
		table.Rows.Add(Guid.NewGuid(), "record 1", "file 1", "result 1", true, false);
		table.Rows.Add(Guid.NewGuid(), "record 2", "file 2", string.Empty, false, true);
		List<string> listed = new List<string>();
		using (new DialogAnswer(form =>
		{
			foreach (DataGridViewRow row in Find<DataGridView>(form).Rows)
			{
				listed.Add(row.Cells[0].FormattedValue + "|" + row.Cells[1].FormattedValue);
			}
			form.DialogResult = DialogResult.Cancel;
		}))
		{
			new ColumnEditorModel(manager, table, "out", "MNoutBaseTableCreate").ShowResultsDialog(null);
		}
		// Only the first two cells of each row are read; the second row's empty result shows up as
		// nothing after the bar.
		Assert.Equal(new[] { "record 1|result 1", "record 2|" }, listed);
	}
}
