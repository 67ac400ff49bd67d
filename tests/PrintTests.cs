// Print setup, preview and print of the grid, on the default printer (CUPS' PDF printer here).
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZENLEREX.Client.PM.Tests
{
	public class PrintTests : Screen
	{
		// The first page that the preview dialog opened by 预览 shows.
		private Bitmap Preview()
		{
			PrintDocument document = null;
			// The helper closes the preview dialog but keeps its document. That document is
			// printed again through a preview controller to get the pages as images.
			this.Click("PrintViewButton", delegate(Form form) { document = ((PrintPreviewDialog)form).Document; });
			PreviewPrintController controller = new PreviewPrintController();
			document.PrintController = controller;
			document.Print();
			// Single holds because the control is scaled down to fit inside the margins.
			return (Bitmap)controller.GetPreviewPageInfo().Single().Image;
		}
		private void OpenTwoBrackets()
		{
			this.Open(Data(Bracket(1, 0, "3000", 3, 0) + Bracket(2, 3000, "", 10, 210), "5000", "0"));
		}

		[Fact]
		public void PreviewShowsTheGridOnAPortraitPage()
		{
			this.OpenTwoBrackets();
			Bitmap page = this.Preview();
			Assert.True(page.Height > page.Width);
			// The grid's header is drawn at the top left margin.
			Assert.NotEqual(Color.White.ToArgb(), page.GetPixel(110, 105).ToArgb());
		}

		[Fact]
		public void LandscapeChosenInSetupTurnsThePreview()
		{
			this.OpenTwoBrackets();
			this.Click("PrintSetButton", delegate(Form form)
			{
				((RadioButton)form.Controls.Find("radio_landscape", true).Single()).Checked = true;
				((Button)form.Controls.Find("button_ok", true).Single()).PerformClick();
			});
			Bitmap page = this.Preview();
			// With landscape chosen, the preview's paper is turned so that its width exceeds its
			// height.
			Assert.True(page.Width > page.Height);
		}

		[Fact]
		public void PrintWritesAPage()
		{
			this.OpenTwoBrackets();
			string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			// The PDFs already in the folder are counted first, so files from earlier runs are not
			// taken for this one.
			int before = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Length : 0;
			Assert.Empty(this.Click("PrintButton"));
			// The printer writes its file some time after Print returns, so the loop polls once a
			// second for up to 60 seconds.
			for (int i = 0; i < 60 && (!Directory.Exists(folder) || Directory.GetFiles(folder, "*.pdf").Length == before); i++)
				Thread.Sleep(1000);
			Assert.Equal(before + 1, Directory.GetFiles(folder, "*.pdf").Length);
		}
	}
}
