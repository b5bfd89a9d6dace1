/*
 * Validates PDF417 input before encoding and folds detailed negative error codes into broad
 * PDF417ERROR groups. A single shared instance, built once, holds a lookup of the bytes that text
 * compaction can carry. CheckParam checks the whole request, the two mode checks test runs of
 * data, and ReturnErrorType classifies results.
 */
namespace Lorsavel.BarcodeStudio.TD
{
	//**********************************************************************/
	// PDF417 の入力チェックとエラーの分類
	//**********************************************************************/
	internal class Check
	{
		// 入力が入りきるシンボルのない長さ (誤り訂正レベル 0、928 コード語)
		private const int MAX_DIGITS = 2710;
		private const int MAX_TEXT = 1850;
		private const int MAX_BYTES = 1108;

		// テキスト圧縮で表せる文字
		private readonly bool[] textCharacter = new bool[256];

		private Check()
		{
			// Column 0 of each TextCodes row holds a character, and only its first char is marked.
			// textCharacter[b] then answers Check_Text_Mode for any byte b.
			string[,] codes = _CodeWord_PDF417.Get_CodeWordInstance().TextCodes;
			for (int i = 0; i < codes.GetLength(0); i++)
			{
				textCharacter[codes[i, 0][0]] = true;
			}
		}

		private static Check CheckInstance = new Check();
		internal static Check GetCheckInstance()
		{
			return CheckInstance;
		}

		//#########################################################
		// パラメータのチェック
		//  戻り値      ：0 は正常、それ以外は PDF417ERROR の値
		//#########################################################
		internal int CheckParam(ref PDF417_INFO_IN pInfoIn)
		{
			// Checks run in a fixed order and the first failure is returned. A value of -1 for
			// Rows or Columns skips their range tests.
			if (pInfoIn.InputData == null || pInfoIn.InputSize == 0)
			{
				return (int)PDF417ERROR.CHECKPARAM_DATANULL;
			}
			if (pInfoIn.ProcessMode < 1 || pInfoIn.ProcessMode > 2)
			{
				return (int)PDF417ERROR.CHECKPARAM_PROCESSMODE;
			}
			if (pInfoIn.InputMode < 1 || pInfoIn.InputMode > 4)
			{
				return (int)PDF417ERROR.CHECKPARAM_INPUTMODE;
			}
			// A fixed grid must also stay within 928 codewords.
			if (pInfoIn.Rows != -1 && (pInfoIn.Rows < 3 || pInfoIn.Rows > 90 ||
				(pInfoIn.Columns != -1 && pInfoIn.Rows * pInfoIn.Columns > 928)))
			{
				// Rows 31 with Columns 30 gives 930 cells and lands here. Rows 40 with Columns 31
				// also returns this code, before the Columns check ever sees 31.
				return (int)PDF417ERROR.CHECKPARAM_ROWSERROR;
			}
			if (pInfoIn.Columns != -1 && (pInfoIn.Columns < 1 || pInfoIn.Columns > 30))
			{
				return (int)PDF417ERROR.CHECKPARAM_COLUMNSERROR;
			}
			if (pInfoIn.ErrorCorrectLevel < -1 || pInfoIn.ErrorCorrectLevel > 8)
			{
				return (int)PDF417ERROR.CHECKPARAM_ERRORLEVEL;
			}
			if (pInfoIn.SymbolAspectRatio < 0.1f || pInfoIn.SymbolAspectRatio > 10f)
			{
				return (int)PDF417ERROR.CHECKPARAM_ASPECTRATIO;
			}
			// Input modes 1 and 2 share the digit limit, mode 3 uses the text limit and mode 4 the
			// byte limit. For example, InputSize 1850 in mode 3 passes and 1851 does not.
			int max = pInfoIn.InputMode == 3 ? MAX_TEXT : pInfoIn.InputMode == 4 ? MAX_BYTES : MAX_DIGITS;
			if (pInfoIn.InputSize > max)
			{
				return (int)PDF417ERROR.CHECKPARAM_MAX_SIZE;
			}
			return 0;
		}

		//#########################################################
		// 数字モードのチェック (すべて '0'～'9' なら 0)
		//#########################################################
		internal int Check_Num_Mode(ref byte[] pucInputData, uint nInputSize)
		{
			if (pucInputData == null || nInputSize == 0)
			{
				return (int)PDF417ERROR_CHECK.NUM_DATA_NULL;
			}
			// Returns at the first byte outside '0' to '9'; bytes past nInputSize are never read.
			for (uint i = 0; i < nInputSize; i++)
			{
				if (pucInputData[i] < '0' || pucInputData[i] > '9')
				{
					return (int)PDF417ERROR_CHECK.NUM_MODE;
				}
			}
			return 0;
		}

		//#########################################################
		// テキストモードのチェック (nOffset から nInputSize バイトがテキスト圧縮できれば 0)
		//#########################################################
		internal int Check_Text_Mode(ref byte[] pucInputData, ref int nOffset, uint nInputSize)
		{
			if (pucInputData == null)
			{
				return (int)PDF417ERROR_CHECK.TEXT_DATA_NULL;
			}
			// nOffset + nInputSize mixes int and uint, so it is computed as long. A zero
			// nInputSize returns 0 without reading anything, and nOffset is left unchanged.
			for (long i = nOffset; i < nOffset + nInputSize; i++)
			{
				// A range that runs past the end of the array reports TEXT_MODE as soon as it
				// reaches the end.
				if (i >= pucInputData.Length || !textCharacter[pucInputData[i]])
				{
					return (int)PDF417ERROR_CHECK.TEXT_MODE;
				}
			}
			return 0;
		}

		//#########################################################
		// エラーの分類 (詳細なエラーを PDF417ERROR の値にまとめる)
		//#########################################################
		internal int ReturnErrorType(ref int nRet)
		{
			// -125 to -127 from the row and column search mean, like -6, that the data does not
			// fit the fixed rows or columns.
			if (nRet == 0 || nRet == (int)PDF417ERROR.INSUFFICIENT_SYMBOLSIZE || (nRet <= -500 && nRet >= -516))
			{
				return nRet;
			}
			// This test must come before the -101 to -199 range, which would otherwise claim -126
			// as CODEWORD.
			if (nRet <= -125 && nRet >= -127)
			{
				return (int)PDF417ERROR.INSUFFICIENT_SYMBOLSIZE;
			}
			// Each remaining band of a hundred maps to one group. For example, -150 becomes
			// CODEWORD, -250 CONVERTOBS, -350 ERROR_CORRECTION_CODEWORD and -450 MACRO.
			if (nRet <= -101 && nRet >= -199)
			{
				return (int)PDF417ERROR.CODEWORD;
			}
			if (nRet <= -200 && nRet >= -299)
			{
				return (int)PDF417ERROR.CONVERTOBS;
			}
			if (nRet <= -300 && nRet >= -399)
			{
				return (int)PDF417ERROR.ERROR_CORRECTION_CODEWORD;
			}
			if (nRet <= -400 && nRet >= -499)
			{
				return (int)PDF417ERROR.MACRO;
			}
			// Anything in no band, such as -50 or -520, comes back as it was.
			return nRet;
		}
	}
}
