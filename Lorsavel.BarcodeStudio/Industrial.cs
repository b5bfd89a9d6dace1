using System;
using System.Drawing;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// インダストリアル 2 of 5 のクラスです。数字のみを表します。
	/// Each digit is five bars, two of them wide, and every space is narrow. symbolArray holds one
	/// byte an element (0 narrow, 1 wide), bars and spaces in turn from a bar.
	/// </summary>
	public class Industrial : Barcode
	{
		private const string Start = "110";
		private const string Stop = "101";
		private float fltRatio = 2.5f;

		public Industrial()
		{
			strCode = "123456";
		}

		public override object Clone()
		{
			Industrial objOut = (Industrial)this.MemberwiseClone();
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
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
		/// 数字のみです。
		/// </summary>
		protected override bool IsValidCode(string value)
		{
			return IsDigits(value);
		}

		protected override bool OutSymbol()
		{
			if (bEncode)
			{
				return true;
			}
			errorFlag = BS_Error.NOTHING;
			StringBuilder bars = new StringBuilder(Start);
			foreach (char c in strCode)
			{
				bars.Append(ITFBase.Digit2Elements[c - '0']);
			}
			bars.Append(Stop);
			// Every bar but the last is followed by a narrow space.
			symbolArray = new byte[bars.Length * 2 - 1];
			for (int i = 0; i < bars.Length; i++)
			{
				symbolArray[i * 2] = (byte)(bars[i] - '0');
			}
			strHRCCode = new StringBuilder(strCode);
			bEncode = true;
			return true;
		}

		protected override bool DrawSymbol(Graphics g)
		{
			return DrawElementSymbol(g, fltRatio);
		}

		protected override SizeF CalcBarcodeSize()
		{
			return ElementSymbolSize(fltRatio);
		}
	}
}
