// The client's common helpers: the session's static values, the request DataSet of a server
// operation, modal messages, control look-up and rights.
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// Static fields shared by the whole process: the service instance, the caption of every
	/// MessageWindow and the rights list that Security checks. Changing any of them affects every
	/// later call, on any screen.
	/// </summary>
	public class StaticVariable
	{
		/// <summary>
		/// 应用服务器
		/// </summary>
		public static ZENLEREX.WebService.ZENLEREXWebService sZENLEREXWebService;
		/// <summary>
		/// 消息窗口标题
		/// </summary>
		public static string MessageBoxTitle = string.Empty;
		/// <summary>
		/// 登录用户拥有的权限代码
		/// </summary>
		public static ArrayList UserRights = new ArrayList();
	}

	public class AccessDataSet
	{
		/// <summary>
		/// 建立请求数据集：其 Operation 表写明服务器操作代码
		/// </summary>
		public DataSet CreatInDataSet(string ObjectCode)
		{
			DataSet myDataSet = new DataSet("InDataSet");
			DataTable myDataTable = myDataSet.Tables.Add("Operation");
			myDataTable.Columns.Add("ObjectCode");
			// The single Operation row is the one the service reads as row 0 to choose the
			// operation. A caller adds any further tables, such as the brackets to store, to this
			// same DataSet before sending it.
			myDataTable.Rows.Add(new object[] { ObjectCode });
			return myDataSet;
		}
	}

	/// <summary>
	/// Builds its own dialog instead of a MessageBox. The label is named labelMessage, and that
	/// name is how the test helper reads a shown message, so renaming it breaks those tests.
	/// </summary>
	public class MessageWindow
	{
		/// <summary>
		/// 模式消息窗口
		/// </summary>
		public static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
		{
			// The using block disposes the form and its controls once ShowDialog has returned.
			using (Form myForm = new Form())
			{
				myForm.Text = Caption;
				myForm.FormBorderStyle = FormBorderStyle.FixedDialog;
				myForm.MinimizeBox = false;
				myForm.MaximizeBox = false;
				myForm.ShowInTaskbar = false;
				myForm.StartPosition = FormStartPosition.CenterParent;
				myForm.AutoSize = true;
				myForm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				FlowLayoutPanel myPanel = new FlowLayoutPanel();
				myPanel.AutoSize = true;
				myPanel.Padding = new Padding(8);
				myForm.Controls.Add(myPanel);
				Icon myIcon = null;
				// Any other icon value, such as None, leaves myIcon null, so no picture is added.
				switch (Icon)
				{
					case MessageBoxIcon.Error:
						myIcon = SystemIcons.Error;
						break;
					case MessageBoxIcon.Warning:
						myIcon = SystemIcons.Warning;
						break;
					case MessageBoxIcon.Information:
						myIcon = SystemIcons.Information;
						break;
					case MessageBoxIcon.Question:
						myIcon = SystemIcons.Question;
						break;
				}
				if (myIcon != null)
				{
					PictureBox myPicture = new PictureBox();
					myPicture.Image = myIcon.ToBitmap();
					myPicture.SizeMode = PictureBoxSizeMode.AutoSize;
					myPanel.Controls.Add(myPicture);
				}
				Label myLabel = new Label();
				myLabel.Name = "labelMessage";
				myLabel.Text = Text;
				myLabel.AutoSize = true;
				// A height of 0 leaves the height free, so long text wraps at 400 pixels and grows
				// downwards.
				myLabel.MaximumSize = new Size(400, 0);
				myLabel.Margin = new Padding(8, 12, 8, 12);
				myPanel.Controls.Add(myLabel);
				// The flow break after the label puts the buttons on a line of their own.
				myPanel.SetFlowBreak(myLabel, true);
				// Any Buttons value other than OKCancel or YesNo falls back to a single OK button.
				DialogResult[] Results = new DialogResult[] { DialogResult.OK };
				if (Buttons == MessageBoxButtons.OKCancel)
					Results = new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
				else if (Buttons == MessageBoxButtons.YesNo)
					Results = new DialogResult[] { DialogResult.Yes, DialogResult.No };
				foreach (DialogResult Result in Results)
				{
					Button myButton = new Button();
					// The caption is the enum name, so buttons read OK, Cancel, Yes or No.
					myButton.Text = Result.ToString();
					myButton.DialogResult = Result;
					myPanel.Controls.Add(myButton);
				}
				// The buttons are the last controls added, so Count minus their number gives the
				// first button. For example, a picture, the label and OK and Cancel make 4
				// controls, and 4 - 2 = 2 is the OK button, which Enter presses.
				myForm.AcceptButton = (Button)myPanel.Controls[myPanel.Controls.Count - Results.Length];
				return myForm.ShowDialog();
			}
		}
	}

	public class CommonFunction
	{
		/// <summary>
		/// 在任意层级的子控件中按名称查找控件
		/// </summary>
		public static Control FindControl(Control myParent, string ControlName)
		{
			// Searches every depth of child controls. It returns the first match, or null when
			// none has the name.
			Control[] myControls = myParent.Controls.Find(ControlName, true);
			return myControls.Length == 0 ? null : myControls[0];
		}
		/// <summary>
		/// 登录用户是否拥有该权限；没有时提示用户
		/// </summary>
		public static bool Security(string KeyCode)
		{
			// ArrayList.Contains compares with Equals, so the code must match a granted right
			// exactly, including case.
			if (StaticVariable.UserRights.Contains(KeyCode)) return true;
			// On a missing right the user sees the code that was refused and false is returned.
			// The caller must stop the operation itself.
			MessageWindow.Show("您没有此操作的权限（" + KeyCode + "）！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		}
	}
}
