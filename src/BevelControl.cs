/*
 * Paints beveled edges or edge lines on a Windows Forms control. The style, sides and two color
 * properties hold its state, and each setter calls Refresh so the change is painted at once.
 * OnPaint picks a drawing path by the sides value, and every path gets its pens from GetEdgePen
 * and disposes them after drawing. The style only swaps which of the two colors is used for edge 0
 * and which for edge 1.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

public sealed class BevelControl : System.Windows.Forms.Control
{
	private BevelStyle edgeStyle;
	private BevelSides edgeSides;
	private System.Drawing.Color shadowColor = System.Drawing.SystemColors.ButtonShadow;
	private System.Drawing.Color highlightColor = System.Drawing.SystemColors.ButtonHighlight;
	public BevelControl()
	{
	}

	[Description("How to draw edge"), Category("Bevel")]
	public BevelStyle EdgeStyle
	{
		get
		{
			return edgeStyle;
		}
		set
		{
			edgeStyle = value;
			// Refresh invalidates the control and repaints it straight away, so the new value
			// shows without waiting for the next paint message.
			this.Refresh();
		}
	}
	[Description("Where to draw edge"), Category("Bevel")]
	public BevelSides EdgeSides
	{
		get
		{
			return edgeSides;
		}
		set
		{
			edgeSides = value;
			this.Refresh();
		}
	}
	[Category("Bevel"), Browsable(true)]
	public System.Drawing.Color HighlightColor
	{
		get
		{
			return highlightColor;
		}
		set
		{
			highlightColor = value;
			this.Refresh();
		}
	}

	[Browsable(true), Category("Bevel")]
	public System.Drawing.Color ShadowColor
	{
		get
		{
			return shadowColor;
		}
		set
		{
			shadowColor = value;
			this.Refresh();
		}
	}

	/// <summary>
	/// Edge 0 gets the shadow color when the style is Sunken and the highlight color otherwise; any
	/// other edge value gets the opposite color. The caller owns the returned pen and must dispose
	/// it.
	/// </summary>
	protected Pen GetEdgePen(int edge)
	{
		Color color = Color.Black;
		if (edge.Equals(0))
		{
			color = (edgeStyle.Equals(BevelStyle.Sunken) ? (shadowColor) : (highlightColor));
		}
		else
		{
			color = (edgeStyle.Equals(BevelStyle.Sunken) ? (highlightColor) : (shadowColor));
		}
		return new Pen(color);
	}

	protected void DrawBevel(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
	{
		// The edge 0 pen draws the left and top sides and the edge 1 pen draws the right and
		// bottom sides, so a Sunken style puts the shadow color on the top-left.
		using (Pen firstPen = GetEdgePen(0))
		{
			graphics.DrawLine(firstPen, bounds.Left,bounds.Bottom, bounds.Left,bounds.Top);
			graphics.DrawLine(firstPen, bounds.Left,bounds.Top, bounds.Right,bounds.Top);
		}
		using (Pen secondPen = GetEdgePen(1))
		{
			graphics.DrawLine(secondPen, bounds.Right,bounds.Top, bounds.Right,bounds.Bottom);
			graphics.DrawLine(secondPen, bounds.Right,bounds.Bottom, bounds.Left,bounds.Bottom);
		}
	}

	protected void DrawBorder(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
	{
		using (Pen firstPen = GetEdgePen(1))
		{
			graphics.DrawRectangle(firstPen, bounds);
		}
		// The second outline is shifted one pixel up and left. In the sunken case with Width 100,
		// the first outline spans x 1..99 and the second x 0..98, giving two overlapping outlines
		// in different colors.
		bounds = new System.Drawing.Rectangle(bounds.Left-1, bounds.Top-1, bounds.Width,bounds.Height);
		using (Pen secondPen = GetEdgePen(0))
		{
			graphics.DrawRectangle(secondPen, bounds);
		}
	}

	protected void DrawEdgeLine(Pen pen, Graphics graphics, int x1, int y1, int x2, int y2)
	{
		graphics.DrawLine(pen, x1, y1, x2, y2);
	}

	protected void DrawDesignFrame(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
	{
		Pen pen = new Pen(System.Drawing.Color.Black);
		try
		{
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			graphics.DrawRectangle(pen, bounds);
		}
		finally
		{
			pen.Dispose();
		}
	}

	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
	{
		base.OnPaint(e);
		// A value that matches no case leaves only what the base painting drew.
		switch (edgeSides)
		{
			case BevelSides.Raised:
				// Using Width - 1 and Height - 1 keeps the right and bottom lines inside the
				// client area, whose pixels run from 0 to Width - 1.
				DrawBevel(e.Graphics,new System.Drawing.Rectangle(0, 0, Width - 1,Height - 1));
				break;

			case BevelSides.sunken:
				DrawBorder(e.Graphics,new System.Drawing.Rectangle(1, 1, Width - 2,Height - 2));
				break;

			case BevelSides.raisedin:
				// Each single-side case draws two adjacent one-pixel lines, the edge 0 pen first
				// and then the edge 1 pen; this case draws rows 0 and 1 across the top.
				using (Pen topFirst = GetEdgePen(0))
				{
					DrawEdgeLine(topFirst, e.Graphics,0,0,Width,0);
				}
				using (Pen topSecond = GetEdgePen(1))
				{
					DrawEdgeLine(topSecond, e.Graphics,0,1,Width,1);
				}
				break;

			case BevelSides.raisedout:
				using (Pen bottomFirst = GetEdgePen(0))
				{
					// Rows Height - 2 and Height - 1 are the last two pixel rows of the control.
					DrawEdgeLine(bottomFirst, e.Graphics,0,Height - 2,Width,Height - 2);
				}
				using (Pen bottomSecond = GetEdgePen(1))
				{
					DrawEdgeLine(bottomSecond, e.Graphics,0,Height - 1,Width,Height - 1);
				}
				break;

			case BevelSides.sunkenin:
				using (Pen leftFirst = GetEdgePen(0))
				{
					DrawEdgeLine(leftFirst, e.Graphics,0,0,0,Height);
				}
				using (Pen leftSecond = GetEdgePen(1))
				{
					DrawEdgeLine(leftSecond, e.Graphics,1,0,1,Height);
				}
				break;

			case BevelSides.sunkenout:
				using (Pen rightFirst = GetEdgePen(0))
				{
					DrawEdgeLine(rightFirst, e.Graphics,Width - 2,0,Width - 2,Height);
				}
				using (Pen rightSecond = GetEdgePen(1))
				{
					DrawEdgeLine(rightSecond, e.Graphics,Width - 1,0,Width - 1,Height);
				}
				break;

			case BevelSides.bump:
				// Outside the designer this value draws nothing; at design time a dotted frame
				// shows the control's bounds.
				if (this.DesignMode)
				{
					DrawDesignFrame(e.Graphics,new System.Drawing.Rectangle(0,0,Width - 1,Height - 1));
				}
				break;
		}
	}
}
