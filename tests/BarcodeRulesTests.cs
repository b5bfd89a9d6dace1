/*
 * Checks the shared rules of the barcode controls through the JAN control and its default EAN-8
 * code 49123494: rotation, sizing in printer dots, auto sizing, copies from GetBarcode and refusal
 * of out-of-range settings. Images are read back with ZXing through the Scan helper, so each
 * drawing is judged by what a scanner returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio.Control;
using Xunit;
using ZXing;

namespace Lorsavel.BarcodeStudio.Tests
{
	/// <summary>
	/// The rules of the Barcode base that every control rests on, run through the JAN control.
	/// </summary>
	public class BarcodeRulesTests
	{
		[Fact]
		public void Rotation90SwapsTheSizeAndStillScans()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			SizeF upright = jan.BarcodeSize;
			jan.Rotation = RotationAngle.Rotate90;
			// A quarter turn swaps width and height exactly, so the image comes out taller than it
			// is wide.
			Assert.Equal(new SizeF(upright.Height, upright.Width), jan.BarcodeSize);
			Image image = jan.Image;
			Assert.True(image.Height > image.Width);
			Assert.Equal("49123494", Scan.Text(image, BarcodeFormat.EAN_8));
		}

		[Fact]
		public void PixelDrawingUsesPrinterDpi()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			jan.IsDrawPixelUnit = true;
			// 81 modules of 0.33 mm with the quiet zones: 26.73 mm.
			jan.PrinterDPI = 300;
			// The width is 26.73 mm / 25.4 × 300 = 315.7, which comes out as 316; at 600 dpi,
			// 631.4 gives 631. The size is therefore rounded to whole dots.
			Assert.Equal(316f, jan.BarcodeSize.Width);
			jan.PrinterDPI = 600;
			Assert.Equal(631f, jan.BarcodeSize.Width);
			Assert.Equal("49123494", Scan.Text(jan.Image, BarcodeFormat.EAN_8));
		}

		[Fact]
		public void AutoSizeSizesTheControlToTheBarcode()
		{
			using (Form form = new Form())
			{
				BarcodeStudioJAN jan = new BarcodeStudioJAN();
				form.Controls.Add(jan);
				form.Show();
				jan.SizeMode = BSCSizeMode.AutoSize;
				Application.DoEvents();
				float dpi;
				using (Graphics g = jan.CreateGraphics())
				{
					dpi = g.DpiX;
				}
				// Here BarcodeSize is in millimetres and the control size is cut down to whole
				// pixels; for example, 26.73 mm at 96 dpi gives 101.02, so 101.
				Assert.Equal((int)(jan.BarcodeSize.Width / 25.4f * dpi), jan.Width);
				Assert.Equal((int)(jan.BarcodeSize.Height / 25.4f * dpi), jan.Height);
			}
		}

		[Fact]
		public void GetBarcodeReturnsACopyThatChangesDoNotReach()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			Barcode copy = (Barcode)jan.GetBarcode();
			copy.Code = "4512345";
			copy.BarWidth = 1;
			Assert.Equal("49123494", jan.Code);
			Assert.Equal(0f, jan.BarWidth);
			Assert.Equal("49123494", Scan.Text(jan.Image, BarcodeFormat.EAN_8));
			Assert.Equal("45123450", Scan.Text(copy.Image, BarcodeFormat.EAN_8));
		}

		[Fact]
		public void OutOfRangeSettingsAreRefused()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			// Each refused setting throws, and the final asserts show that the defaults 0, 600 and
			// 8 stay in place.
			Assert.Throws<ArgumentOutOfRangeException>(() => jan.BarWidth = 101);
			Assert.Throws<ArgumentOutOfRangeException>(() => jan.BarWidth = -1);
			Assert.Throws<ArgumentOutOfRangeException>(() => jan.PrinterDPI = 0);
			Assert.Throws<ArgumentOutOfRangeException>(() => jan.PrinterDPI = 2001);
			Assert.Throws<ArgumentOutOfRangeException>(() => jan.HRCFont = new Font(FontFamily.GenericSansSerif, 21f));
			Assert.Throws<ArgumentNullException>(() => jan.HRCFont = null);
			Assert.Equal(0f, jan.BarWidth);
			Assert.Equal(600, jan.PrinterDPI);
			Assert.Equal(8f, jan.HRCFontSize);
		}
	}
}
