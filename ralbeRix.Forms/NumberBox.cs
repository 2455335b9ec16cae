/////////////////////////////////////////////
// 文本数字控件						//
///////////////////////////////////////////
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace ralbeRix.Forms {
	/// <summary> 
	/// 文本数字控件
	/// 特征:
	/// 1. 只能输入数字, 当用户输入非数字时即删除.
	/// 2. 可以用向上和下方向键和滚鼠增减数字.
	/// 3. 可以限制数字范围.
	/// </summary>
	[ToolboxItem(true)]
	public class NumberBox : TextBox {
		#region var
		/// <summary>
		/// 现存数字
		/// </summary>
		private decimal number;
		#endregion
		#region ctor
		/// <summary>
		/// Number is set after NumberMin and NumberMax, so UpdateText clamps it and formats it as
		/// "4,000,000,000".
		/// </summary>
		public NumberBox():base() {
			BorderStyle=BorderStyle.None;
			Font=new Font("Swis721 Ex BT", 14.25F);
			ForeColor=Color.FromArgb(128, 255, 128);
			BackColor=Color.FromArgb(32, 32, 32);
			Size=new Size(175, 28);

			TextAlign=HorizontalAlignment.Right;
			DecimalPlaces=0;
			Digits=13;
			NumberMax=4000000000;
			NumberMin=50000000;
			Number=4000000000;
			Interval=1;
			
			KeyDown+=new KeyEventHandler(this.NumberBox_KeyDown);
			MouseWheel+=new MouseEventHandler(this.NumberBox_MouseWheel);
		}
		#endregion
		#region event
		#region NumberChanged
		/// <summary>
		/// 值变化事件
		/// </summary>
		public event EventHandler NumberChanged;
		#endregion
		#region prop
		public decimal Number {
			// Each read parses Text again, so typed edits are picked up. A read throws if Text
			// cannot be parsed as a decimal.
			get {
				GetNumber();
				return number;
			}
			set {
				// Assigning the current value does nothing and raises no event.
				if (number==value) {
					return;
				}
				number=value;
				// UpdateText may clamp number, so NumberChanged reports the clamped value.
				UpdateText();

				if (NumberChanged !=null)
					NumberChanged(this, new EventArgs());
			}
		}
		/// <summary>
		/// 小数位数
		/// </summary>
		public int DecimalPlaces {
			get;
			set;
		}
		/// <summary>
		/// 整数位数
		/// </summary>
		public ushort Digits {
			get;
			set;
		}
		/// <summary>
		/// 单次增减的数量
		/// </summary>
		public decimal Interval {
			get;
			set;
		}
		#endregion
		#region Keyin
		/// <summary>
		/// Keyin
		/// </summary>
		protected void NumberBox_KeyDown(object sender, KeyEventArgs e) {
			switch (e.KeyCode) {
				case Keys.Up:
					e.Handled=true;
					NumberUp();
					break;
				case Keys.Down:
					e.Handled=true;
					NumberDown();
					break;
				case Keys.Left:
					e.Handled=true;
					// The caret never moves before position 1, and Right never moves it past the
					// last character.
					if (SelectionStart>1)
						SelectionStart--;
					else
						SelectionStart=1;
					break;
				case Keys.Right:
					e.Handled=true;
					if (SelectionStart<Text.Length-1)
						SelectionStart++;
					break;
			}
		}
		#endregion
		#region Mousein
		private void NumberBox_MouseWheel(object sender, MouseEventArgs e) {
			if (e.Delta>0) {
				NumberUp();
			} else {
				NumberDown();
			}
			UpdateText();
		}
		#endregion
		/// <summary>
		/// 验证字串
		/// 有错误将会删除
		/// </summary>
		public bool ValidateText() {
			string text=this.Text;


			// Removes every character that is not a digit, comma or dot. The i-- re-checks the
			// character that shifts into slot i, so "1a2" becomes "12".
			for (int i=0; i<text.Length; i++) {
				if (text[i]<'0' || text[i]>'9') {
					if (text[i]==','||text[i]=='.') {
						continue;
					}
					text=text.Remove(i, 1);
					i--;
				}
			}
			this.Text=text;

			// Returns false when the cleaned text cannot be parsed, for example when it is empty.
			try {
				GetNumber();
			} catch {
				return false;
			}

			UpdateText();
			return true;
		}

		/// <summary>
		/// 由字串获取数值
		/// </summary>
		private int GetNumber() {
			// Counts the separators from the caret to the end. NumberUp and NumberDown subtract
			// this count to get how many digits lie right of the caret.
			int i=SelectionStart;
			int count=0;

			while (i<Text.Length) {	
				if (Text[i]<'0'||Text[i]>'9') {
					count++;
				}
				i++;
			}

			// Commas are trimmed only from the ends. The parse also stores the result in the
			// number field.
			number=Convert.ToDecimal(Text.Trim(','), CultureInfo.InvariantCulture);
			return count;
		}

		#region NumberMax/NumberMin

		/// <summary>
		/// 起始数
		/// </summary>
		public decimal NumberMin {
			get;
			set;
		}
		/// <summary>
		/// 终止数
		/// </summary>
		public decimal NumberMax {
			get;
			set;
		}

		#endregion

		/// <summary>
		/// 由数值更新字串
		/// </summary>
		public virtual void UpdateText() {
			if (number<NumberMin) {
				number=NumberMin;
			}
			if (number>NumberMax)
				number=NumberMax;

			// Commas go in every three digits left of the decimal point. For 4000000000, index
			// moves 10 → 7 → 4 → 1, giving "4,000,000,000".
			string text=number.ToString("F"+DecimalPlaces, CultureInfo.InvariantCulture);
			int index=text.Length;
			if (DecimalPlaces>0) {
				index=text.Length-DecimalPlaces-1;
			}

			while (index>3) {
				index-=3;
				text=text.Insert(index, ",");
			}

			// Keeps the caret at the same distance from the end, so it stays on the same digit
			// when commas are added or removed.
			int pos=Text.Length-SelectionStart;
			Text=text;

			pos=text.Length-pos;
			if (pos<1)
				pos=1;
			SelectionStart=pos>Text.Length ? text.Length : pos;
		}
		/// <summary>
		/// 数量下降
		/// </summary>
		public void NumberDown() {
			int count=GetNumber();
			// The step is 10 raised to the number of integer digits right of the caret. In
			// "4,000,000,000" with the caret at 10, the exponent is 13 − 10 − 0 − 0 = 3, giving
			// 1000. That changes the digit just left of the caret.
			decimal DeltaNum=(decimal)Math.Pow(10.0f, Text.Length-SelectionStart-count-DecimalPlaces);

			// A larger Interval replaces the digit step, and UpdateText then clamps the result to
			// NumberMin and NumberMax.
			number-=(Interval>DeltaNum) ? Interval : DeltaNum;
			UpdateText();
			if (NumberChanged !=null) {
				NumberChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// 数量上升
		/// </summary>
		public void NumberUp() {
			int count=GetNumber();
			decimal DeltaNum=(decimal)Math.Pow(10.0f, Text.Length-SelectionStart-count-DecimalPlaces);

			number+=(Interval>DeltaNum) ? Interval : DeltaNum;
			UpdateText();
			if (NumberChanged !=null) {
				NumberChanged(this, new EventArgs());
			}
		}
		#endregion
	}
}
