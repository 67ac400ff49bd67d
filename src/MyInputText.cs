// A labelled input box of the client's screens.
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// The caption sits docked at the left and the text box fills the rest of the width.
	/// </summary>
	public class MyInputText : System.Windows.Forms.UserControl
	{
		private Label labelCaption = new Label();
		private TextBox textBoxInput = new TextBox();
		public MyInputText()
		{
			this.labelCaption.AutoSize = true;
			this.labelCaption.Dock = DockStyle.Left;
			this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.textBoxInput.Dock = DockStyle.Fill;
			// The Fill box is added before the Left label, so the label claims its edge first in
			// docking. In the other order the box would cover the label.
			this.Controls.Add(this.textBoxInput);
			this.Controls.Add(this.labelCaption);
		}
		/// <summary>
		/// 标签文字
		/// </summary>
		public string LabelText
		{
			get { return this.labelCaption.Text; }
			set { this.labelCaption.Text = value; }
		}
		/// <summary>
		/// 输入框文字
		/// </summary>
		public string TextBoxText
		{
			get { return this.textBoxInput.Text; }
			set { this.textBoxInput.Text = value; }
		}
		/// <summary>
		/// 输入的数值，空框为 0
		/// </summary>
		public override string Text
		{
			// A blank or whitespace-only box reports "0". Any other text comes back untrimmed, for
			// example " 12" stays " 12".
			get { return this.TextBoxText.Trim() == "" ? "0" : this.TextBoxText; }
			set { this.TextBoxText = value; }
		}
	}
}
