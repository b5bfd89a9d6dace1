/*
 * Sets up a 16-digit ITF symbol with the checksum flag on, and draws its human-readable digits
 * below the bars. The constructor fixes the length, the symbol buffer and a default code. Clone
 * gives the copy its own FontFamily. DrawHRC places each digit using the converted bar width, the
 * wide-bar ratio, the quiet zone and the optional bearer bar.
 */
using System.Drawing;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// <B>ITF カテゴリ</B><BR></BR>
	/// <BR></BR>
	/// <B>機能</B><BR></BR>
	///   ・印字文字数：　１６文字<BR></BR>
	///   ・チェックサム：　１（固定）<BR></BR>
	///   ・直線状とする<BR></BR>
	///   ・HRC（Human Readable Code）文字：選択で出来る<BR></BR>
	///     （標準で印字する文字：バーコードの下）<BR></BR>
	/// <BR></BR>
	/// </summary>
	public class ITF16 : ITFBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ITF16()
		{
			bCheckSum = true;

			intITFLength = 16;
			symbolArray = new byte[87];
			// The default code has 16 digits, matching intITFLength, which DrawHRC uses as the
			// number of digits it reads from strHRCCode.
			strCode = "0104901234567893";
			strHRCCode = new System.Text.StringBuilder(strCode);
		}


		/// <summary>
		/// ITF16 オブジェクトのすべての内容をコピーして、クローンオブジェクトインスタンスを生成する
		/// </summary>
		/// <returns>作成された新規オブジェクトインスタン</returns>
		public override object Clone() 
		{
			ITF16 objOut = (ITF16)this.MemberwiseClone();
			// MemberwiseClone leaves reference fields shared, so the copy gets a new FontFamily
			// created from the same family name.
			objOut.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
			return objOut;
		}


		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="g">キャンパス</param>
		/// <returns>元の属性を取りました</returns>
		protected override bool DrawHRC(Graphics g)
		{
			if (bShowHRC)
			{
				System.Drawing.SolidBrush sbrush = new SolidBrush(fontColor);

				System.Drawing.Font fontHRC = new Font(fontFamilyHRC, fltHRCFontSize, fontStyleHRC, GraphicsUnit.Point);

				float fltL = fltQuietZoneConverted;
				float fltT = 0;

				float fltHRCObject = (float)ConvertUnit((decimal)fltHRCFontSize, System.Drawing.GraphicsUnit.Point, pageUnitConverted);

				fltT = fltBarHeightConverted + fltHRCMarginConverted;

				if (bBarerBar)
				{
					fltL += fltBarerBar;
					fltT += fltBarerBar * 2;
				}

				// The first digit starts after 9 narrow and 6 wide bar widths. With bar width 1
				// and ratio 3, that is the quiet zone plus 27.
				fltL += fltBarWidthConverted * 9 + fltBarWidthConverted * fltRatio * 6;

				for (int i = 0; i < intITFLength; i++)
				{
					g.DrawString(strHRCCode[i].ToString(), fontHRC, sbrush, fltL - fltHRCObject * 2 / 5, fltT);

					fltL += fltBarWidthConverted * (2 + fltRatio);
					// Each digit moves 2 + ratio bar widths to the right. After the 5th, 10th and
					// 15th digits, one more such step opens a gap between digit groups.
					switch (i)
					{
						case 4:
						case 9:
						case 14:
							fltL += fltBarWidthConverted * (2 + fltRatio);
							break;
						default:
							break;
					}
				}
				sbrush.Dispose();
				fontHRC.Dispose();
				sbrush = null;
				fontHRC = null;
			}
			return true;
		}
	}
}
