/*
 * Configures the ITF base for the 6-digit add-on form with a check digit, a 37-entry module array
 * and a default code, which is also copied as the human-readable text.
 */
using System.Drawing;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// ITF6（アドオンバージョン）のクラスです。6桁、最後の桁はチェックデジットです。
	/// </summary>
	public class ITF6 : ITFBase
	{
		public ITF6()
		{
			bCheckSum = true;
			intITFLength = 6;
			symbolArray = new byte[37];
			strCode = "123457";
			strHRCCode = new System.Text.StringBuilder(strCode);
		}

		public override object Clone()
		{
			ITF6 objOut = (ITF6)this.MemberwiseClone();
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}
	}
}
