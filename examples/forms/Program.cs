/*
 * Builds one GrayForm holding a NumberBox, a LabButton and an ImageButton, and runs it as the
 * application's main form. The ImageButton's picture is a 30 by 30 bitmap drawn here, a wheat dot
 * on steel blue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ralbeRix.Forms.Example
{
	/// <summary>
	/// A GrayForm holding a NumberBox, a LabButton and an ImageButton.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			GrayForm form=new GrayForm();
			form.Text="ralbeRix.Forms";

			NumberBox numberBox=new NumberBox();
			numberBox.Location=new Point(10, 40);
			// ValidateText runs on Leave, so typed text is cleaned once focus moves on rather than
			// on every keystroke.
			numberBox.Leave+=delegate { numberBox.ValidateText(); };

			LabButton labButton=new LabButton();
			labButton.Lab="+";
			labButton.Location=new Point(10, 100);

			Bitmap image=new Bitmap(30, 30);
			using (Graphics g=Graphics.FromImage(image)) {
				g.Clear(Color.SteelBlue);
				g.FillEllipse(Brushes.Wheat, 8, 8, 14, 14);
			}
			ImageButton imageButton=new ImageButton();
			imageButton.Image=image;
			// The button is sized to the bitmap, 30 by 30.
			imageButton.Size=image.Size;
			imageButton.Location=new Point(40, 100);

			form.Controls.AddRange(new Control[] {numberBox, labButton, imageButton});
			Application.Run(form);
		}
	}
}
