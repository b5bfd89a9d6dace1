/*
 * Checks GS1-128 human-readable data as a chain of Application Identifier fields and rewrites it
 * with each AI in parentheses. CheckAI matches the front of the remaining text against the
 * 62-entry table that the constructor builds, takes the first entry whose AI string is a prefix,
 * and hands off to CheckAN for plain numeric or alphanumeric fields or to CheckEx for composite
 * layouts. Both move the AI and its data from a working copy into an output buffer, and MoveAN
 * measures each field against its minimum, its maximum and an optional FNC1 mark. The caller's
 * buffer changes only when every field passes.
 */
namespace Lorsavel.BarcodeStudio {
	//
	// CODE128AI配列用構造体
	//
	internal struct _ean128ai
	{
		public string AI;						// GS1-128AI
		public int AILength;					// AI番号長さ
		public int MIN;							// AI番号に続くデータ長さ(min)
		public int MAX;							// AI番号に続くデータ長さ(max)
		public int Type;						// AI番号校验种类。a/n:0, n:1, n&ex:2

		/// <summary>
		/// Fills every field of one entry; because the struct is a value type, the constructor
		/// calls this on each array element in place.
		/// </summary>
		public void SetData(string ai, int len, int min, int max, int type)
		{
			AI = ai;
			AILength = len;
			MIN = min;
			MAX = max;
			Type = type;
		}
	}

	//
	// 候補AIをチェックするクラス
	//
	internal class EAN128AI
	{
		protected const string ASCIINUMBER = "1234567890";
		/// <summary>
		/// Must equal the number of entries the constructor fills, because CheckAI scans exactly
		/// this many.
		/// </summary>
		internal const int	DEF_ARRLEN      = 62;
		public _ean128ai[]	arrEAN128AI;

		public EAN128AI()			// 构造函数
		{
			// Order matters because CheckAI stops at the first entry whose AI string starts the
			// input. AILength can exceed the AI string: entry "31" takes four digits as the AI, so
			// "3103..." is written as "(3103)", and entry "9" takes two digits.
			arrEAN128AI = new _ean128ai[DEF_ARRLEN];
			arrEAN128AI[0].SetData("00", 2,18,18, 1 );
			arrEAN128AI[1].SetData("01", 2,14,14, 1 );
			arrEAN128AI[2].SetData("02", 2,14,14, 2 );
			arrEAN128AI[3].SetData("10", 2, 1,20, 0 );
			arrEAN128AI[4].SetData("11", 2, 6, 6, 1 );
			arrEAN128AI[5].SetData("12", 2, 6, 6, 1 );
			arrEAN128AI[6].SetData("13", 2, 6, 6, 1 );
			arrEAN128AI[7].SetData("15", 2, 6, 6, 1 );
			arrEAN128AI[8].SetData("17", 2, 6, 6, 1 );
			arrEAN128AI[9].SetData("20", 2, 2, 2, 1 );
			arrEAN128AI[10].SetData("21", 2, 1,20, 0 );
			arrEAN128AI[11].SetData("22", 2, 1,29, 0 );
			// For this Type 2 entry, CheckEx derives the data length from the AI's third digit, so
			// MIN and MAX here do not decide it.
			arrEAN128AI[12].SetData("23", 3, 0,19, 2 );
			arrEAN128AI[13].SetData("240", 3, 1,30, 0 );
			arrEAN128AI[14].SetData("241", 3, 1,30, 0 );
			arrEAN128AI[15].SetData("242", 3, 1, 6, 1 );
			arrEAN128AI[16].SetData("250", 3, 1,30, 0 );
			arrEAN128AI[17].SetData("251", 3, 1,30, 0 );
			arrEAN128AI[18].SetData("253", 3,13,30, 1 );
			arrEAN128AI[19].SetData("254", 3, 1,20, 0 );
			arrEAN128AI[20].SetData("30", 2, 1, 8, 1 );
			arrEAN128AI[21].SetData("31", 4, 6, 6, 1 );
			arrEAN128AI[22].SetData("32", 4, 6, 6, 1 );
			arrEAN128AI[23].SetData("33", 4, 6, 6, 1 );
			arrEAN128AI[24].SetData("34", 4, 6, 6, 1 );
			arrEAN128AI[25].SetData("35", 4, 6, 6, 1 );
			arrEAN128AI[26].SetData("36", 4, 6, 6, 1 );
			// CheckEx accepts this entry only directly after entry 2's data and rejects it when it
			// starts a field.
			arrEAN128AI[27].SetData("37", 2, 1, 8, 2 );
			arrEAN128AI[28].SetData("390", 4, 1,15, 1 );
			arrEAN128AI[29].SetData("391", 4, 3,18, 1 );
			arrEAN128AI[30].SetData("392", 4, 1,15, 1 );
			arrEAN128AI[31].SetData("393", 4, 3,18, 1 );
			arrEAN128AI[32].SetData("400", 3, 1,30, 0 );
			arrEAN128AI[33].SetData("401", 3, 1,30, 0 );
			arrEAN128AI[34].SetData("402", 3,17,17, 1 );
			arrEAN128AI[35].SetData("403", 3, 1,30, 0 );
			arrEAN128AI[36].SetData("41", 3,13,13, 1 );
			arrEAN128AI[37].SetData("420", 3, 1,20, 0 );
			arrEAN128AI[38].SetData("421", 3, 3,12, 2 );
			arrEAN128AI[39].SetData("422", 3, 3, 3, 1 );
			arrEAN128AI[40].SetData("423", 3, 3,15, 1 );
			arrEAN128AI[41].SetData("424", 3, 3, 3, 1 );
			arrEAN128AI[42].SetData("425", 3, 3, 3, 1 );
			arrEAN128AI[43].SetData("426", 3, 3, 3, 1 );
			arrEAN128AI[44].SetData("7001", 4,13,13, 1 );
			arrEAN128AI[45].SetData("7002", 4, 1,30, 0 );
			arrEAN128AI[46].SetData("703", 4, 3,30, 2 );
			arrEAN128AI[47].SetData("7003", 4,10,10, 1 );
			arrEAN128AI[48].SetData("8001", 4,14,14, 1 );
			arrEAN128AI[49].SetData("8002", 4, 1,20, 0 );
			arrEAN128AI[50].SetData("8003", 4,14,30, 2 );
			arrEAN128AI[51].SetData("8004", 4, 1,30, 0 );
			arrEAN128AI[52].SetData("8005", 4, 6, 6, 1 );
			arrEAN128AI[53].SetData("8006", 4,18,18, 1 );
			arrEAN128AI[54].SetData("8007", 4, 1,30, 0 );
			arrEAN128AI[55].SetData("8008", 4, 8,12, 1 );
			arrEAN128AI[56].SetData("8018", 4,18,18, 1 );
			arrEAN128AI[57].SetData("8020", 4, 1,25, 0 );
			arrEAN128AI[58].SetData("8100", 4, 6, 6, 1 );
			arrEAN128AI[59].SetData("8101", 4,10,10, 1 );
			arrEAN128AI[60].SetData("8102", 4, 2, 2, 1 );
			arrEAN128AI[61].SetData("9", 2, 1,30, 0 );
		}

