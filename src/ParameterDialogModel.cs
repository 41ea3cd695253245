/*
 * Keeps a host session, a caption and a title, along with prompt and OK texts and edit and cancel
 * flags, and passes itself to LicenseTextForm through SetInfo before showing it modally.
 * ShowEditDialog reports whether the form closed with OK. Of these settings, only allowEdit can
 * change after construction.
 */
using System.Windows.Forms;

/// <summary>
/// Holds the caption, text and button settings that LicenseTextForm shows through GetInfo.
/// </summary>
internal sealed class ParameterDialogModel
{
	public ParameterDialogModel(UpdateManager host, string caption, string title)
	{
		this.host = host;
		this.caption = caption;
		this.title = title;
	}

	public UpdateManager GetHost() => host;

	public string GetCaption() => caption;

	public string GetTitle() => title;

	public string GetPrompt() => prompt;

	public string GetOkText() => okText;

	public bool GetAllowEdit() => allowEdit;

	/// <summary>
	/// Call this before ShowEditDialog for the change to reach the form that is shown.
	/// </summary>
	public void SetAllowEdit(bool value) => allowEdit = value;

	public bool GetShowCancel() => showCancel;

	public bool ShowEditDialog(Form owner)
	{
		using (LicenseTextForm form = new LicenseTextForm())
		{
			form.SetInfo(this);
			// Any other result, such as Cancel or closing the window, gives false.
			return form.ShowDialog(owner) == DialogResult.OK;
		}
	}

	private readonly UpdateManager host;
	private readonly string caption;
	private readonly string title;
	/// <summary>
	/// Both prompt and okText are read from the same resource id.
	/// </summary>
	private readonly string prompt = StringResources.ani(2062130796);
	private readonly string okText = StringResources.ani(2062130796);
	private bool allowEdit = true;
	private readonly bool showCancel = true;
}
