// Saving the brackets and deductions (保存 and F6), behind the save right.
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.PM.Tests
{
	public class SaveTests : Screen
	{
		[Fact]
		public void SavingStoresWhatTheScreenShows()
		{
			this.Open(null);
			this.Type(1, "3000", "3");
			// Enter ends row 1, which builds the top bracket 2 before the save. Its deduction is
			// 3000 × (8 − 3) / 100 = 150.
			this.GridKey(Keys.Enter);
			this.Box("PM_TaxRateSet_Js").TextBoxText = "5000";
			this.Box("PM_TaxRateSet_Add").TextBoxText = "1300";
			Assert.Equal(new string[] { "保存完毕！" }, this.Click("SaveButton"));
			this.Form.Dispose();
			// The screen is opened again on the same data file, so it reads back what was stored.
			this.Open(null);
			Assert.Equal("1,0,3000,3,0", this.Row(1));
			Assert.Equal("2,3000,,8,150", this.Row(2));
			Assert.Equal("5000", this.Box("PM_TaxRateSet_Js").TextBoxText);
			Assert.Equal("1300", this.Box("PM_TaxRateSet_Add").TextBoxText);
		}

		[Fact]
		public void F6Saves()
		{
			this.Open(Data(Bracket(1, 0, "3000", 3, 0) + Bracket(2, 3000, "", 8, 150), "5000", "0"));
			this.Box("PM_TaxRateSet_Js").TextBoxText = "6000";
			this.Box("PM_TaxRateSet_Add").TextBoxText = "";
			Assert.Equal(new string[] { "保存完毕！" }, this.FormKey(Keys.F6));
			Assert.Contains("<PM_TaxRateSet_Js>6000</PM_TaxRateSet_Js>", File.ReadAllText(this.DataFile));
			// The blank box is stored as 0, because MyInputText.Text reports an empty box as "0".
			Assert.Contains("<PM_TaxRateSet_Add>0</PM_TaxRateSet_Add>", File.ReadAllText(this.DataFile));
		}

		[Theory]
		[InlineData("NoRight", "您没有此操作的权限（PM_TaxRate_Edit）！")]
		[InlineData("NoDeduction", "\"减除费用\"不能为空！")]
		[InlineData("ServerRefuses", null)]
		public void ARefusedSaveShowsWhyAndStoresNothing(string Case, string Message)
		{
			if (Case == "ServerRefuses")
				this.DataFile = Path.Combine(Path.GetTempPath(), "PM_TaxRate_missing", "TaxRate.xml");
			this.Open(null);
			if (Case == "NoRight")
				StaticVariable.UserRights.Clear();
			this.Type(1, "3000", "3");
			this.Box("PM_TaxRateSet_Js").TextBoxText = Case == "NoDeduction" ? "" : "5000";
			string shown = this.Click("SaveButton").Single();
			// When Message is null the shown text is compared with itself, and only the other
			// checks decide the test.
			Assert.Equal(Message ?? shown, shown);
			Assert.NotEqual("保存完毕！", shown);
			// Open(null) writes no file beforehand, so the file's absence shows that nothing was
			// stored.
			Assert.False(File.Exists(this.DataFile));
		}
	}
}
