/*
 * A button that stretches its Image over the whole control and clips the control to the ellipse
 * that fits its client rectangle. Focus changes and hover changes each force an immediate repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace ralbeRix.Forms {
	[ToolboxItem(true)]
	public class ImageButton : Button {
		#region prop
		public bool draw_outline;
		#endregion
		#region ctor
		public ImageButton() {
			BackColor=Color.FromArgb(64, 64, 64);
			Enter+=new EventHandler(this.ImageButton_Enter);
			Leave+=new EventHandler(this.ImageButton_Leave);
			MouseHover+=new EventHandler(this.ImageButton_MouseHover);
			MouseLeave+=new EventHandler(this.ImageButton_MouseLeave);
		}
		#endregion
		#region event
		public virtual void ImageButton_MouseHover(object sender, EventArgs e) {
			Refresh();
		}
		public virtual void ImageButton_Enter(object sender, EventArgs e) {
			Refresh();
		}

		public virtual void ImageButton_MouseLeave(object sender, EventArgs e) {
			Refresh();
		}
		public virtual void ImageButton_Leave(object sender, EventArgs e) {
			Refresh();
		}
		#endregion
		#region OnPaint
		protected override void OnPaint(PaintEventArgs pevent)
		{
			// With no Image, this returns before any painting, so the base button drawing is
			// skipped entirely.
			if (Image==null)
				return;
			pevent.Graphics.DrawImage(Image, 0, 0, Width, Height);
			GraphicsPath path=new GraphicsPath();

			path.AddEllipse(ClientRectangle);
			// The clipping region is rebuilt on every paint, so a resized button is reshaped the
			// next time it is drawn.
			Region=new Region(path);
			path.Dispose();
		}
		#endregion
	}
}
