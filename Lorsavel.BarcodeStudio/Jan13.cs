using System;
using System.Text;
using System.Drawing;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// JAN13（EAN-13）のクラスです。
	/// </summary>
	public class Jan13 : JanBase
	{
		/// <summary>
		/// Left-half parity chosen by the first digit: 0 = number set A, 1 = number set B.
		/// </summary>
		private static readonly string[] Parity = {
			"000000", "001011", "001101", "001110", "010011", "011001", "011100", "010101", "010110", "011010",
		};

		public Jan13()
		{
			intJanLength = 13;
			symbolArray = new byte[95];
			strCode = "4912345678904";
			strHRCCode = new StringBuilder(13);
		}

		public override object Clone()
		{
			Jan13 cloneObj = (Jan13)this.MemberwiseClone();
			cloneObj.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			cloneObj.symbolArray = (byte[])this.symbolArray.Clone();

			return cloneObj;
		}

		protected override bool OutSymbol()
		{
			if (this.bEncode == true)
			{
				return true;
			}
			errorFlag = BS_Error.NOTHING;
			// 95 modules: a 3-module guard, six 7-module left digits, a 5-module centre guard, six
			// 7-module right digits and a 3-module end guard. The first digit has no bars; it
			// chooses the number sets of the left half.
			int i, q;
			int symCount = 0;
			symbolArray[symCount++] = 2;
			symbolArray[symCount++] = 0;
			symbolArray[symCount++] = 2;
			string parity = Parity[strCode[0] - '0'];
			for (i = 1; i < 7; i++)
			{
				for (q = 0; q < 7; q++)
				{
					symbolArray[symCount++] = JANChar2Symbol[parity[i - 1] - '0', strCode[i] - '0', q];
				}
			}
			symbolArray[symCount++] = 0;
			symbolArray[symCount++] = 2;
			symbolArray[symCount++] = 0;
			symbolArray[symCount++] = 2;
			symbolArray[symCount++] = 0;
			int j = Modulus10(strCode, 12);
			for (i = 7; i < 13; i++)
			{
				int digit = (i == 12) ? j : strCode[i] - '0';
				for (q = 0; q < 7; q++)
				{
					symbolArray[symCount++] = JANChar2Symbol[2, digit, q];
				}
			}
			symbolArray[symCount++] = 2;
			symbolArray[symCount++] = 0;
			symbolArray[symCount++] = 2;
			strHRCCode = new StringBuilder(strCode.Substring(0, 12) + j, 13);
			if (strCode.Length == 13 && strCode[12] != strHRCCode[12])
			{
				errorFlag = BS_Error.CHECKSUM;
			}
			bEncode = true;

			return true;
		}

		protected override bool DrawSymbol(Graphics g)
		{
			SolidBrush blackB = new SolidBrush(barColor);
			float x = fltQuietZoneConverted;
			float yy = HRCHeight();
			foreach (byte b in symbolArray)
			{
				if (b == 2 && bLongGuardBar)
				{
					RotationFillRectangle(g, blackB, x, 0, fltBarWidthConverted, fltBarHeightConverted + yy / 2);
				}
				else if (b != 0)
				{
					RotationFillRectangle(g, blackB, x, 0, fltBarWidthConverted, fltBarHeightConverted);
				}
				x += fltBarWidthConverted;
			}
			blackB.Dispose();

			RotationForHRC(g);

			if (bShowHRC == true)
			{
				SolidBrush fontB = new SolidBrush(fontColor);
				Font fontHrc = new Font(fontFamilyHRC, fltHRCFontSize, fontStyleHRC, GraphicsUnit.Point);
				float y = fltBarHeightConverted + fltHRCMarginConverted;
				x = fltQuietZoneConverted;
				if (bLongGuardBar)
				{
					// The first digit stands in the left quiet zone; the others sit under their
					// 7-module digits, skipping the centre guard after the seventh.
					g.DrawString(strHRCCode[0].ToString(), fontHrc, fontB, x - 4f * fltBarWidthConverted - yy * 2 / 5, y);
					x += 6.5f * fltBarWidthConverted;
					for (int i = 1; i < 13; i++)
					{
						g.DrawString(strHRCCode[i].ToString(), fontHrc, fontB, x - yy * 2 / 5, y);
						x += 7f * fltBarWidthConverted;
						if (i == 6)
						{
							x += 5.0f * fltBarWidthConverted;
						}
					}
				}
				else
				{
					float step = 95f / 13f * fltBarWidthConverted;
					x += step;
					for (int i = 0; i < 13; i++)
					{
						g.DrawString(strHRCCode[i].ToString(), fontHrc, fontB, x - yy * 2 / 3, y);
						x += step;
					}
				}
				fontB.Dispose();
				fontHrc.Dispose();
			}

			return true;
		}

		protected override SizeF CalcBarcodeSize()
		{
			// Defaults: a 0.33 mm module, a 10 mm bar height and the 11-module left light margin
			// of JAN-13 on both sides.
			ConvertSettings(0.33f, 10f, 11);
			float height = fltBarHeightConverted;
			if (!bShowHRC && bLongGuardBar)
			{
				height += HRCHeight() / 2;
			}
			return SetBarcodeSize(95 * fltBarWidthConverted + fltQuietZoneConverted * 2, height);
		}
	}
}
