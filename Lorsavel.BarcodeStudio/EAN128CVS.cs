using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// 自動設定で想定するプリンタの解像度です。値は dpi です。
	/// </summary>
	public enum DPI
	{
		DPI200 = 200,
		DPI300 = 300,
		DPI400 = 400,
		DPI600 = 600,
	}

	/// <summary>
	/// コンビニエンスストア収納用の GS1-128（AI 91、44桁）のクラスです。
	/// 91、企業コード6桁、自由使用21桁、再発行区分1桁、支払期限6桁、印紙フラグ1桁、金額6桁、
	/// チェックデジット1桁で、FNC1 に続けてコードセット C で符号化し、目視文字を2行で表示します。
	/// </summary>
	public class EAN128CVS : Code128Base
	{
		private const int Length = 44;
		// The guideline keeps the symbol, quiet zones included, within 60 mm.
		private const float MaxWidthMillimeter = 60f;
		private bool bAutoSetting;
		private DPI autoSettingDPI = DPI.DPI300;

		public EAN128CVS()
		{
			strCode = "91912345000000000000000000001126123100010006";
			startCode = Code128StartCodes.C;
			strEncodedCode = new StringBuilder(Length + 1);
			strHRCCode = new StringBuilder(Length + 6);
		}

		public override object Clone()
		{
			EAN128CVS objOut = (EAN128CVS)this.MemberwiseClone();
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}

		/// <summary>
		/// バーの幅を AutoSettingDPI にあわせて自動設定するかを設定／取得します。
		/// </summary>
		public bool IsAutoSetting
		{
			get { return bAutoSetting; }
			set { bAutoSetting = value; }
		}

		/// <summary>
		/// 自動設定を行う場合に使用する解像度です。
		/// </summary>
		public DPI AutoSettingDPI
		{
			get { return autoSettingDPI; }
			set
			{
				if (!Enum.IsDefined(typeof(DPI), value))
				{
					throw new InvalidEnumArgumentException("AutoSettingDPI", (int)value, typeof(DPI));
				}
				autoSettingDPI = value;
			}
		}

		/// <summary>
		/// 91 で始まる数字44桁か、チェックデジットを除く43桁です。
		/// </summary>
		protected override bool IsValidCode(string value)
		{
			return (value.Length == Length || value.Length == Length - 1) && IsDigits(value) && value.StartsWith("91");
		}

		protected override bool OutSymbol()
		{
			if (bEncode)
			{
				return true;
			}
			errorFlag = BS_Error.NOTHING;
			string digits = strCode.Substring(0, Length - 1) + Modulus10(strCode, Length - 1);
			if (strCode.Length == Length && strCode != digits)
			{
				errorFlag = BS_Error.CHECKSUM;
			}
			strEncodedCode = new StringBuilder("１" + digits);
			symbolArray = new byte[((strEncodedCode.Length * 3) + 2) * 11 + 13];
			base.OutSymbol();
			// Two lines: the AI with the company code and the free field, then the reissue flag,
			// the due date, the stamp flag, the amount and the check digit.
			strHRCCode = new StringBuilder("(91)" + digits.Substring(2, 6) + "-" + digits.Substring(8, 21) + "\n" +
				digits.Substring(29, 1) + "-" + digits.Substring(30, 6) + "-" + digits.Substring(36, 1) + "-" +
				digits.Substring(37, 6) + "-" + digits.Substring(43));
			return true;
		}

		protected override bool DrawSymbol(Graphics g)
		{
			base.DrawSymbol(g);
			RotationForHRC(g);
			DrawCentredHRC(g);
			return true;
		}

		protected override SizeF CalcBarcodeSize()
		{
			// Defaults: a 0.19 mm module, which keeps the symbol within 60 mm, a 10 mm bar height
			// and a 10-module quiet zone.
			ConvertSettings(0.19f, 10f, 10);
			if (bAutoSetting)
			{
				// The widest module of whole dots at AutoSettingDPI that keeps the bars and two
				// 10-module quiet zones within 60 mm, at least one dot. In pixels a dot is a pixel.
				int dpi = (int)autoSettingDPI;
				int dots = Math.Max(1, (int)(MaxWidthMillimeter / 25.4f * dpi / (intModules + 20)));
				fltBarWidthConverted = pageUnitConverted == GraphicsUnit.Pixel
					? dots
					: (float)ConvertUnit((decimal)dots / dpi, GraphicsUnit.Inch, pageUnitConverted);
				if (fltQuietZone == 0.0f)
				{
					fltQuietZoneConverted = fltBarWidthConverted * 10;
				}
			}
			// The second line of text is added to the height here; SetBarcodeSize adds the first.
			return SetBarcodeSize(SymbolWidth(), fltBarHeightConverted + (bShowHRC ? HRCHeight() : 0));
		}
	}
}
