/*
 * Holds a label, description and amount for one item, plus the host, and shows them in a modal
 * SettingsEditDialog that is handed this model.
 */
using System.Windows.Forms;

internal sealed class DialogModel
{
	public DialogModel(UpdateManager host) => SetHost(host);
	public UpdateManager GetHost() => host;

	public void SetHost(UpdateManager value) => host = value;

	public string GetLabel() => label;

	public void SetLabel(string value) => label = value;

	public string GetDescription() => description;

	public void SetDescription(string value) => description = value;

	public decimal GetAmount() => amount;

	public void SetAmount(decimal value) => amount = value;

	/// <summary>
	/// Returns true only when the dialog closes with OK; Cancel or any other result gives false.
	/// The using block disposes the dialog on every path.
	/// </summary>
	public bool ShowEditDialog(Form owner)
	{

		bool result = default;

		using (SettingsEditDialog form = new SettingsEditDialog())
		{
			form.Model(this);

			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				result = true;
			}
		}

		return result;
	}
	private UpdateManager host;
	private string label;
	private string description;
	private decimal amount;
}