		//
		// Character０～９の判定
		//
		protected bool IsASCNumber(char c)
		{
			bool bret = false;
			// Accepts only the ASCII digits 0 to 9, unlike char.IsDigit, which also accepts other
			// Unicode digits.
			if (ASCIINUMBER.IndexOf(c) != -1) {
				bret = true;
			}
			return bret;
		}

		//
		// AI数字をチェック
		//
		public bool CheckAI(System.Text.StringBuilder strHRCCode)
		{
			int i, j;
			bool bret = false;
			// Works on a copy so that a failure leaves the caller's text untouched; strOut
			// collects the parenthesised result.
			System.Text.StringBuilder strRest = new System.Text.StringBuilder(strHRCCode.ToString());
			System.Text.StringBuilder strOut = new System.Text.StringBuilder(strHRCCode.Length);

			// For "0112345678901231", entry "01" matches, its 14 digits meet MIN and MAX exactly,
			// nothing remains, and the caller's text becomes "(01)12345678901231".
			do {
				// Any remainder shorter than three characters fails, and that includes empty input
				// on the first pass.
				if (strRest.Length < 3) {
					return false;
				}
				// When no entry matches, i ends at DEF_ARRLEN and bret stays false, so data that
				// starts no known AI fails the check.
				bret = false;
				for (i = 0; i < DEF_ARRLEN; i++ ) {
					// Only four-character AIs can be skipped here, since at least three characters
					// remain; this also keeps CheckAN and CheckEx from reading past the end while
					// checking the AI digits.
					if (strRest.Length < arrEAN128AI[i].AILength) {
						continue;
					}
					// With the count equal to the AI string's length, a match can start only at
					// index 0, so this is a prefix test.
					j = strRest.ToString().IndexOf(arrEAN128AI[i].AI, 0, arrEAN128AI[i].AI.Length);
					if (j == -1) {
						continue;
					}
					switch (arrEAN128AI[i].Type) {
						case 0:
						case 1:
							bret = CheckAN(strRest, strOut, i);
							break;
						case 2:
							bret = CheckEx(strRest, strOut, i);
							break;
					}
					// Stops at the first prefix match whether or not its check passed, so a failed
					// field ends the whole check rather than trying later entries.
					break;											// 找到后退出
				}
			} while (bret == true && i < DEF_ARRLEN && strRest.Length != 0);

			if (bret == true) {
				strHRCCode.Remove(0, strHRCCode.Length);
				strHRCCode.Append(strOut.ToString());
			}

			return bret;
		}

		//
		//	AI部数字チェック
		//
		private bool CheckAN(System.Text.StringBuilder strIN, System.Text.StringBuilder strOut, int i)
		{
			// Checks all AILength characters, which matters when AILength is longer than the table
			// string, as for "31" or "9".
			for (int j = 0; j < arrEAN128AI[i].AILength; j++) {
				if (IsASCNumber(strIN[j]) == false) {
					return false;							// AI番号でない場合
				}
			}

			strOut.Append('(');
			strOut.Append(strIN.ToString(), 0, arrEAN128AI[i].AILength);
			strOut.Append(')');
			// The AI is removed before MoveAN runs, so the data field starts at index 0 of strIN.
			strIN.Remove(0, arrEAN128AI[i].AILength);
			return MoveAN(strIN, strOut, arrEAN128AI[i].MAX, arrEAN128AI[i].MIN, arrEAN128AI[i].Type);
		}

