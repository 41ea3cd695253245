/*
 * Transparent WinForms label, skipped by Tab, that paints its text in bold and adds a decoration
 * chosen by a flag. When underlined, the text is black with a thin line near the bottom edge.
 * Otherwise the text uses the stored text color and is followed by an etched rule that runs to the
 * right edge. Text changes repaint only when the control is visible and the text differs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

[ToolboxItem(true)]
[DesignTimeVisible(true)]
public sealed class UnderlinedLabel : Control
{
	private bool underlined;
	private Color textColor = Color.SteelBlue;
	public UnderlinedLabel()
	{
		SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		BackColor = Color.Transparent;
		ForeColor = Color.SteelBlue;
		SetUnderlined(false);
		Margin = new Padding(3, 0, 3, 0);
		TabStop = false;
		Height = 16;
	}
	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics graphics = e.Graphics;
		Font boldFont = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
		Size textSize = TextRenderer.MeasureText(Text, boldFont);
		// Integer halves moved up 2 px: Height 16 and text height 15 give 8 - 7 - 2 = -1.
		int top = (Height / 2 - textSize.Height / 2) - 2;
		if (underlined)
		{
			graphics.DrawString(Text, boldFont, Brushes.Black, 0f, top);
			using (Pen pen = new Pen(Color.FromArgb(127, 157, 185)))
			{
				graphics.DrawLine(pen, 0, Height - 4, GetWidth(), Height - 4);
			}
		}
		else
		{
			using (SolidBrush brush = new SolidBrush(GetTextColor()))
			{
				graphics.DrawString(Text, boldFont, brush, 0f, top);
			}
			// A shadow line above a highlight line one pixel lower forms an etched rule from the
			// end of the text to the right edge.
			graphics.DrawLine(SystemPens.ButtonShadow, new Point(textSize.Width, Height / 2 - 2), new Point(GetWidth() - 1, Height / 2 - 2));
			graphics.DrawLine(SystemPens.ButtonHighlight, new Point(textSize.Width, Height / 2 - 1), new Point(GetWidth() - 1, Height / 2 - 1));
		}
		boldFont.Dispose();
	}
	protected override Size DefaultSize { get { return new Size(75, 21); } }
	public Color GetTextColor() { return textColor; }
	public void SetTextColor(Color value) { textColor = value; }
	[Localizable(true)]
	public override string Text { get { return base.Text; } set { string oldText = base.Text; base.Text = value; if (Visible) { if (oldText != value) Invalidate(); } } }
	public bool IsUnderlined()
	{
		return underlined;
	}
	public void SetUnderlined(bool value) { underlined = value; }
	public int GetWidth() { return Size.Width; }
	public void SetWidth(int value) { Size = new Size(value, Height); }
}
