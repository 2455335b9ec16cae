/*
 * A round text button that draws its Lab string centered in a circle inset one pixel from the
 * edges. While the mouse hovers, it fills the circle with ForeColor and draws the text in
 * BackColor. Otherwise it draws an outline and the text in ForeColor. OnPaint draws into an
 * off-screen buffer through OnDraw and then copies the buffer to the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralbeRix.Forms
{
	public class LabButton : UserControl
	{
		#region var
		/// <summary> 
		/// 非图片方式的箭头按钮
		/// 大小为15*15
		/// </summary>
		private Rectangle rect;
		
		/// <summary>
		/// True between MouseHover and MouseLeave; OnDraw uses it to choose the filled look or the
		/// outlined look.
		/// </summary>
		private bool ShowOuter;
		private BufferedGraphicsContext bgc;
		private BufferedGraphics bg;
		#endregion
		#region ctor
		public LabButton():base()
		{
			DoubleBuffered=true;
			ResizeRedraw=true;

			Lab="x";
			Size=new Size(15, 15);
			BackColor=Color.FromArgb(64, 64, 64);
			ForeColor=Color.Wheat;

			// The one-pixel inset keeps the 1-pixel outline inside the control. For 15×15 the
			// rectangle becomes (1, 1, 13, 13).
			rect=ClientRectangle;
			rect.Inflate(-1, -1);
			MouseHover+=new EventHandler(SystemClose_MouseHover);
			MouseLeave+=new EventHandler(SystemClose_MouseLeave);
			SizeChanged+=new EventHandler(LabButton_SizeChanged);
		}
		public virtual void SystemClose_MouseHover(object sender, System.EventArgs e) {
			ShowOuter=true;
			Refresh();
		}

		public virtual void SystemClose_MouseLeave(object sender, System.EventArgs e) {
			ShowOuter=false;
			Refresh();
		}
		#endregion
		#region prop
		public string Lab {
			get;
			set;
		}
		private void LabButton_SizeChanged(object sender, System.EventArgs e)
		{
			// Without this, rect would keep the constructor's size, and the circle would no longer
			// match a resized control.
			rect=ClientRectangle;
			rect.Inflate(-1, -1);
		}
		#endregion
		#region OnDraw
		/// <summary>
		/// Subclasses can override this to change the look and still get the buffered painting from
		/// OnPaint.
		/// </summary>
		public virtual void OnDraw(Graphics g)
		{
			g.Clear(BackColor);
			SizeF size=g.MeasureString(Lab, Font);
			// Centers the text. For example, with a 15-pixel width and 7-pixel-wide text, x = (15
			// − 7) / 2 = 4.
			PointF pt=new PointF((Width-size.Width)/2, (Height-size.Height)/2);
			if (ShowOuter) {
				using (SolidBrush brush=new SolidBrush(ForeColor))
					g.FillPie(brush, rect, 0, 360);
				using (SolidBrush brush=new SolidBrush(BackColor))
					g.DrawString(Lab, Font, brush, pt);
			} else {
				Pen pen=new Pen(ForeColor, 1.0f);
				using (SolidBrush brush=new SolidBrush(ForeColor))
					g.DrawString(Lab, Font, brush, pt);
				g.DrawEllipse(pen, rect);
				pen.Dispose();
			}

		}
		#endregion
		#region OnPaint
		protected override void OnPaint(PaintEventArgs e)
		{
			bgc=BufferedGraphicsManager.Current;
			// The buffer covers the whole client area; it is created, rendered and disposed within
			// a single paint.
			bg=bgc.Allocate(e.Graphics, new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height));
			OnDraw(bg.Graphics);
			bg.Render(e.Graphics);
			bg.Dispose();
		}
		#endregion
	}
}
