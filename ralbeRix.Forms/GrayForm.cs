/*
 * A borderless gray form that can be dragged by pressing the mouse anywhere on it. It paints its
 * own Text in the top-left corner, because there is no title bar to show it. A SystemClose button
 * is kept at the top-right corner on every resize, and clicking it closes the form with a Cancel
 * result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ralbeRix.Forms
{
	public class GrayForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// SendMessage in GrayForm_MouseDown sends these Win32 values together. SC_MOVE plus
		/// HTCAPTION asks the window to start a move as if its caption were being dragged.
		/// </summary>
		public const int WM_SYSCOMMAND = 0x112;
		public const int SC_MOVE = 0xF010;
		public const int HTCAPTION = 0x0002;

		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		[DllImport("user32.dll")]
		public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
		#region 窗口指示点
		private SystemClose systemClose1;
		#endregion

		#region 构造
		public GrayForm()
		{
			InitializeComponent();
			MouseDown += new MouseEventHandler(this.GrayForm_MouseDown);
			SizeChanged += new EventHandler(this.GrayForm_SizeChanged);
		}
		#endregion
		#region Designer Code
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.systemClose1 = new SystemClose();
			this.SuspendLayout();
			//
			// systemClose1
			//
			this.systemClose1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.systemClose1.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.systemClose1.ForeColor = System.Drawing.Color.Wheat;
			this.systemClose1.Location = new System.Drawing.Point(279, 6);
			this.systemClose1.Name = "systemClose1";
			this.systemClose1.Size = new System.Drawing.Size(15, 15);
			this.systemClose1.TabIndex = 0;
			this.systemClose1.Click += new System.EventHandler(this.systemClose1_Click);
			//
			// GrayForm
			//
			this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.ClientSize = new System.Drawing.Size(300, 160);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.systemClose1});
			this.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "GrayForm";
			this.ResumeLayout(false);
		}
		#endregion
		#region MouseMove Handling
		public virtual void GrayForm_MouseDown(object sender, System.EventArgs e)
		{
			// The mouse capture taken on mouse-down is released first, so that the system move
			// loop can take over the mouse.
			ReleaseCapture();
			SendMessage(Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
		}
		#endregion
		#region SizeChanged
		private void GrayForm_SizeChanged(object sender, EventArgs e)
		{
			// Keeps the button 6 pixels in from the right and top edges. For example, a width of
			// 300 minus 15 minus 6 gives x = 279, the designer location.
			systemClose1.Location = new Point(Width - systemClose1.Width - 6, 6);
		}

		private void systemClose1_Click(object sender, System.EventArgs e)
		{
			// Cancel lets a ShowDialog caller treat the close button as a cancel.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion
		#region OnPaint
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (SolidBrush brush=new SolidBrush(ForeColor))
				e.Graphics.DrawString(Text, Font, brush, 1, 1);
		}
		#endregion
	}
}
