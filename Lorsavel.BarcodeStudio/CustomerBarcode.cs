using System;
using System.Drawing;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// 郵便のカスタマバーコードのクラスです。コードは郵便番号7桁に住所表示番号（数字、ハイフン、
	/// 英字）を続けたものです。スタートコード、20文字（CC4 で埋めるか切り捨て）、チェックデジット、
	/// ストップコードの67本のバーで表します。
	/// symbolArray holds one byte a bar: 1 long, 2 upper half, 3 lower half, 4 timing.
	/// </summary>
	public class CustomerBarcode : Barcode
	{
		private const string Characters = "0123456789-";
		/// <summary>
		/// Bars of the values 0 to 18: the digits, the hyphen, then CC1 to CC8.
		/// </summary>
		private static readonly string[] Bars = {
			"144", "114", "132", "312", "123", "141", "321", "213", "231", "411",
			"414", "324", "342", "234", "432", "243", "423", "441", "111",
		};
		private const int CC1 = 11, CC4 = 14, DataLength = 20;
		private float fltSizeRatio = 10f;

		public CustomerBarcode()
		{
			strCode = "26300233-30-8-403";
			strHRCCode = new StringBuilder();
		}

		public override object Clone()
		{
			CustomerBarcode objOut = (CustomerBarcode)this.MemberwiseClone();
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}

		/// <summary>
		/// 10を基準としたカスタマバーコードのサイズ比です。範囲 : 8.0～11.5
		/// </summary>
		public float SizeRatio
		{
			get { return fltSizeRatio; }
			set
			{
				fltSizeRatio = CheckRange(value, 8.0f, 11.5f, "SizeRatio");
			}
		}

		/// <summary>
		/// 郵便番号7桁と、数字、ハイフン、英大文字の住所表示番号です。
		/// </summary>
		protected override bool IsValidCode(string value)
		{
			bool valid = value.Length >= 7 && IsDigits(value.Substring(0, 7));
			foreach (char c in value)
			{
				valid &= Characters.IndexOf(c) >= 0 || (c >= 'A' && c <= 'Z');
			}
			return valid;
		}

		protected override bool OutSymbol()
		{
			if (bEncode)
			{
				return true;
			}
			errorFlag = BS_Error.NOTHING;
			// A letter is a control code (A-J CC1, K-T CC2, U-Z CC3) and a digit.
			System.Collections.Generic.List<int> values = new System.Collections.Generic.List<int>();
			foreach (char c in strCode)
			{
				if (c >= 'A' && c <= 'Z')
				{
					values.Add(CC1 + (c - 'A') / 10);
					values.Add((c - 'A') % 10);
				}
				else
				{
					values.Add(Characters.IndexOf(c));
				}
			}
			if (values.Count > DataLength)
			{
				values.RemoveRange(DataLength, values.Count - DataLength);
			}
			while (values.Count < DataLength)
			{
				values.Add(CC4);
			}
			int sum = 0;
			foreach (int value in values)
			{
				sum += value;
			}
			values.Add((19 - sum % 19) % 19);
			StringBuilder bars = new StringBuilder("13");
			foreach (int value in values)
			{
				bars.Append(Bars[value]);
			}
			bars.Append("31");
			symbolArray = new byte[bars.Length];
			for (int i = 0; i < bars.Length; i++)
			{
				symbolArray[i] = (byte)(bars[i] - '0');
			}
			bEncode = true;
			return true;
		}

		/// <summary>
		/// A length of the point size 10 in millimetres, scaled by SizeRatio into the drawing unit.
		/// </summary>
		private float Scaled(float millimeter)
		{
			return (float)ConvertUnit((decimal)(millimeter * fltSizeRatio / 10f), GraphicsUnit.Millimeter, pageUnitConverted);
		}

		protected override bool DrawSymbol(Graphics g)
		{
			float pitch = Scaled(1.2f), width = Scaled(0.6f), third = Scaled(1.2f);
			using (SolidBrush brush = new SolidBrush(barColor))
			{
				for (int i = 0; i < symbolArray.Length; i++)
				{
					// The long bar spans three thirds, a half bar two, the timing bar the middle one.
					int top = symbolArray[i] == 1 || symbolArray[i] == 2 ? 0 : 1;
					int bottom = symbolArray[i] == 1 || symbolArray[i] == 3 ? 3 : 2;
					RotationFillRectangle(g, brush, fltQuietZoneConverted + pitch * i, fltQuietZoneConverted + third * top,
						width, third * (bottom - top));
				}
			}
			return true;
		}

		protected override SizeF CalcBarcodeSize()
		{
			// Bar width and height come from SizeRatio; the quiet zone, 2 mm by default, is on all
			// four sides.
			ConvertSettings(0.6f, 3.6f, 0);
			if (fltQuietZone == 0.0f)
			{
				fltQuietZoneConverted = (float)ConvertUnit(2M, GraphicsUnit.Millimeter, pageUnitConverted);
			}
			float width = Scaled(1.2f) * (symbolArray.Length - 1) + Scaled(0.6f);
			sizeBarcode = new SizeF(width + fltQuietZoneConverted * 2, Scaled(3.6f) + fltQuietZoneConverted * 2);
			if (pageUnitConverted == GraphicsUnit.Pixel)
			{
				sizeBarcode = new SizeF((int)(sizeBarcode.Width + 0.5), (int)(sizeBarcode.Height + 0.5));
			}
			return sizeBarcode;
		}
	}
}
