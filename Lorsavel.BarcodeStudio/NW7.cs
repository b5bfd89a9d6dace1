/*
 * NW-7 symbology on NW39Base. Characters map by position in Characters to seven-element patterns,
 * and the code is framed by selectable start and stop letters. Setting either letter validates it
 * against the enum. It also clears bEncode, so the symbol is not reused as if already encoded.
 */
using System.ComponentModel;
using System.Drawing;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// NW-7 のスタート、ストップキャラクタです。
	/// </summary>
	public enum NW7StartAndStopChar
	{
		A,
		B,
		C,
		D,
	}

	/// <summary>
	/// NW-7（Codabar）のクラスです。0～9、- $ : / . + を表し、A～D をスタート、ストップキャラクタとします。
	/// </summary>
	public class NW7 : NW39Base
	{
		private const string Characters = "0123456789-$:/.+ABCD";

		/// <summary>
		/// Seven elements a character (four bars, three spaces), in the order of Characters.
		/// </summary>
		private static readonly string[] Elements = {
			"0000011", "0000110", "0001001", "1100000", "0010010",
			"1000010", "0100001", "0100100", "0110000", "1001000",
			"0001100", "0011000", "1000101", "1010001", "1010100",
			"0010101", "0011010", "0101001", "0001011", "0001110",
		};

		private NW7StartAndStopChar startChar = NW7StartAndStopChar.A;
		private NW7StartAndStopChar stopChar = NW7StartAndStopChar.A;

		public NW7()
		{
			strCode = "123456";
		}

		public override object Clone()
		{
			NW7 objOut = (NW7)this.MemberwiseClone();
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}

		/// <summary>
		/// IsAddChar が true の時に付加するスタートキャラクタです。
		/// </summary>
		public NW7StartAndStopChar StartChar
		{
			get { return startChar; }
			// Rejects values cast from integers outside A to D before AddStartStop can turn them
			// into characters.
			set { startChar = Checked(value, "StartChar"); bEncode = false; }
		}

		/// <summary>
		/// IsAddChar が true の時に付加するストップキャラクタです。
		/// </summary>
		public NW7StartAndStopChar StopChar
		{
			get { return stopChar; }
			set { stopChar = Checked(value, "StopChar"); bEncode = false; }
		}

		private static NW7StartAndStopChar Checked(NW7StartAndStopChar value, string name)
		{
			// Enum.IsDefined is false for a value such as (NW7StartAndStopChar)7. That value then
			// raises InvalidEnumArgumentException carrying the property name.
			if (!System.Enum.IsDefined(typeof(NW7StartAndStopChar), value))
			{
				throw new InvalidEnumArgumentException(name, (int)value, typeof(NW7StartAndStopChar));
			}
			return value;
		}

		protected override string CharElements(char c)
		{
			int i = Characters.IndexOf(c);
			return i < 0 ? null : Elements[i];
		}

		protected override string AddStartStop(string code)
		{
			// The enum names are the letters A to D, which close Characters, so the framing
			// letters encode like data. With start A and stop B, "123456" becomes "A123456B".
			return startChar.ToString() + code + stopChar.ToString();
		}
	}
}
