/*
 * Fixes the ITF base to 14 digits with a check digit, a 77-entry module array and a default code,
 * which is also copied as the human-readable text.
 */
using System.Drawing;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// ITF14（標準バージョン）のクラスです。14桁、最後の桁はチェックデジットです。
	/// </summary>
	public class ITF14 : ITFBase
	{
		public ITF14()
		{
			bCheckSum = true;
			intITFLength = 14;
			symbolArray = new byte[77];
			strCode = "14901234567891";
			strHRCCode = new System.Text.StringBuilder(strCode);
		}

		public override object Clone()
		{
			ITF14 objOut = (ITF14)this.MemberwiseClone();
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}
	}
}
