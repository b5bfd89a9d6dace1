/*
 * Checks Code 39, NW-7 and Industrial 2 of 5. Each must scan back as its text, and NW-7 and Code
 * 39 take start and stop characters either added by the control or carried in the code. Industrial
 * must draw the bars of its table, and characters outside a symbology are refused.
 */
using System;
using System.Drawing;
using Lorsavel.BarcodeStudio.Control;
using Xunit;
using ZXing;

namespace Lorsavel.BarcodeStudio.Tests
{
	/// <summary>
	/// Code 39, NW-7 and Industrial 2 of 5.
	/// </summary>
	public class DiscreteTests
	{
		[Fact]
		public void Code39ScansAsItsText()
		{
			BarcodeStudioCode39 code39 = new BarcodeStudioCode39();
			code39.Code = "ABC-12 $/+%.";
			Assert.Equal("ABC-12 $/+%.", Scan.Text(code39.Image, BarcodeFormat.CODE_39));
		}

		[Fact]
		public void Nw7DrawsTheChosenStartAndStopCharacters()
		{
			BarcodeStudioNW7 nw7 = new BarcodeStudioNW7();
			nw7.Code = "0123-$:/.+";
			nw7.StartChar = NW7StartAndStopChar.B;
			nw7.StopChar = NW7StartAndStopChar.D;
			// Whole-pixel widths: the reader's width classes are strict for the 3-wide-bar characters.
			nw7.PageUnit = GraphicsUnit.Pixel;
			nw7.IsDrawPixelUnit = true;
			nw7.BarWidth = 3;
			Assert.Equal("B0123-$:/.+D", Scan.Text(nw7.Image, BarcodeFormat.CODABAR));
		}

		[Fact]
		public void WithoutAddCharTheCodeCarriesItsOwnStartAndStop()
		{
			BarcodeStudioCode39 code39 = new BarcodeStudioCode39();
			code39.IsAddChar = false;
			// With IsAddChar off, the asterisks in the code are the Code 39 start and stop, which
			// the reader drops. NW-7's C start and stop, by contrast, stay in the scanned text.
			code39.Code = "*XYZ9*";
			Assert.Equal("XYZ9", Scan.Text(code39.Image, BarcodeFormat.CODE_39));
			BarcodeStudioNW7 nw7 = new BarcodeStudioNW7();
			nw7.IsAddChar = false;
			nw7.Code = "C4567C";
			Assert.Equal("C4567C", Scan.Text(nw7.Image, BarcodeFormat.CODABAR));
		}

		[Fact]
		public void IndustrialDrawsTheBarsOfItsTable()
		{
			BarcodeStudioIndustrial industrial = new BarcodeStudioIndustrial();
			industrial.Code = "12";
			industrial.PageUnit = GraphicsUnit.Pixel;
			industrial.IsDrawPixelUnit = true;
			// With 2-pixel narrow elements and ratio 3, wide bars are 6 pixels, so each W in the
			// pattern reads 6 and each N or space reads 2.
			industrial.BarWidth = 2;
			industrial.Ratio = 3;
			// Start WWN, 1 = WNNNW, 2 = NWNNW, stop WNW; every space narrow.
			Assert.Equal("6,2,6,2,2,2," + "6,2,2,2,2,2,2,2,6,2," + "2,2,6,2,2,2,2,2,6,2," + "6,2,2,2,6",
				Scan.Runs(industrial.Image, 5));
		}

		[Fact]
		public void CharactersTheSymbologyCannotCarryAreRefused()
		{
			BarcodeStudioCode39 code39 = new BarcodeStudioCode39();
			Assert.Throws<ArgumentOutOfRangeException>(() => code39.Code = "abc");
			// The refused code leaves the default in place.
			Assert.Equal("CODE39", code39.Code);
			BarcodeStudioIndustrial industrial = new BarcodeStudioIndustrial();
			Assert.Throws<ArgumentOutOfRangeException>(() => industrial.Code = "12A4");
			Assert.Equal("123456", industrial.Code);
			BarcodeStudioNW7 nw7 = new BarcodeStudioNW7();
			Assert.Throws<ArgumentOutOfRangeException>(() => nw7.Code = "12E4");
		}
	}
}
