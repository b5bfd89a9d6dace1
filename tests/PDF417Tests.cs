/*
 * Checks the PDF417 control: each input mode, error correction levels, fixed rows and columns,
 * compact rows, numeric-only data and oversized grids. Data goes in as ASCII bytes through
 * BinaryCode and is read back from the image with ZXing, while the Code property keeps its sample
 * text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using Lorsavel.BarcodeStudio.TD;
using Lorsavel.BarcodeStudio.TD.Control;
using Xunit;
using ZXing;

namespace Lorsavel.BarcodeStudio.Tests
{
	public class PDF417Tests
	{
		private static string Read(BarcodeStudioPDF417 pdf)
		{
			return Scan.Text(pdf.Image, BarcodeFormat.PDF_417);
		}

		private static BarcodeStudioPDF417 Control(string text)
		{
			BarcodeStudioPDF417 pdf = new BarcodeStudioPDF417();
			pdf.BinaryCode = Encoding.ASCII.GetBytes(text);
			return pdf;
		}

		[Theory]
		[InlineData(PDF417_INPUT_MODE.AUTO, "Auto: 12345678901234567890 and text, bytes \u007f")]
		[InlineData(PDF417_INPUT_MODE.NUMBER, "98765432109876543210123")]
		[InlineData(PDF417_INPUT_MODE.CHAR, "Text Compaction: a-z A-Z 0-9 & # + % = ^ ; < > @ [ ] _ ` ~ ! , : - . $ / \" | * ( ) ? { } '")]
		[InlineData(PDF417_INPUT_MODE.BINARY, "Byte compaction \u0001\u0002 {data}")]
		public void EachInputModeScans(PDF417_INPUT_MODE mode, string text)
		{
			BarcodeStudioPDF417 pdf = Control(text);
			pdf.InputMode = mode;
			Assert.Equal(BS_Error.NOTHING, pdf.GetError());
			Assert.Equal(text, Read(pdf));
		}

		[Fact]
		public void LevelsAndFixedOrAutomaticSizesScan()
		{
			BarcodeStudioPDF417 pdf = Control("PDF417 error correction levels 0123456789");
			foreach (int level in new[] { 0, 4, 8, -1 })
			{
				pdf.ErrorCorrectLevel = level;
				Assert.Equal("PDF417 error correction levels 0123456789", Read(pdf));
			}
			pdf.ErrorCorrectLevel = 2;
			pdf.Rows = 12;
			pdf.Columns = 6;
			Assert.Equal(BS_Error.NOTHING, pdf.GetError());
			Assert.Equal("PDF417 error correction levels 0123456789", Read(pdf));
		}

		[Fact]
		public void CompactRowsEndWithOneModuleStop()
		{
			BarcodeStudioPDF417 pdf = Control("Compact PDF417");
			pdf.ProcessMode = PDF417_PROCESS_MODE.COMPACT;
			pdf.Columns = 3;
			pdf.PageUnit = GraphicsUnit.Pixel;
			pdf.IsDrawPixelUnit = true;
			pdf.BarWidth = 2;
			pdf.QuietZone = 4;
			Bitmap image = (Bitmap)pdf.Image;
			// Start (17) + left row indicator (17) + 3 data columns (51) + 1-module stop, 2 pixels
			// a module, between 4-pixel quiet zones.
			Assert.Equal(4 + 86 * 2 + 4, image.Width);
			// Rows from y = 5 up to the bottom quiet zone are sampled every 2 pixels.
			for (int y = 5; y < image.Height - 4; y += 2)
			{
				string[] runs = Scan.Runs(image, y).Split(',');
				// This is the start pattern at 2 pixels a module: a 16-pixel bar, six 2-pixel
				// runs, then a 6-pixel bar.
				Assert.Equal("16,2,2,2,2,2,2,6", string.Join(",", runs.Take(8)));
				// Width-5 is the last pixel before the right quiet zone and must be dark. Width-7,
				// just left of a 2-pixel stop, must be light, which shows the stop is one module
				// wide.
				Assert.True(image.GetPixel(image.Width - 5, y).GetBrightness() < 0.5f);
				Assert.True(image.GetPixel(image.Width - 7, y).GetBrightness() >= 0.5f);
			}
		}

		[Fact]
		public void NumericModeTakesDigitsOnly()
		{
			BarcodeStudioPDF417 pdf = Control("0123456789");
			pdf.InputMode = PDF417_INPUT_MODE.NUMBER;
			Assert.Equal("0123456789", Read(pdf));
			pdf.BinaryCode = Encoding.ASCII.GetBytes("01234A6789");
			Assert.Equal(BS_Error.CODECHAR, pdf.GetError());
		}

		[Fact]
		public void OversizedOrOverfullFixedGridsAreFlagged()
		{
			BarcodeStudioPDF417 pdf = Control("grid");
			pdf.Rows = 90;
			pdf.Columns = 30;
			// A 90 by 30 grid is flagged with some error; only the 3 by 1 grid overfilled with 100
			// bytes is tied to CODELENGTH.
			Assert.NotEqual(BS_Error.NOTHING, pdf.GetError());
			pdf.Rows = 3;
			pdf.Columns = 1;
			pdf.BinaryCode = Encoding.ASCII.GetBytes(new string('z', 100));
			Assert.Equal(BS_Error.CODELENGTH, pdf.GetError());
		}

		[Fact]
		public void CodeKeepsTheSampleText()
		{
			BarcodeStudioPDF417 pdf = new BarcodeStudioPDF417();
			string sample = pdf.Code;
			pdf.Code = "changed";
			// Setting Code leaves the sample text in place, which is why these tests supply their
			// data through BinaryCode.
			Assert.Equal(sample, pdf.Code);
			Assert.Equal(sample, Read(pdf));
		}
	}
}
