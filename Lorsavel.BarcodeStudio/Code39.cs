/*
 * Code39 symbology. Each character of Characters maps, by its position, to a nine-element pattern
 * in Elements, and the code is framed by asterisks. The two overrides supply this lookup and this
 * framing to NW39Base.
 */
using System.Drawing;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// Code39 のクラスです。0～9、A～Z、- . スペース $ / + % を表し、* をスタート、ストップキャラクタとします。
	/// </summary>
	public class Code39 : NW39Base
	{
		private const string Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

		/// <summary>
		/// Nine elements a character (five bars, four spaces), three of them wide, in the order of
		/// Characters.
		/// </summary>
		private static readonly string[] Elements = {
			"000110100", "100100001", "001100001", "101100000", "000110001",
			"100110000", "001110000", "000100101", "100100100", "001100100",
			"100001001", "001001001", "101001000", "000011001", "100011000",
			"001011000", "000001101", "100001100", "001001100", "000011100",
			"100000011", "001000011", "101000010", "000010011", "100010010",
			"001010010", "000000111", "100000110", "001000110", "000010110",
			"110000001", "011000001", "111000000", "010010001", "110010000",
			"011010000", "010000101", "110000100", "011000100", "010101000",
			"010100010", "010001010", "000101010", "010010100",
		};

		public Code39()
		{
			strCode = "CODE39";
		}

		public override object Clone()
		{
			Code39 objOut = (Code39)this.MemberwiseClone();
			// MemberwiseClone copies references, so the font family is rebuilt by name to keep the
			// clone from sharing that object.
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}

		protected override string CharElements(char c)
		{
			int i = Characters.IndexOf(c);
			// A character outside Characters, lowercase letters included, gives null. 'A' sits at
			// index 10 and gives Elements[10], "100001001", with exactly three wide elements.
			return i < 0 ? null : Elements[i];
		}

		protected override string AddStartStop(string code)
		{
			// The asterisk is the last entry of Characters, so the added start and stop characters
			// are looked up like any data character.
			return "*" + code + "*";
		}
	}
}
