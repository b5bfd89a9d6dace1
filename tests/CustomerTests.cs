using System;
using System.Drawing;
using System.Text;
using Lorsavel.BarcodeStudio.Control;
using Xunit;

namespace Lorsavel.BarcodeStudio.Tests
{
	public class CustomerTests
	{
		/// <summary>
		/// Reads the bars back at 10 pixels a millimetre: 1 long, 2 upper half, 3 lower half, 4 timing.
		/// </summary>
		private static string Bars(string code)
		{
			BarcodeStudioCustomer customer = new BarcodeStudioCustomer();
			customer.Code = code;
			customer.IsDrawPixelUnit = true;
			customer.PrinterDPI = 254;
			Bitmap image = (Bitmap)customer.Image;
			StringBuilder bars = new StringBuilder();
			// A 2 mm quiet zone, a 1.2 mm pitch, 0.6 mm bars and 1.2 mm thirds of the 3.6 mm height.
			for (int x = 23; x < image.Width - 20; x += 12)
			{
				bool top = image.GetPixel(x, 26).GetBrightness() < 0.5f;
				bool bottom = image.GetPixel(x, 50).GetBrightness() < 0.5f;
				Assert.True(image.GetPixel(x, 38).GetBrightness() < 0.5f);
				bars.Append(top && bottom ? '1' : top ? '2' : bottom ? '3' : '4');
			}
			return bars.ToString();
		}

		[Fact]
		public void PostalCodeWithAddressNumberGivesTheTableBars()
		{
			// start, 2630023, 3-30-8-403, CC4 three times, check 5, stop
			Assert.Equal("13" + "132321312144144132312" + "312414312144414231414123144312" + "432432432" + "141" + "31",
				Bars("26300233-30-8-403"));
		}

		[Fact]
		public void LettersAreAControlCodeAndADigit()
		{
			// start, 0640941, B = CC1 1, 3-10, A = CC1 0, 1, CC4 four times, check 15 = CC5, stop
			Assert.Equal("13" + "144321123144411123114" + "324114" + "312414114144" + "324144" + "114" + "432432432432" + "243" + "31",
				Bars("0640941B3-10A1"));
		}

		[Fact]
		public void SizeRatioScalesTheSymbolAndIsRangeChecked()
		{
			BarcodeStudioCustomer customer = new BarcodeStudioCustomer();
			customer.QuietZone = 2;
			SizeF standard = customer.BarcodeSize;
			Assert.Equal(79.8f, standard.Width - 4, 3);
			Assert.Equal(3.6f, standard.Height - 4, 3);
			foreach (float ratio in new[] { 8f, 11.5f })
			{
				customer.SizeRatio = ratio;
				SizeF size = customer.BarcodeSize;
				Assert.Equal((standard.Width - 4) * ratio / 10, size.Width - 4, 3);
				Assert.Equal((standard.Height - 4) * ratio / 10, size.Height - 4, 3);
			}
			Assert.Throws<ArgumentOutOfRangeException>(() => customer.SizeRatio = 12);
			Assert.Equal(11.5f, customer.SizeRatio);
			Assert.Throws<ArgumentOutOfRangeException>(() => customer.Code = "263002a");
		}
	}
}
