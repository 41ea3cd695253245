/*
 * A user control that pairs a text box, which fills the width, with a 23-pixel button docked at
 * its right edge. Both inner controls stay private, so the owner reads and writes the text, limits
 * and locks it, and subscribes to the button's click only through these setter methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A text box with a button at its right end; the button's click is handed to the owner.
/// </summary>
internal sealed class TextInputBox : UserControl
{
    private readonly TextBox textBox = new TextBox();
    private readonly Button button = new Button();
    private readonly ToolTip toolTip = new ToolTip();

    public TextInputBox()
    {
        button.Dock = DockStyle.Right;
        button.Width = 23;
        textBox.Dock = DockStyle.Fill;
        // The text box is added first because docking is laid out in reverse z-order. That lets
        // the button claim its right strip before the text box fills what is left; in the other
        // order the text box would cover the button.
        Controls.Add(textBox);
        Controls.Add(button);
    }

    public string GetText() => textBox.Text;

    public void SetText(string value) => textBox.Text = value;

    public void SetMaxLength(int value) => textBox.MaxLength = value;

    public void SetReadOnly(bool value) => textBox.ReadOnly = value;

    public void SetButtonEnabled(bool value) => button.Enabled = value;

    public void SetButtonImage(Image value) => button.Image = value;

    public void SetTooltipText(string value) => toolTip.SetToolTip(textBox, value);

    public void AddButtonClick(EventHandler handler) => button.Click += handler;
}
