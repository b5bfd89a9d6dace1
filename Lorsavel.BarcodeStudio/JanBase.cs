using System;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// JAN（EAN）コードの基底クラスです。
	/// </summary>
	public abstract class JanBase : Barcode
	{
		protected int intJanLength;
		protected bool bLongGuardBar = true;

		/// <summary>
		/// The JAN number sets, one module a byte (1 bar, 0 space): [0] set A (odd parity, left
		/// half), [1] set B (even parity, left half), [2] set C (right half).
		/// </summary>
		protected static readonly byte[,,] JANChar2Symbol = BuildNumberSets(new string[] {
			"0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011",
			"0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101", "0010001", "0001001", "0010111",
			"1110010", "1100110", "1101100", "1000010", "1011100", "1001110", "1010000", "1000100", "1001000", "1110100",
		});

		private static byte[,,] BuildNumberSets(string[] patterns)
		{
			byte[,,] sets = new byte[3, 10, 7];
			for (int i = 0; i < patterns.Length; i++)
			{
				for (int q = 0; q < 7; q++)
				{
					sets[i / 10, i % 10, q] = (byte)(patterns[i][q] - '0');
				}
			}
			return sets;
		}

		/// <summary>
		/// ガードバーを長くするかを設定／取得します。
		/// </summary>
		public bool IsLongGuardBar
		{
			get { return bLongGuardBar; }
			set { bLongGuardBar = value; }
		}

		/// <summary>
		/// コードを設定／取得します。数字のみで、チェックデジットを含む桁数か、一桁少ない桁数です。
		/// </summary>
		public override string Code
		{
			get { return strCode; }
			set
			{
				string old = strCode;
				base.Code = value;
				if (strCode != old)
				{
					// Jan8's OutSymbol inserts the digits into the text, so a new code starts it empty.
					strHRCCode = new StringBuilder(intJanLength);
				}
			}
		}

		protected override bool IsValidCode(string value)
		{
			return (value.Length == intJanLength || value.Length == intJanLength - 1) && IsDigits(value);
		}
	}
}
