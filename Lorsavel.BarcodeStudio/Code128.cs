/*
 * Produces a Code128 symbol. OutSymbol does nothing while bEncode is set. Otherwise it expands the
 * escape sequences in strCode, sizes the module array, lets the base class encode, and keeps the
 * expanded printable text for display. DrawSymbol draws the bars first and then the rotated,
 * centred human-readable line.
 */
using System.Drawing;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// Code128 のクラスです。エスケープキャラクタに続く 1～4 で FNC1～FNC4、S で SHIFT、
	/// A B C でコードセットの切替、D で DEL を表し、エスケープキャラクタを二つ重ねると一つになります。
	/// </summary>
	public class Code128 : Code128Base
	{
		public Code128()
		{
			strCode = "Code128";
			strEncodedCode = new StringBuilder(strCode.Length);
			strHRCCode = new StringBuilder(strCode.Length);
		}

		public override object Clone()
		{
			Code128 objOut = (Code128)this.MemberwiseClone();
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}

		protected override bool OutSymbol()
		{
			if (bEncode)
			{
				return true;
			}
			errorFlag = BS_Error.NOTHING;
			strEncodedCode = new StringBuilder(strCode.Length);
			string printed = EscapeConversion(strCode);
			// The size is taken from strEncodedCode as it stands after EscapeConversion. For a
			// length of 4 this gives ((4*3)+2)*11+13 = 167 entries.
			symbolArray = new byte[((strEncodedCode.Length * 3) + 2) * 11 + 13];
			base.OutSymbol();
			strHRCCode = new StringBuilder(printed);
			return true;
		}

		protected override bool DrawSymbol(Graphics g)
		{
			base.DrawSymbol(g);
			RotationForHRC(g);
			DrawCentredHRC(g);
			return true;
		}
	}
}
