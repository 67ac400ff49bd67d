// Help (F1) and exit (退出).
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZENLEREX.Client.PM.Tests
{
	public class HelpExitTests : Screen
	{
		[Fact]
		public void F1ShowsTheScreensHelp()
		{
			this.Open(null);
			// Single requires exactly one message window, which shows the screen's help text.
			Assert.StartsWith("个人所得税税率", this.FormKey(Keys.F1).Single());
		}

		[Fact]
		public void ExitClosesTheScreen()
		{
			this.Open(null);
			Assert.Empty(this.Click("ExitButton"));
			// Exit disposes the form.
			Assert.True(this.Form.IsDisposed);
		}
	}
}
