/*
 * Builds an EAN-128 style Code128 symbol. CodeConversion turns strCode and its escape sequences
 * into two strings: strEncodedCode, which carries full-width marker characters for the base
 * encoder, and strHRCCode2, which keeps parentheses for display. OutSymbol does work only while
 * bEncode is false. It resets errorFlag, sizes symbolArray, calls the base encoder and then sets
 * the printed text through EAN128AICheck. Each setter clears bEncode only when its value changes,
 * so the next OutSymbol rebuilds the symbol. DrawSymbol draws the bars through the base class and
 * then spreads the printed characters across the symbol width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	public class EAN128 : Code128Base
	{

		public EAN128()
		{
			strCode = "91EAN128";
			strEncodedCode = new StringBuilder(strCode.Length);
			strHRCCode = new StringBuilder(strCode.Length);

			strHRCCode2 = new StringBuilder(strCode.Length);
			bEAN128CodeCheck = true;
		}

		public override Object Clone(){
			EAN128 ean = (EAN128) this.MemberwiseClone();
			
			// A new FontFamily is built from the name, so the clone holds its own font family
			// object rather than the reference MemberwiseClone copied.
			ean.fontFamilyHRC = new System.Drawing.FontFamily(this.fontFamilyHRC.Name);

			return ean;
		}

		#region プロパティ

		private bool bEAN128CodeCheck;
		/// <summary>
		/// バーコード表示領域に、出力文字列のチェックを行ったデータが表示されます。
		/// 表示されているプロパティ値がEANコードやUCCコードの規格に合致しているかを自動判定します。
		/// </summary>
		public bool IsEAN128CodeCheck {
			get{ return bEAN128CodeCheck; }
			set{
				if(bEAN128CodeCheck != value){
					this.bEncode = false;
					bEAN128CodeCheck = value;
				}
			}
		}

		/// <summary>
		/// Code128バーコードでの開始コードを設定／取得します。
		/// </summary>
		public new Code128StartCodes StartCode {
			get{ return startCode; }
			set{
				// Values not defined in Code128StartCodes fail IsValid and raise
				// InvalidEnumArgumentException, whose Source names this property.
				if(!TypeDescriptor.GetConverter(typeof(Code128StartCodes)).IsValid(value)) {
					InvalidEnumArgumentException exp = new InvalidEnumArgumentException("StartCode", (int)value, value.GetType());
					exp.Source = this.GetType().ToString() + ".StartCode";
					throw(exp);
				}
				if(startCode != value){
					this.bEncode = false;
					startCode = value;
				}
			}
		}
		
		/// <summary>
		/// エスケープシーケンス中で使用するエスケープキャラクタを設定／取得します。
		/// </summary>
		public new char ESCChar{
			get{ return cESCChar; }
			set{
				// Letters, digits and parentheses are absent because CodeConversion reads them as
				// codes after the escape character. Only a listed character is accepted.
				const string TABLE = "!\"#$%&'*+,-./:;<=>?@[\\]^_`{|}~";
				if(TABLE.IndexOf(value) == -1){
					ArgumentOutOfRangeException exp = new ArgumentOutOfRangeException("設定できないキャラクタです。\r\n" +
						"プロパティ : " + this.GetType().ToString() + ".ESCChar\r\n" +
						"設定可能キャラクタ : !\"#$%&'*+,-./:;<=>?@[\\]^_`{|}~");
					exp.Source = this.GetType().ToString() + ".ESCChar";
					throw(exp);
				}
				
				if(cESCChar != value){
					this.bEncode = false;
					cESCChar = value;
				}
			}
		}
		
		#endregion プロパティ

		#region メンバ変数

		/// <summary>
		/// Escape-processed copy of strCode with markers left out and parentheses kept;
		/// EAN128AICheck shows it as is when the check is off.
		/// </summary>
		private StringBuilder strHRCCode2;

		#endregion メンバ変数
		
		#region メソッド
		private bool EAN128AICheck() {
			if (!bEAN128CodeCheck) {
				strHRCCode.Remove(0, strHRCCode.Length);
				strHRCCode.Append(strHRCCode2.ToString());
				return true;
			}
			EAN128AI eanAIObj;
			// With the check on, the first character of strHRCCode is dropped and the rest is
			// checked and filtered. A failed EAN128AI check only sets a bit in errorFlag; the
			// method still returns true.
			strHRCCode.Remove(0, 1);
			StringBuilder strBufCode = new StringBuilder(strHRCCode.ToString());
			strHRCCode.Remove(0, strHRCCode.Length);
			if (bEAN128CodeCheck) {
				eanAIObj = new EAN128AI();
				if (!eanAIObj.CheckAI(strBufCode)) {
					errorFlag |= BS_Error.EAN128AI;
				}
			}
			char after;
			string strbufPointer = strBufCode.ToString();
			for(int i=0; i<strbufPointer.Length; i++){
				after = strbufPointer[i];
				// The markers '１' and '！' are kept out of the text drawn under the bars.
				if ((after != '１') && (after != '！')) {
					strHRCCode.Append(after.ToString());
				}
			}
			return true;
		}

		/// <summary>
		/// コード変換処理
		/// </summary>
		protected bool CodeConversion() {
			strEncodedCode.Remove(0,strEncodedCode.Length);
			strEncodedCode.Append("１");
			strHRCCode2.Remove(0, strHRCCode2.Length);
			int i;
			bool bRet = true;
			for (i =0; i<strCode.Length; i++){
				if ((strCode[i] == cESCChar) && (i+1 < strCode.Length)){
					switch (strCode[i+1]){
						case '1':
							strEncodedCode.Append("１");break;
						case '2':
							strEncodedCode.Append("２");break;
						case '3':
							strEncodedCode.Append("３");break;
						case '4':
							strEncodedCode.Append("４");break;
						case '(':
							strHRCCode2.Append("(");break;
						case ')':
							strHRCCode2.Append(")");break;
						case 'D':
							strEncodedCode.Append("Ｄ");break;
						case 'S':
							strEncodedCode.Append("Ｓ");break;
						case 'A':
							strEncodedCode.Append("Ａ");break;
						case 'B':
							strEncodedCode.Append("Ｂ");break;
						case 'C':
							strEncodedCode.Append("Ｃ");break;
						default:
							// A doubled escape character yields one literal escape character in
							// both outputs. Any other follower is copied with it, and the result
							// becomes false.
							if(strCode[i+1] == cESCChar){
								strEncodedCode.Append(strCode[i]);
								strHRCCode2.Append(strCode[i]);
							}else {
								strEncodedCode.Append(strCode[i]);
								strEncodedCode.Append(strCode[i+1]);
								strHRCCode2.Append(strCode[i]);
								strHRCCode2.Append(strCode[i+1]);
								bRet = false;
							}
							break;
					}
					i++;
				}else {
					strEncodedCode.Append(strCode[i]);
					strHRCCode2.Append(strCode[i]);
					// A lone escape character at the end of strCode is copied, but it makes the
					// result false.
					if(strCode[i] == cESCChar){
						bRet = false;
					}
				}
			}
			return(bRet);
		}

		/// <summary>
		/// バーコードを出力するための情報を作成します。
		/// </summary>
		/// <returns>処理が正常に行われた時は true</returns>
		protected override bool OutSymbol(){
			if(this.bEncode)
				return(true);

			errorFlag = BS_Error.NOTHING;

			// バーコードエンコード
			CodeConversion();

			// The size depends only on the encoded length: for 7 encoded characters it is
			// ((7*3)+2)*11+13 = 266 bytes.
			symbolArray = new byte[((strEncodedCode.Length*3)+2)*11+13];

			// バーコード出力用関数へ引数を渡す
			base.OutSymbol();

			EAN128AICheck();

			return(true);
		}

		#region 作成オーバーライド
		/// <summary>
		/// バーコードのイメージを出力します
		/// </summary>
		/// <param name="g">Graphicsオブジェクト</param>
		protected override bool DrawSymbol(Graphics g){
			base.DrawSymbol(g);
			RotationForHRC(g);
			//人間可読文字列を表示する場合
			if(this.bShowHRC){
				//一文字づつの描画座標 : Start
				float fltX, fltY;
				//人間可読文字列の一文字当たりの幅 : Start
				float fltHRCWide;
				
				SolidBrush fontBrush	= new SolidBrush(fontColor);
				Font fontHRC			= new Font(fontFamilyHRC, this.fltHRCFontSize, fontStyleHRC, GraphicsUnit.Point);
				fltX = fltQuietZoneConverted;
				fltY = fltBarHeightConverted + fltHRCMarginConverted;

				fltHRCWide = (float)ConvertUnit((decimal)fltHRCFontSize, GraphicsUnit.Point, pageUnitConverted);
				
				// Empty or one-character text is centred. Longer text starts at the quiet zone and
				// steps evenly, so the last character ends one quiet zone before the right edge.
				// For a width of 200, a quiet zone of 10, a character width of 8 and five
				// characters, the step is (200-20-8)/4 = 43, giving x = 10, 53, 96, 139 and 182.
				if(strHRCCode.Length <= 1){
					fltX = (sizeBarcode.Width-fltHRCWide)/2;
				}else{
					fltHRCWide = (sizeBarcode.Width - fltQuietZoneConverted*2 - fltHRCWide)/(strHRCCode.Length-1);
				}
				
				foreach(char hrcword in strHRCCode.ToString()){
					g.DrawString(hrcword.ToString(), fontHRC, fontBrush, fltX, fltY);
					fltX += fltHRCWide;
				}
				fontBrush.Dispose();
				fontHRC.Dispose();
				fontBrush = null;
				fontHRC = null;
			}

			return(true);
		}
		#endregion
		
		#endregion メソッド

	}

}
