using System;
using System.Drawing;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// ITF（Interleaved 2 of 5）の基底クラスです。
	/// symbolArray holds one byte an element (0 narrow, 1 wide), bars and spaces in turn from a
	/// bar: the 4-element start, 5 elements a digit, the 3-element stop.
	/// </summary>
	public abstract class ITFBase : Barcode
	{
		protected int intITFLength;
		protected bool bCheckSum;
		protected bool bBarerBar = true;
		protected float fltBarerBar;
		protected float fltRatio = 2.5f;

		/// <summary>
		/// Wide (1) and narrow (0) elements of the digits 0 to 9.
		/// </summary>
		protected internal static readonly string[] Digit2Elements = {
			"00110", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "01010",
		};

		/// <summary>
		/// ベアラバーを表示するかを設定／取得します。
		/// </summary>
		public bool IsShowBarerBar
		{
			get { return bBarerBar; }
			set { bBarerBar = value; }
		}

		/// <summary>
		/// 細いバーと太いバーの比です。範囲 : 2.0～3.0
		/// </summary>
		public float Ratio
		{
			get { return fltRatio; }
			set
			{
				fltRatio = CheckRange(value, 2.0f, 3.0f, "Ratio");
			}
		}

		/// <summary>
		/// 数字のみで、チェックデジットを含む桁数か、チェックデジットを付加する時は一桁少ない桁数です。
		/// </summary>
		protected override bool IsValidCode(string value)
		{
			return (value.Length == intITFLength || (bCheckSum && value.Length == intITFLength - 1)) && IsDigits(value);
		}

		protected override bool OutSymbol()
		{
			if (bEncode)
			{
				return true;
			}
			errorFlag = BS_Error.NOTHING;
			string digits = strCode;
			if (bCheckSum)
			{
				string check = Modulus10(strCode, intITFLength - 1).ToString();
				if (strCode.Length == intITFLength && strCode.Substring(intITFLength - 1) != check)
				{
					errorFlag = BS_Error.CHECKSUM;
				}
				digits = strCode.Substring(0, intITFLength - 1) + check;
			}
			symbolArray = new byte[symbolArray.Length];
			int n = 4;
			for (int i = 0; i < intITFLength; i += 2)
			{
				// The first digit of a pair goes into the bars, the second into the spaces.
				string bars = Digit2Elements[digits[i] - '0'];
				string spaces = Digit2Elements[digits[i + 1] - '0'];
				for (int q = 0; q < 5; q++)
				{
					symbolArray[n++] = (byte)(bars[q] - '0');
					symbolArray[n++] = (byte)(spaces[q] - '0');
				}
			}
			symbolArray[n] = 1;
			strHRCCode = new StringBuilder(digits);
			bEncode = true;
			return true;
		}

		protected override bool DrawSymbol(Graphics g)
		{
			using (SolidBrush brush = new SolidBrush(barColor))
			{
				if (bBarerBar)
				{
					float height = fltBarHeightConverted + fltBarerBar * 2;
					RotationFillRectangle(g, brush, 0, 0, sizeBarcode.Width, fltBarerBar);
					RotationFillRectangle(g, brush, 0, height - fltBarerBar, sizeBarcode.Width, fltBarerBar);
					RotationFillRectangle(g, brush, 0, 0, fltBarerBar, height);
					RotationFillRectangle(g, brush, sizeBarcode.Width - fltBarerBar, 0, fltBarerBar, height);
				}
				DrawElements(g, brush, fltQuietZoneConverted + fltBarerBar, fltBarerBar, fltRatio);
			}
			RotationForHRC(g);
			return DrawHRC(g);
		}

		/// <summary>
		/// Draws the digits evenly under the bars.
		/// </summary>
		protected virtual bool DrawHRC(Graphics g)
		{
			if (bShowHRC)
			{
				using (SolidBrush brush = new SolidBrush(fontColor))
				using (Font font = new Font(fontFamilyHRC, fltHRCFontSize, fontStyleHRC, GraphicsUnit.Point))
				{
					float step = (sizeBarcode.Width - (fltQuietZoneConverted + fltBarerBar) * 2) / intITFLength;
					float x = fltQuietZoneConverted + fltBarerBar + step / 2 - HRCHeight() / 3;
					float y = fltBarHeightConverted + fltHRCMarginConverted + fltBarerBar * 2;
					for (int i = 0; i < intITFLength; i++)
					{
						g.DrawString(strHRCCode[i].ToString(), font, brush, x + step * i, y);
					}
				}
			}
			return true;
		}

		protected override SizeF CalcBarcodeSize()
		{
			// Defaults: the nominal 1.016 mm narrow width and 31.75 mm bar height, a 10-module
			// quiet zone and a bearer bar twice the narrow width.
			ConvertSettings(1.016f, 31.75f, 10);
			fltBarerBar = bBarerBar ? fltBarWidthConverted * 2 : 0;
			return SetBarcodeSize(ElementModules(fltRatio) * fltBarWidthConverted + (fltQuietZoneConverted + fltBarerBar) * 2,
				fltBarHeightConverted + fltBarerBar * 2);
		}
	}
}
