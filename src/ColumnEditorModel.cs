/*
 * Keeps a session, a result table, a file path and a result name, and opens ResultsForm modally
 * with itself as the form's data source and the result name as the window title.
 */
using System.Data;
using System.Windows.Forms;

/// <summary>
/// Holds the result rows and the written file that ResultsForm shows through GetDataSource.
/// </summary>
internal sealed class ColumnEditorModel
{
	public ColumnEditorModel(UpdateManager context, DataTable table, string path, string resultName)
	{
		this.context = context;
		this.table = table;
		this.path = path;
		this.resultName = resultName;
	}

	public UpdateManager GetContext() => context;

	public DataTable GetTable() => table;

	public string GetPath() => path;

	public void ShowResultsDialog(Form owner)
	{
		using (ResultsForm form = new ResultsForm())
		{
			// The model is handed over before ShowDialog; the using block disposes the form once
			// the dialog closes.
			form.SetDataSource(this);
			form.Text = resultName;
			form.ShowDialog(owner);
		}
	}

	private readonly UpdateManager context;
	private readonly DataTable table;
	private readonly string path;
	private readonly string resultName;
}
