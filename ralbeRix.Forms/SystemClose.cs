/*
 * A small round close button that clips itself to a circle and draws an X from two diagonals in
 * ForeColor. The background is BackColor normally and a half-transparent red while hovered.
 * Painting goes through an off-screen buffer that OnPaint creates and disposes on each paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralbeRix.Forms {
	[ToolboxItem(true)]
	public class SystemClose : UserControl {
		#region var
		/// <summary>
		/// Set by the hover handler and cleared by the leave handler; it selects the red background
		/// in OnDraw.
		/// </summary>
		private bool ShowOuter;
		private BufferedGraphicsContext bgc;
		private BufferedGraphics bg;
		#endregion
		#region ctor
		public SystemClose():base() {
			DoubleBuffered=true;
			ResizeRedraw=true;

			Size=new Size(15, 15);
			BackColor=Color.FromArgb(64, 64, 64);
			ForeColor=Color.Wheat;

			MouseHover+=new EventHandler(SystemClose_MouseHover);
			MouseLeave+=new EventHandler(SystemClose_MouseLeave);
		}
		#endregion
		#region Virtual Event
		public virtual void SystemClose_MouseHover(object sender, System.EventArgs e) {
			ShowOuter=true;
			Refresh();
		}

		public virtual void SystemClose_MouseLeave(object sender, System.EventArgs e) {
			ShowOuter=false;
			Refresh();
		}
		#endregion
		#region OnDraw
		public virtual void OnDraw(Graphics g) {
			System.Drawing.Drawing2D.GraphicsPath path=new System.Drawing.Drawing2D.GraphicsPath();
			Rectangle rect=ClientRectangle;
			path.AddEllipse(rect);
			// The region is rebuilt on every draw, so the circle follows any size change.
			Region=new Region(path);
			path.Dispose();
			if (ShowOuter) {
				g.Clear(Color.FromArgb(128, Color.Red));
			} else {
				g.Clear(BackColor);
			}

			Pen pen=new Pen(ForeColor, 1.0f);
			// The lines run corner to corner, and the circular region trims their ends.
			g.DrawLine(pen, 0, 0, Width, Height);
			g.DrawLine(pen, Width, 0, 0, Height);
			pen.Dispose();
			// A 2-pixel BackColor ring is drawn over the circle's edge, covering the line ends at
			// the border.
			pen=new Pen(BackColor, 2.0f);
			g.DrawEllipse(pen, rect);
			pen.Dispose();
		}
		#endregion
		#region OnPaint
		protected override void OnPaint(PaintEventArgs e)
		{
			bgc=BufferedGraphicsManager.Current;
			// The buffer matches the client area and is released right after it is rendered.
			bg=bgc.Allocate(e.Graphics, new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height));
			OnDraw(bg.Graphics);
			bg.Render(e.Graphics);
			bg.Dispose();
		}
		#endregion
	}
}
