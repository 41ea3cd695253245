using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public sealed class GradientPanel : Panel
{
    private LinearGradientMode gradientMode;
    private Pen borderPen = new Pen(Color.Black);
    private Color startColor = Color.SkyBlue;
    private Color endColor = Color.Blue;
    public GradientPanel() : base()
    {
    }

    public Color StartColor
    {
        get
        {
            return startColor;
        }
        set
        {
            startColor = value;
        }
    }

    public Color EndColor
    {
        get
        {
            return endColor;
        }
        set
        {
            endColor = value;
        }
    }

    public LinearGradientMode GradientMode
    {
        get
        {
            return gradientMode;
        }
        set
        {
            gradientMode = value;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics graphics = e.Graphics;
        Rectangle bounds = new Rectangle(0, 0, Width, Height);
        using (LinearGradientBrush brush = new LinearGradientBrush(bounds, StartColor, EndColor, GradientMode))
        {
            graphics.FillRectangle(brush, bounds);
        }
        base.OnPaint(e);
    }
}
