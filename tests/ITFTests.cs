/*
 * Checks the ITF control in its ITF-14, ITF-16 and ITF-6 forms: check digits appended or checked,
 * bearer bars, and refusal of a ratio outside its range.
 */
using System;
using Lorsavel.BarcodeStudio.Control;
using Xunit;
using ZXing;

namespace Lorsavel.BarcodeStudio.Tests
{
	public class ITFTests
	{
		private static BarcodeStudioITF Control(ITF type, string code)
		{
			BarcodeStudioITF itf = new BarcodeStudioITF();
			// The variant is set before the code, so the code is taken under that variant.
			itf._ITF = type;
			itf.Code = code;
			return itf;
		}

		[Fact]
		public void Itf14ScansWithItsCheckDigit()
		{
			Assert.Equal("14901234567891", Scan.Text(Control(ITF.ITF14, "1490123456789").Image, BarcodeFormat.ITF));
		}

		[Fact]
		public void Itf16ScansWithItsCheckDigit()
		{
			Assert.Equal("0104901234567893", Scan.Text(Control(ITF.ITF16, "010490123456789").Image, BarcodeFormat.ITF));
		}

		[Fact]
		public void Itf6ScansWithItsCheckDigit()
		{
			Assert.Equal("123457", Scan.Text(Control(ITF.ITF6, "12345").Image, BarcodeFormat.ITF));
		}

		[Fact]
		public void ScansWithoutBearerBarsAndKeepsThemAcrossVariants()
		{
			BarcodeStudioITF itf = Control(ITF.ITF14, "14901234567891");
			itf.IsShowBarerBar = false;
			Assert.Equal("14901234567891", Scan.Text(itf.Image, BarcodeFormat.ITF));
			// Switching to ITF-16 keeps IsShowBarerBar off, while the drawn code changes to
			// 0104901234567893.
			itf._ITF = ITF.ITF16;
			Assert.False(itf.IsShowBarerBar);
			Assert.Equal("0104901234567893", Scan.Text(itf.Image, BarcodeFormat.ITF));
		}

		[Fact]
		public void WrongCheckDigitIsFlagged()
		{
			BarcodeStudioITF itf = Control(ITF.ITF14, "14901234567892");
			Assert.Equal(BS_Error.CHECKSUM, itf.GetError());
			// The bars carry the computed check digit 1, not the 2 that was given.
			Assert.Equal("14901234567891", Scan.Text(itf.Image, BarcodeFormat.ITF));
		}

		[Fact]
		public void RatioOutsideTheRangeIsRefusedAndTheDrawingKept()
		{
			BarcodeStudioITF itf = Control(ITF.ITF6, "123457");
			itf.Ratio = 3.0f;
			System.Drawing.SizeF before = itf.BarcodeSize;
			Assert.Throws<ArgumentOutOfRangeException>(() => itf.Ratio = 3.5f);
			Assert.Equal(3.0f, itf.Ratio);
			// The refused 3.5 leaves both the ratio and the drawn size as they were at 3.0.
			Assert.Equal(before, itf.BarcodeSize);
			Assert.Equal("123457", Scan.Text(itf.Image, BarcodeFormat.ITF));
		}
	}
}
