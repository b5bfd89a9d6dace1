/*
 * Checks Code 128 and GS1-128 through their controls: each start code, escape sequences, AI
 * checking, the printed text and bar width correction. Results are read back from the drawn image
 * with ZXing, so escapes are judged by what a scanner returns.
 */
using System;
using System.Drawing;
using System.Reflection;
using Lorsavel.BarcodeStudio.Control;
using Xunit;
using ZXing;

namespace Lorsavel.BarcodeStudio.Tests
{
	public class Code128Tests
	{
		/// <summary>
		/// The text the barcode prints under the bars.
		/// </summary>
		private static string Printed(BarcodeStudioBase control)
		{
			// The text is taken from a copy. Its GetError runs first, then the private strHRCCode
			// field of Barcode is read through reflection, leaving the control itself untouched.
			IBarcode copy = control.GetBarcode();
			copy.GetError();
			return typeof(Barcode).GetField("strHRCCode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(copy).ToString();
		}

		[Theory]
		[InlineData(Code128StartCodes.A, "CODE-128 A\t")]
		[InlineData(Code128StartCodes.B, "Code 128 b~")]
		[InlineData(Code128StartCodes.C, "0123456789")]
		[InlineData(Code128StartCodes.Auto, "AB12345678cd\t9")]
		public void Code128ScansInEachStartCode(Code128StartCodes start, string code)
		{
			BarcodeStudioCode128 code128 = new BarcodeStudioCode128();
			code128.StartCode = start;
			code128.Code = code;
			Assert.Equal(code, Scan.Text(code128.Image, BarcodeFormat.CODE_128));
		}

		[Fact]
		public void EscapedFnc1AndEscapeCharacterScan()
		{
			BarcodeStudioCode128 code128 = new BarcodeStudioCode128();
			code128.ESCChar = '~';
			// With ~ as the escape, ~1 becomes FNC1, which the reader returns as a GS character,
			// and ~~ becomes a single literal ~.
			code128.Code = "AB~1CD~~E";
			Assert.Equal("AB\u001dCD~E", Scan.Gs1(code128.Image));
		}

		[Fact]
		public void Gs1128ScansAsGs1DataAndPrintsTheAIs()
		{
			BarcodeStudioEAN128 ean = new BarcodeStudioEAN128();
			ean.ESCChar = '#';
			ean.Code = "0104912345678904#110ABC123";
			// The ]C1 prefix shows that the symbol opens with FNC1, and the #1 between the fields
			// comes back as a GS separator.
			Assert.Equal("]C10104912345678904\u001d10ABC123", Scan.Gs1(ean.Image));
			Assert.Equal("(01)04912345678904(10)ABC123", Printed(ean));
			Assert.Equal(BS_Error.NOTHING, ean.GetError());
		}

		[Fact]
		public void CodeThatBreaksTheAIRulesIsFlaggedAndStillDrawn()
		{
			BarcodeStudioEAN128 ean = new BarcodeStudioEAN128();
			ean.ESCChar = '#';
			// AI 01 takes 14 digits but only 13 follow, so the error is set while the bars are
			// still drawn from the code as given.
			ean.Code = "01049123456789#110ABC";
			Assert.Equal(BS_Error.EAN128AI, ean.GetError());
			Assert.Equal("]C101049123456789\u001d10ABC", Scan.Gs1(ean.Image));
			// Data after a valid field that starts no known AI, or an AI cut short, is flagged too.
			ean.Code = "0104912345678904#1ZZ123";
			Assert.Equal(BS_Error.EAN128AI, ean.GetError());
			Assert.EndsWith("ZZ123", Printed(ean));
			ean.Code = "0104912345678904#1310";
			Assert.Equal(BS_Error.EAN128AI, ean.GetError());
		}

		[Fact]
		public void LetterEscapeCharacterIsRefused()
		{
			BarcodeStudioCode128 code128 = new BarcodeStudioCode128();
			char before = code128.ESCChar;
			Assert.Throws<ArgumentOutOfRangeException>(() => code128.ESCChar = 'A');
			Assert.Equal(before, code128.ESCChar);
			BarcodeStudioEAN128 ean = new BarcodeStudioEAN128();
			Assert.Throws<ArgumentOutOfRangeException>(() => ean.ESCChar = 'A');
		}

		[Fact]
		public void BarCorrectionChangesTheDrawnWidthsByTheGivenDots()
		{
			BarcodeStudioCode128 code128 = new BarcodeStudioCode128();
			code128.PageUnit = GraphicsUnit.Pixel;
			code128.IsDrawPixelUnit = true;
			code128.BarWidth = 3;
			code128.BarCorrectionB = 1;
			code128.BarCorrectionW = -1;
			// Runs start with a bar, so even indexes are bars and odd ones spaces. With 3-pixel
			// modules, a narrow bar of 3 becomes 4 and the space after it becomes 2.
			string[] plain = Scan.Runs(code128.Image, 5).Split(',');
			code128.IsAdjustBar = true;
			string[] adjusted = Scan.Runs(code128.Image, 5).Split(',');
			Assert.Equal(plain.Length, adjusted.Length);
			for (int i = 0; i < plain.Length; i++)
			{
				Assert.Equal(int.Parse(plain[i]) + (i % 2 == 0 ? 1 : -1), int.Parse(adjusted[i]));
			}
			Assert.Equal("Code128", Scan.Text(code128.Image, BarcodeFormat.CODE_128));
		}
	}
}