		//
		// 可変長部のチェック.
		//
		private bool MoveAN(System.Text.StringBuilder strIN, System.Text.StringBuilder strOut, int max, int min, int type)
		{
			int	j;

			// Reads at most max characters. A field may end early at the end of the input or at
			// the U+FF11 mark treated as FNC1, but only after at least min characters. For AI 10
			// followed by "ABC", the mark and "17...", the loop stops at j = 3, removes the mark,
			// writes "ABC" and leaves "17..." for the next AI.
			for (j = 0; j < max; j++) {
				if (j >= strIN.Length) {				        // クローズなし入力最後の処理
					if (j > min - 1) {                          // FNC1省略時.
						break;
					} else {									// 入力文字数小于最小长度.
						return false;
					}
				} else if (strIN[j] == '\xFF11') {              // クローズ有り.
					if (j >= min) {
						strIN.Remove(j, 1);						// 去掉末位的FNC1记号.
						break;
					} else {									// 入力文字数小于最小长度.
						return false;
					}
				} else if (type == 0) {                         // a/n check
					if (char.IsLetterOrDigit(strIN[j]) == false) {	// 非英数字场合.
						return false;
					}															
				} else if (IsASCNumber(strIN[j]) == false) {
					return false;
				}
			}

			// A field that reached its maximum length may still be closed by an FNC1 mark.
			if (j == max && j < strIN.Length && strIN[j] == '\xFF11') {
				strIN.Remove(j, 1);
			}
			// Copies exactly j data characters and removes them, so strIN then begins at the next
			// AI.
			strOut.Append(strIN.ToString(), 0, j);
			strIN.Remove(0, j);
			return true;
		}
	
		//
		// AI部数字チェック
		//
		private bool CheckEx(System.Text.StringBuilder strIN, System.Text.StringBuilder strOut, int i)
		{
			int j;
			for (j = 0; j < arrEAN128AI[i].AILength; j++) {
				if (IsASCNumber(strIN[j]) == false) {        // 数字以外
					return false;							// return!
				}
			}

			strOut.Append('(');
			strOut.Append(strIN.ToString(), 0, arrEAN128AI[i].AILength);
			strOut.Append(')');
			strIN.Remove(0, arrEAN128AI[i].AILength);
			int x;

			// The table index selects the layout; the Type 2 entries are 2, 12, 27, 38, 46 and 50.
			switch (i) {
				case 2:
					// AI 02 takes 14 digits and must be followed immediately by AI 37, so the two
					// are validated as a pair.
					if (MoveAN(strIN, strOut, arrEAN128AI[2].MAX, arrEAN128AI[2].MIN, 1) == false) {
						return false;
					}

					if (strIN.Length < arrEAN128AI[27].AILength) {
						return false;
					}
					if (strIN.ToString().IndexOf(arrEAN128AI[27].AI, 0, arrEAN128AI[27].AILength) == -1) {
						return false;
					}
					// Entry 27 is switched to Type 1 so that CheckAN checks its 1 to 8 characters
					// as digits. It is set back to 2 on both outcomes, so a later standalone 37
					// still reaches case 27 and fails.
					arrEAN128AI[27].Type = 1;
					if (CheckAN(strIN, strOut, 27) == false) {
						arrEAN128AI[27].Type = 2;
						return false;
					}
					arrEAN128AI[27].Type = 2;
					break;
				case 12:
					// Reads the AI's last digit, just before the closing parenthesis, and sets the
					// field length to twice that digit plus one; for AI 234 this gives exactly 9
					// digits.
					x = int.Parse(strOut[strOut.Length - 2].ToString()) * 2 + 1;
					if (MoveAN(strIN, strOut, x, x, 1) == false) {
						return false;
					}
					break;
				case 27:									// 不能单独出现.
					return false;
				case 38:
					// AI 421 is three digits followed by 1 to 9 letters or digits.
					if (MoveAN(strIN, strOut, 3, 3, 1) == false) {
						return false;
					}
					if (MoveAN(strIN, strOut, 9, 1, 0) == false) {
						return false;
					}
					break;
				case 46:
					// This AI is three digits followed by 1 to 27 letters or digits.
					if (MoveAN(strIN, strOut, 3, 3, 1) == false) {
						return false;
					}
					if (MoveAN(strIN, strOut, 27, 1, 0) == false) {
						return false;
					}
					break;
				case 50:
					// AI 8003 is 14 digits followed by 1 to 16 letters or digits.
					if (MoveAN(strIN, strOut, 14, 14, 1) == false) {
						return false;
					}
					if (MoveAN(strIN, strOut, 16, 1, 0) == false) {
						return false;
					}
					break;
			}
			return true;
		}
	}
}
