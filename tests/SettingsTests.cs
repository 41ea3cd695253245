/*
 * Drives the options dialog, the page picker, XmlConfig and the option selector from the test
 * thread. Each form is shown modeless so its Load runs and the test goes on. Private controls and
 * handlers are reached by reflection through Field and Call. Tests that need the engine run inside
 * a RunFolder and close the engine link at the end. The XmlConfig test uses a temp file, and the
 * picker tests use no engine.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The options dialog as SettingsManager.ShowSettingsDialog joins it to the manager, without the
/// modal loop: the dialog is shown modeless, so its Load reads the manager, and its own save
/// writes the controls back before the manager saves.
/// </summary>
[Collection("engine")]
public class SettingsTests
{
	/// <summary>
	/// Reads a private instance field by name and casts it to T. A misspelt name makes GetField
	/// return null, and the call then throws NullReferenceException.
	/// </summary>
	private static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	private static object Call(object owner, string name)
	{
		// Type.EmptyTypes selects the parameterless overload of a private instance method. The
		// result comes back boxed, or null for a void method.
		return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(owner, null);
	}

	[Fact]
	public void DialogValuesAreSavedAndShownAtTheNextOpening()
	{
		using (new RunFolder())
		{
			UpdateManager host = new UpdateManager();
			Assert.True(host.Initialize());
			SettingsManager settings = new SettingsManager(host);
			Assert.True(settings.LoadSettings());
			// A freshly copied run folder starts in Account mode.
			Assert.Equal(CalcMode.Account, settings.CalculationMode());
			using (SettingsDialog dialog = new SettingsDialog())
			{
				dialog.SetSettings(settings);
				// Show rather than ShowDialog, so Load fills the controls from the manager without
				// blocking the test.
				dialog.Show();
				Assert.True(Field<CheckBox>(dialog, "beforeCheckBox").Checked);
				Field<CheckBox>(dialog, "usePagesCheckBox").Checked = true;
				Field<CheckBox>(dialog, "pageAllCheckBox").Checked = true;
				Field<CheckBox>(dialog, "useOptionsCheckBox").Checked = true;
				Field<CheckBox>(dialog, "beforeCheckBox").Checked = false;
				Field<RadioButton>(dialog, "fixedModeRadioButton").Checked = true;
				Field<RadioButton>(dialog, "dateOrderRadioButton").Checked = true;
				Field<ComboBox>(dialog, "dateFieldComboBox").SelectedIndex = 6;
				Field<CheckBox>(dialog, "dataIndexCheckBox").Checked = true;
				// The dialog's own save copies the controls into the manager. It must come before
				// the manager's SaveSettings, or the file would hold the old values.
				Assert.True((bool)Call(dialog, "SaveSettings"));
			}
			Assert.True(settings.SaveSettings());
			Assert.True(File.Exists(host.GetSettingsPath()));

			// A new manager reads only the file, so the checks below prove that the values went
			// through disk.
			SettingsManager reopened = new SettingsManager(host);
			Assert.True(reopened.LoadSettings());
			Assert.True(reopened.UsePages() && reopened.ExcludePages() && reopened.UseOptions() && reopened.UseReducaoGravarMinimo());
			Assert.False(reopened.ExcludeOptions() || reopened.SubtractGuardaGratis());
			// No page was added, so the page list stays empty even though pages are in use.
			Assert.Equal(string.Empty, reopened.PageIds());
			Assert.Equal(CalcMode.Fixed, reopened.CalculationMode());
			Assert.Equal(LookupMode.ByDate, reopened.DrawLookup());
			// Combo index 6 maps to ExportFormat.UserName and survives the round trip.
			Assert.Equal(ExportFormat.UserName, reopened.DateField());
			// A second dialog must show the loaded values back in its controls.
			using (SettingsDialog dialog = new SettingsDialog())
			{
				dialog.SetSettings(reopened);
				dialog.Show();
				Assert.True(Field<CheckBox>(dialog, "pageAllCheckBox").Checked);
				Assert.False(Field<CheckBox>(dialog, "beforeCheckBox").Checked);
				Assert.True(Field<RadioButton>(dialog, "dateOrderRadioButton").Checked);
				Assert.Equal(6, Field<ComboBox>(dialog, "dateFieldComboBox").SelectedIndex);
			}
			host.GetSettings().GetNativeMethods().Close();
		}
	}

	/// <summary>
	/// Each add opens ImportTask's picker; the idle handler picks a row in it as a user would.
	/// The saved list is joined and split on the same separator.
	/// </summary>
	[Fact]
	public void PickedPagesAreAddedOnceSavedAndListedAgain()
	{
		using (new RunFolder())
		{
			UpdateManager host = new UpdateManager();
			Assert.True(host.Initialize());
			SettingsManager settings = new SettingsManager(host);
			Assert.True(settings.LoadSettings());
			using (SettingsDialog dialog = new SettingsDialog())
			{
				dialog.SetSettings(settings);
				dialog.Show();
				// Row 1 is picked twice, so the second add of it must be skipped and leave two
				// entries.
				foreach (int pick in new[] { 1, 0, 1 })
				{
					// Declared null first so the lambda can refer to itself and unsubscribe.
					EventHandler choose = null;
					choose = (sender, e) =>
					{
						// Idle fires while AddPage waits on the picker. Until a SelectionForm is
						// open, the handler returns and stays subscribed.
						SelectionForm picker = Application.OpenForms.OfType<SelectionForm>().FirstOrDefault();
						if (picker == null)
							return;
						// Unsubscribes before accepting, so this pick is not applied again during
						// the next add.
						Application.Idle -= choose;
						Field<BindingSource>(picker, "bindingSource").Position = pick;
						Call(picker, "Accept");
					};
					// Subscribes before the call, because AddPage does not return until the picker
					// has closed.
					Application.Idle += choose;
					Call(dialog, "AddPage");
				}
				Assert.Equal(2, Field<ListBox>(dialog, "pageListBox").Items.Count);
				Assert.True((bool)Call(dialog, "SaveSettings"));
			}
			// The ids are joined in pick order. Row 1 gives 2 and row 0 gives 1, with the
			// duplicate pick dropped.
			Assert.Equal("2" + StringResources.ani(2062127706) + "1", settings.PageIds());
			using (SettingsDialog dialog = new SettingsDialog())
			{
				dialog.SetSettings(settings);
				dialog.Show();
				// Reopening splits the saved list back into the same two entries.
				Assert.Equal(2, Field<ListBox>(dialog, "pageListBox").Items.Count);
			}
			host.GetSettings().GetNativeMethods().Close();
		}
	}

	[Fact]
	public void XmlConfigReadsBackWhatItSavedAndDefaultsForTheRest()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		try
		{
			// The file does not exist yet, so every read returns its default.
			XmlConfig missing = new XmlConfig(path, true);
			Assert.True(missing.GetBool("s_x0031_", "b", true));
			missing.SetText("s_x0031_", "t", string.Empty, false);
			missing.SetBool("s_x0031_", "b", false, false);
			missing.SetInt("s_x0031_", "i", 6, false);
			missing.Save();
			XmlConfig saved = new XmlConfig(path, true);
			// A saved empty text reads back as empty, not as the default.
			Assert.Equal(string.Empty, saved.GetText("s_x0031_", "t", "default"));
			Assert.False(saved.GetBool("s_x0031_", "b", true));
			Assert.Equal(6, saved.GetInt("s_x0031_", "i", 0));
			Assert.Equal(1, saved.GetInt("s_x0031_", "other", 1));
			Assert.Equal("x", saved.GetText("other", "t", "x"));
			// A truncated document cannot be parsed. On save, the old content is kept in a .bak
			// file, and a readable file replaces it.
			File.WriteAllText(path, "<documentset><s_x0031_>");
			XmlConfig unreadable = new XmlConfig(path, true);
			unreadable.SetInt("s_x0031_", "i", 7, false);
			unreadable.Save();
			Assert.Equal("<documentset><s_x0031_>", File.ReadAllText(path + ".bak"));
			Assert.Equal(7, new XmlConfig(path, true).GetInt("s_x0031_", "i", 0));
		}
		finally
		{
			File.Delete(path);
			File.Delete(path + ".bak");
		}
	}

	/// <summary>
	/// The picker builds the option path that ItemSelector.FindRow splits again. The table holds
	/// the columns RecordSelectionForm reads, and the stand-in's text of FindRow's filter names a
	/// true column, so any row passes it.
	/// </summary>
	[Fact]
	public void PickedOptionPathIsFoundAgainBySelector()
	{
		// Parts of this test run with no engine behind them.
		ItemSelector selector = new ItemSelector(null, 0, false);
		DataTable table = new DataTable();
		table.Columns.Add("Rep_CultureId", typeof(Guid));
		table.Columns.Add("Cutl_Country", typeof(int));
		table.Columns.Add("SYS_DA$VARCULTURENAME", typeof(string));
		table.Columns.Add(StringResources.ani(2062143877), typeof(bool));
		table.Rows.Add(Guid.NewGuid(), 12, "345", true);
		selector.SetTable(table);
		// Starts from an empty path so the picker has no prior choice.
		selector.SetPath(string.Empty);
		using (RecordSelectionForm form = new RecordSelectionForm())
		{
			form.SetPresenter(selector);
			form.Show();
			// Apply builds the path from the current row. FindRow must split it and return that
			// same row object.
			Call(form, "tsbApply_Click");
		}
		Assert.Same(table.Rows[0], selector.FindRow());
	}

	[Fact]
	public void EmptyPickerChoiceAddsNothing()
	{
		// With no rows to choose from, Accept closes as Cancel and sets no current row.
		ImportTask task = new ImportTask(null, false);
		using (SelectionForm form = new SelectionForm())
		{
			form.SetSelectedSource(task);
			form.Show();
			Call(form, "Accept");
			Assert.Equal(DialogResult.Cancel, form.DialogResult);
		}
		Assert.Null(task.GetCurrentRow());
		ItemSelector selector = new ItemSelector(null, 0, false);
		selector.SetPath(string.Empty);
		// An empty path matches no row.
		Assert.Null(selector.FindRow());
		using (RecordSelectionForm form = new RecordSelectionForm())
		{
			form.SetPresenter(selector);
			form.Show();
			// Apply is disabled while there is nothing to pick.
			Assert.False(Field<ToolStripButton>(form, "tsbApply").Enabled);
		}
	}
}
