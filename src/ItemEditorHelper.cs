using System.Windows.Forms;

/// <summary>
/// Hands the running session to AboutForm through Info.
/// </summary>
internal sealed class ItemEditorHelper
{
	public ItemEditorHelper(UpdateManager item) => this.item = item;

	public UpdateManager GetCurrentItem() => item;

	public void ShowEditDialog(Form owner)
	{
		using (AboutForm form = new AboutForm())
		{
			form.Info(this);
			form.ShowDialog(owner);
		}
	}

	private readonly UpdateManager item;
}
