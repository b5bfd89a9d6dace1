/*
 * Checks one 44-digit code against two EAN128CVS controls: the one from this library and the one
 * from the assembly under the cvs alias, here called Product. Both must scan as GS1 data, the
 * check digit is appended or checked, automatic setting draws whole dots, and Product refuses
 * letters.
 */
extern alias cvs;
using System;
using System.Drawing;
using System.Linq;
using Lorsavel.BarcodeStudio.Control;
using Xunit;
using ZXing;
using Product = cvs::Lorsavel.BarcodeStudio.EAN128CVS.Control.BarcodeStudioEAN128CVS;

namespace Lorsavel.BarcodeStudio.Tests
{
	public class EAN128CVSTests
	{
		private const string Code = "91912345000000000000000000001126123100010006";

		[Fact]
		public void ControlScansAsGs1Data()
		{
			BarcodeStudioEAN128CVS control = new BarcodeStudioEAN128CVS();
			control.Code = Code;
			Assert.Equal("]C1" + Code, Scan.Gs1(control.Image));
			Assert.Equal(BS_Error.NOTHING, control.GetError());
		}

		[Fact]
		public void ProductControlScansAsGs1Data()
		{
			Product control = new Product();
			control.Code = Code;
			Assert.Equal("]C1" + Code, Scan.Gs1(control.Image));
		}

		[Fact]
		public void CheckDigitIsAppendedOrChecked()
		{
			BarcodeStudioEAN128CVS control = new BarcodeStudioEAN128CVS();
			// Given 43 digits, the control appends the check digit, and the result scans as the
			// full constant ending in 6.
			control.Code = Code.Substring(0, 43);
			Assert.Equal("]C1" + Code, Scan.Gs1(control.Image));
			control.Code = Code.Substring(0, 43) + "7";
			Assert.Equal(BS_Error.CHECKSUM, control.GetError());
		}

		[Fact]
		public void AutoSettingDrawsWholeDotsAtEachResolution()
		{
			BarcodeStudioEAN128CVS control = new BarcodeStudioEAN128CVS();
			control.IsDrawPixelUnit = true;
			control.IsAutoSetting = true;
			control.PrinterDPI = 1000;
			// 288 modules and two 10-module quiet zones within 60 mm: 2 dots at 300 dpi, 4 at 600.
			foreach (var dpi in new[] { new { Setting = DPI.DPI300, Dots = 2 }, new { Setting = DPI.DPI600, Dots = 4 } })
			{
				// At 300 dpi, 60 mm is 708.7 dots over 308 modules, or 2.3 dots each, so 2; at 600
				// dpi it is 4.6, so 4. PrinterDPI stays 1000, so the dots follow AutoSettingDPI.
				control.AutoSettingDPI = dpi.Setting;
				int[] runs = Scan.Runs(control.Image, 5).Split(',').Select(int.Parse).ToArray();
				Assert.Equal(dpi.Dots, runs.Min());
				Assert.All(runs, run => Assert.Equal(0, run % dpi.Dots));
				Assert.Equal(288 * dpi.Dots, runs.Sum());
			}
		}

		[Fact]
		public void CodeWithALetterIsRefusedByTheProductControl()
		{
			Product control = new Product();
			ArgumentException refused = Assert.Throws<ArgumentException>(() => control.Code = Code.Substring(0, 43) + "A");
			// The exact type is checked, so a subclass such as ArgumentOutOfRangeException would
			// fail. The unchanged Code shows that the default is this same constant.
			Assert.Equal(typeof(ArgumentException), refused.GetType());
			Assert.Equal(Code, control.Code);
		}
	}
}
