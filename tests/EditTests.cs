// Entering and checking brackets row by row, and deleting a row.
using Xunit;
using System.Windows.Forms;

namespace ZENLEREX.Client.PM.Tests
{
	/// <summary>
	/// Each test runs on a fresh Screen with its own data file, which Dispose deletes afterwards.
	/// </summary>
	public class EditTests : Screen
	{
		[Fact]
		public void EndingARowRebuildsTheBracketsAndMovesDown()
		{
			this.Open(null);
			this.Type(1, "3000", "3");
			Assert.Empty(this.GridKey(Keys.Down));
			this.Type(2, "12000", "10");
			Assert.Empty(this.GridKey(Keys.Enter));
			Assert.Equal("1,0,3000,3,0", this.Row(1));
			Assert.Equal("2,3000,12000,10,210", this.Row(2));
			// After two brackets an open top bracket is added with the rate raised by 5 (10 + 5 =
			// 15). Its deduction is 12000 × (15 − 10) / 100 + 210 = 810.
			Assert.Equal("3,12000,,15,810", this.Row(3));
			Assert.Equal(",,,,", this.Row(4));
			// Enter on row 2 leaves the cursor on the new top row.
			Assert.Equal(3, this.Grid.Row);
		}

		[Fact]
		public void AFractionalRateGivesTheNewTopBracketFiveMore()
		{
			this.Open(null);
			this.Type(1, "3000", "2.5");
			Assert.Empty(this.GridKey(Keys.Enter));
			// The deduction is 3000 × (7.5 − 2.5) / 100 = 150.0, and the decimal keeps its one
			// place.
			Assert.Equal("2,3000,,7.5,150.0", this.Row(2));
		}

		[Fact]
		public void DeletingARowRebuildsTheBrackets()
		{
			this.Open(Data(Bracket(1, 0, "3000", 3, 0) + Bracket(2, 3000, "12000", 10, 210) + Bracket(3, 12000, "", 20, 1410), "5000", "0"));
			this.Grid.Row = 2;
			Assert.Empty(this.Click("DelButton"));
			Assert.Equal("1,0,3000,3,0", this.Row(1));
			// The old row 3 moves up with lower limit 3000 and deduction 3000 × (20 − 3) / 100 =
			// 510.
			Assert.Equal("2,3000,,20,510", this.Row(2));
			Assert.Equal(",,,,", this.Row(3));
		}

		[Theory]
		[InlineData(2, "12000", "0", "第2行税率不能为0！")]
		[InlineData(2, "12000", "2", "税率应从小到大！")]
		[InlineData(2, "2000", "10", "第2行应纳税所得额上限必须大于应纳税所得额下限！")]
		[InlineData(2, "12000", "100", "第2行税率不能大于100！")]
		[InlineData(1, "3000", "100", "第1行税率数值错误！")]
		[InlineData(1, "", "", "第1行税率不能为零！")]
		public void ARowThatBreaksARuleShowsItsMessageAndKeepsTheCursor(int iRow, string Up, string Rate, string Message)
		{
			// Rows other than the first get two stored brackets, so row 2 is checked against row
			// 1's 3% rate.
			this.Open(iRow == 1 ? null : Data(Bracket(1, 0, "3000", 3, 0) + Bracket(2, 3000, "", 8, 90), "5000", "0"));
			this.Type(iRow, Up, Rate);
			Assert.Equal(new string[] { Message }, this.GridKey(Keys.Enter));
			// A refused row keeps the cursor on itself.
			Assert.Equal(iRow, this.Grid.Row);
		}
	}
}
