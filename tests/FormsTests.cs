/*
 * Exercises the ralbeRix.Forms controls without a user. Protected On... handlers and WndProc are
 * invoked by reflection, and drawing goes into bitmaps through OnDraw or DrawToBitmap. Pixel and
 * region checks then confirm colours and shapes. The NumberBox tests cover comma grouping,
 * clamping (5,000,000,000 becomes 4,000,000,000 and -1 becomes 0), NumberChanged counts, stepping
 * the digit at the caret, and text validation. Parallel test runs are turned off for the assembly.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ralbeRix.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ralbeRix.Forms.Tests
{
	public class FormsTests
	{
		// Raises a control's event as Windows Forms does, through its protected On... method.
		static void Raise(Control control, string method, EventArgs e)
		{
			// The method is looked up on Control, so only On... methods declared there can be
			// named, but a subclass's override still runs through virtual dispatch.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] {e});
		}

		// Sends a key press through the control's message handling, as a real key press arrives.
		static void Press(Control control, Keys key)
		{
			// Reading Handle creates the window if it does not exist yet, and the key code goes in
			// the message's wParam.
			Message m=Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
			typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] {m});
		}

		/// <summary>
		/// Runs a draw callback into a fresh bitmap of the given size, so OnDraw can be checked
		/// without painting on screen.
		/// </summary>
		static Bitmap Draw(Action<Graphics> draw, int width, int height)
		{
			Bitmap bitmap=new Bitmap(width, height);
			using (Graphics g=Graphics.FromImage(bitmap))
				draw(g);
			return bitmap;
		}

		/// <summary>
		/// Stops at the first exact ARGB match; Right and Bottom are exclusive, so Rectangle(0, 30,
		/// 300, 130) covers y from 30 through 159.
		/// </summary>
		static bool Has(Bitmap bitmap, Color color, Rectangle area)
		{
			for (int x=area.Left; x<area.Right; x++)
				for (int y=area.Top; y<area.Bottom; y++)
					if (bitmap.GetPixel(x, y).ToArgb()==color.ToArgb())
						return true;
			return false;
		}

		/// <summary>
		/// A minimum of 0 gives a known lower bound, so that -1 later clamps to 0.
		/// </summary>
		static NumberBox NumberBoxFromZero()
		{
			NumberBox box=new NumberBox();
			box.NumberMin=0;
			return box;
		}

		/// <summary>
		/// Records each overridden handler and then calls the base, so the button's own handling
		/// still runs.
		/// </summary>
		class ImageButtonProbe : ImageButton
		{
			public string events="";
			public override void ImageButton_MouseHover(object sender, EventArgs e) { events+="hover "; base.ImageButton_MouseHover(sender, e); }
			public override void ImageButton_MouseLeave(object sender, EventArgs e) { events+="leave "; base.ImageButton_MouseLeave(sender, e); }
		}

		[Fact]
		public void GrayForm_keeps_close_button_at_top_right_and_paints_text()
		{
			GrayForm form=new GrayForm();
			Control close=form.Controls[0];
			// The close button stays 21 pixels left of the right edge: a width of 300 gives x 279,
			// and 400 gives 379.
			Assert.Equal(new Point(279, 6), close.Location);
			form.Width=400;
			Assert.Equal(new Point(379, 6), close.Location);

			form.Text="Gray";
			Bitmap bitmap=new Bitmap(form.Width, form.Height);
			form.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			// White caption text must appear in the top-left 40 by 20 area, and none in the body
			// below y 30.
			Assert.True(Has(bitmap, Color.White, new Rectangle(0, 0, 40, 20)));
			Assert.False(Has(bitmap, Color.White, new Rectangle(0, 30, 300, 130)));
		}

		[Fact]
		public void GrayForm_close_button_cancels_and_closes()
		{
			GrayForm form=new GrayForm();
			form.Show();
			Raise(form.Controls[0], "OnClick", EventArgs.Empty);
			Assert.Equal(DialogResult.Cancel, form.DialogResult);
			Assert.False(form.Visible);
		}

		[Fact]
		public void GrayForm_mouse_down_hands_the_move_to_the_system()
		{
			GrayForm form=new GrayForm();
			form.Show();
			// Only checks that the handler runs on a shown form without throwing; nothing is
			// asserted.
			Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
			form.Close();
		}

		[Fact]
		public void SystemClose_draws_a_round_X_and_turns_red_while_hovered()
		{
			SystemClose close=new SystemClose();
			Bitmap normal=Draw(close.OnDraw, 15, 15);
			// On a 15 by 15 canvas the centre pixel (7,7) lies on the wheat X, while (7,3) above
			// it shows the background; the rounded Region excludes corner (0,0).
			Assert.Equal(Color.Wheat.ToArgb(), normal.GetPixel(7, 7).ToArgb());
			Assert.Equal(close.BackColor.ToArgb(), normal.GetPixel(7, 3).ToArgb());
			Assert.True(close.Region.IsVisible(7, 7));
			Assert.False(close.Region.IsVisible(0, 0));

			Raise(close, "OnMouseHover", EventArgs.Empty);
			// While hovered, that pixel takes red at alpha 128; leaving restores BackColor.
			Assert.Equal(Color.FromArgb(128, Color.Red).ToArgb(), Draw(close.OnDraw, 15, 15).GetPixel(7, 3).ToArgb());
			Raise(close, "OnMouseLeave", EventArgs.Empty);
			Assert.Equal(close.BackColor.ToArgb(), Draw(close.OnDraw, 15, 15).GetPixel(7, 3).ToArgb());
		}

		[Fact]
		public void LabButton_draws_an_outline_and_fills_it_while_hovered()
		{
			LabButton button=new LabButton();
			button.Size=new Size(60, 60);
			button.Font=new Font(FontFamily.GenericSansSerif, 24);
			Rectangle middle=new Rectangle(15, 15, 30, 30);
			Bitmap normal=Draw(button.OnDraw, 60, 60);
			// Pixel (30,1) lies on the outline and (30,5) inside it; hovering fills the inside
			// with wheat and turns the middle label to BackColor.
			Assert.Equal(Color.Wheat.ToArgb(), normal.GetPixel(30, 1).ToArgb());
			Assert.Equal(button.BackColor.ToArgb(), normal.GetPixel(30, 5).ToArgb());
			Assert.True(Has(normal, Color.Wheat, middle));

			Raise(button, "OnMouseHover", EventArgs.Empty);
			Bitmap hovered=Draw(button.OnDraw, 60, 60);
			Assert.Equal(Color.Wheat.ToArgb(), hovered.GetPixel(30, 5).ToArgb());
			Assert.True(Has(hovered, button.BackColor, middle));
		}

		[Fact]
		public void ImageButton_paints_its_image_in_an_ellipse_and_nothing_without_one()
		{
			ImageButton button=new ImageButton();
			button.Size=new Size(30, 30);
			button.Text="OK";
			Bitmap bitmap=new Bitmap(30, 30);
			button.DrawToBitmap(bitmap, new Rectangle(0, 0, 30, 30));
			// Without an image, neither white nor black appears, so the Text "OK" is not drawn.
			Assert.False(Has(bitmap, Color.White, new Rectangle(0, 0, 30, 30)));
			Assert.False(Has(bitmap, Color.Black, new Rectangle(0, 0, 30, 30)));

			Bitmap image=new Bitmap(10, 10);
			using (Graphics g=Graphics.FromImage(image))
				g.Clear(Color.Red);
			button.Image=image;
			button.DrawToBitmap(bitmap, new Rectangle(0, 0, 30, 30));
			// Red at the centre and at (28,28) shows the 10 by 10 image drawn over the whole 30 by
			// 30 area; Region still clips the button to a shape excluding (0,0).
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(15, 15).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(28, 28).ToArgb());
			Assert.True(button.Region.IsVisible(15, 15));
			Assert.False(button.Region.IsVisible(0, 0));
		}

		[Fact]
		public void ImageButton_refreshes_on_mouse_hover_and_leave()
		{
			ImageButtonProbe button=new ImageButtonProbe();
			Raise(button, "OnMouseHover", EventArgs.Empty);
			Raise(button, "OnMouseLeave", EventArgs.Empty);
			// Hover and leave each reach their overridable handler, in that order.
			Assert.Equal("hover leave ", button.events);
		}

		[Fact]
		public void NumberBox_groups_clamps_and_raises_NumberChanged()
		{
			NumberBox box=NumberBoxFromZero();
			int changes=0;
			decimal seen=0;
			box.NumberChanged+=delegate { changes++; seen=box.Number; };
			// Thousands are grouped with commas: 1234567 gives "1,234,567".
			box.Number=1234567;
			Assert.Equal("1,234,567", box.Text);
			Assert.Equal(1234567, seen);
			box.DecimalPlaces=2;
			CultureInfo culture=Thread.CurrentThread.CurrentCulture;
			// Under de-DE, whose group separator is '.', the text is still "1,234.50", so the
			// formatting ignores the thread's culture.
			Thread.CurrentThread.CurrentCulture=new CultureInfo("de-DE");
			try {
				box.Number=1234.5m;
				Assert.Equal("1,234.50", box.Text);
				Assert.Equal(1234.5m, seen);
			} finally {
				Thread.CurrentThread.CurrentCulture=culture;
			}
			// 5,000,000,000 clamps to 4,000,000,000, and -1 clamps to NumberMin, 0.
			box.Number=5000000000m;
			Assert.Equal("4,000,000,000.00", box.Text);
			box.Number=-1;
			Assert.Equal("0.00", box.Text);
			// Four changes come from the four Number assignments; setting DecimalPlaces raised
			// none.
			Assert.Equal(4, changes);
		}

		[Fact]
		public void NumberBox_steps_the_digit_left_of_the_caret()
		{
			NumberBox box=NumberBoxFromZero();
			box.Number=1234;
			int changes=0;
			box.NumberChanged+=delegate { changes++; };
			// Caret 3 in "1,234" sits after "1,2", so the digit to its left is the hundreds and Up
			// adds 100, giving 1,334.
			box.SelectionStart=3;
			Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Up));
			Assert.Equal("1,334", box.Text);
			Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Down));
			// Down and a wheel notch of -120 each subtract 100, giving 1,134.
			Raise(box, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
			Assert.Equal("1,134", box.Text);
			box.NumberUp();
			Assert.Equal("1,234", box.Text);
			// An Interval of 1000 makes NumberDown subtract 1000 (1,234 becomes 234); the five
			// changes are Up, Down, the wheel, NumberUp and NumberDown.
			box.Interval=1000;
			box.NumberDown();
			Assert.Equal("234", box.Text);
			Assert.Equal(5, changes);

			box.Number=1234;
			box.SelectionStart=3;
			// Left from 3 lands on 2, and further presses stop at 1, just after the first digit;
			// Right then returns to 2.
			Press(box, Keys.Left);
			Assert.Equal(2, box.SelectionStart);
			Press(box, Keys.Left);
			Press(box, Keys.Left);
			Assert.Equal(1, box.SelectionStart);
			Press(box, Keys.Right);
			Assert.Equal(2, box.SelectionStart);
		}

		[Fact]
		public void NumberBox_ValidateText_deletes_wrong_characters()
		{
			NumberBox box=NumberBoxFromZero();
			// Letters are dropped and the digits regrouped, so "a12b34c" becomes "1,234"; text
			// with no digits makes ValidateText return false.
			box.Text="a12b34c";
			Assert.True(box.ValidateText());
			Assert.Equal("1,234", box.Text);
			box.Text="abc";
			Assert.False(box.ValidateText());
		}
	}
}
