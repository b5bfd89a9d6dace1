using System;
using System.Drawing;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// NW-7 と Code39 の基底クラスです。どちらも一文字ずつ太いバーと細いバーで表し、文字の間に
	/// 細いスペースを置きます。symbolArray holds one byte an element (0 narrow, 1 wide), bars and
	/// spaces in turn from a bar, with the gap between characters as a narrow space.
	/// </summary>
	public abstract class NW39Base : Barcode
	{
		protected bool bAddChar = true;
		protected float fltRatio = 2.5f;

		/// <summary>
		/// スタート、ストップキャラクタを付加するかを設定／取得します。
		/// false の時は、コードにスタート、ストップキャラクタを含めます。
		/// </summary>
		public bool IsAddChar
		{
			get { return bAddChar; }
			set
			{
				if (bAddChar != value)
				{
					bAddChar = value;
					bEncode = false;
				}
			}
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
		/// The elements of one character, or null for a character the symbology can't carry.
		/// </summary>
		protected abstract string CharElements(char c);

		/// <summary>
		/// The code with the start and stop characters added.
		/// </summary>
		protected abstract string AddStartStop(string code);

		/// <summary>
		/// スタート、ストップキャラクタを含め、表せる文字のみです。
		/// </summary>
		protected override bool IsValidCode(string value)
		{
			foreach (char c in value)
			{
				if (CharElements(c) == null)
				{
					return false;
				}
			}
			return true;
		}

		protected override bool OutSymbol()
		{
			if (bEncode)
			{
				return true;
			}
			errorFlag = BS_Error.NOTHING;
			string text = bAddChar ? AddStartStop(strCode) : strCode;
			StringBuilder elements = new StringBuilder();
			foreach (char c in text)
			{
				if (elements.Length > 0)
				{
					elements.Append('0');
				}
				elements.Append(CharElements(c));
			}
			symbolArray = new byte[elements.Length];
			for (int i = 0; i < symbolArray.Length; i++)
			{
				symbolArray[i] = (byte)(elements[i] - '0');
			}
			strHRCCode = new StringBuilder(text);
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
