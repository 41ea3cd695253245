using System.Windows.Forms;

/// <summary>
/// Hands the running session to AboutForm through Info.
/// </summary>
internal sealed class ItemEditorHelper
{
	public ItemEditorHelper(UpdateManager session) => this.session = session;

	public UpdateManager GetSession() => session;

	public void ShowAboutDialog(Form owner)
	{
		using (AboutForm form = new AboutForm())
		{
			form.SetInfo(this);
			form.ShowDialog(owner);
		}
	}

	private readonly UpdateManager session;
}
