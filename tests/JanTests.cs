/*
 * Checks the JAN control in its JAN-13 and JAN-8 forms. Codes given without a check digit gain
 * one, and a wrong check digit is flagged while the computed one is drawn. Letters, or a length
 * wrong for the form, are refused.
 */
using System;
using Lorsavel.BarcodeStudio.Control;
using Xunit;
using ZXing;

namespace Lorsavel.BarcodeStudio.Tests
{
	public class JanTests
	{
		[Fact]
		public void Jan13ScansAsItsDigits()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			jan._JAN = JAN.JAN13;
			jan.Code = "490123456789";
			Assert.Equal("4901234567894", Scan.Text(jan.Image, BarcodeFormat.EAN_13));
			Assert.Equal(BS_Error.NOTHING, jan.GetError());
		}

		[Fact]
		public void Jan8ScansAsItsDigits()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			jan.Code = "4512345";
			Assert.Equal("45123450", Scan.Text(jan.Image, BarcodeFormat.EAN_8));
			// A copy given a new code draws its own bars and leaves the control's as they were.
			Jan8 copy = (Jan8)jan.GetBarcode();
			copy.Code = "4901234";
			Assert.Equal("49012347", Scan.Text(copy.Image, BarcodeFormat.EAN_8));
			Assert.Equal("45123450", Scan.Text(jan.Image, BarcodeFormat.EAN_8));
		}

		[Fact]
		public void WrongCheckDigitIsFlaggedAndTheComputedOneDrawn()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			jan.Code = "45123451";
			// 45123451 ends in 1 but the computed digit is 0, so the error is set and 45123450 is
			// drawn.
			Assert.Equal(BS_Error.CHECKSUM, jan.GetError());
			Assert.Equal("45123450", Scan.Text(jan.Image, BarcodeFormat.EAN_8));
			jan._JAN = JAN.JAN13;
			jan.Code = "4901234567890";
			Assert.Equal(BS_Error.CHECKSUM, jan.GetError());
		}

		[Fact]
		public void CodeWithALetterOrWrongLengthIsRefusedAndTheOldCodeKept()
		{
			BarcodeStudioJAN jan = new BarcodeStudioJAN();
			jan._JAN = JAN.JAN13;
			jan.Code = "4901234567894";
			Assert.Throws<ArgumentOutOfRangeException>(() => jan.Code = "49012345678A4");
			// Seven digits suit JAN-8 but not JAN-13, so this code is refused as well.
			Assert.Throws<ArgumentOutOfRangeException>(() => jan.Code = "4512345");
			Assert.Equal("4901234567894", jan.Code);
			Assert.Equal("4901234567894", Scan.Text(jan.Image, BarcodeFormat.EAN_13));
		}
	}
}
