/*
 * Adds PDF417 error correction codewords to data codewords and picks an error correction level
 * that fits the symbol. AutoErrorCorrectLevel settles the level from the data size and from the
 * rows and columns, whether given or automatic. AddPDF417ErrorCorrectCode needs rows, columns and
 * level already set. It computes the correction codewords by polynomial division modulo
 * TOPERRORNUM, with coefficients from _ErrorCorrect.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
	/// <summary>
	/// 誤り訂正割当て
	/// </summary>
	internal class ErrorCorrect
	{

		private static ErrorCorrect ErrorCorrectInstance = new ErrorCorrect();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private ErrorCorrect()
		{
		}

		/// <summary>
		/// インスタンスの作成
		/// </summary>
		/// <returns name="Instance">転換コードインスタンス</returns>
		internal static ErrorCorrect GetErrorCorrectInstance()
		{
			return ErrorCorrectInstance;
		}

		private _Common_PDF417 _common = _Common_PDF417.Get_CommonInstance();

		/// <summary>
		///          引数が表す複数のデータコード語に対して，指定した誤り訂正レベルで，
		///          誤り訂正コード語の追加計算を行う。
		/// </summary>
		/// <param name="pInfoIn">    <c>IN</c>   入力データー構造体へのポインタ</param>
		/// <param name="pnCodeWord"> <c>IN/OUT</c> コード語へのポインタ</param>
		/// <param name="nBufferSize"> <c>IN</c> 配列の大きさ</param>
		/// <returns name="nRet">				戻り値</returns>
		internal int AddPDF417ErrorCorrectCode(ref PDF417_INFO_IN pInfoIn, ref int[] pnCodeWord, int nBufferSize)
		{
			int i = 0;
			int j = 0;
			int k = 0;
			// Element 0 holds the data codeword count nK and is itself one of the nK codewords.
			// The correction codewords go in the slots starting at index nK.
			int nK = pnCodeWord[0];

			// 誤り訂正レベル
			int level = pInfoIn.ErrorCorrectLevel;

			//配列の加算
			int[] pnData = pnCodeWord;
			int nDataAdd = nK;

			int nIndex = 0;

			//パラメータチェック
			if (nBufferSize <= 0						//配列
			    || pnCodeWord == null					//配列
			    || pInfoIn.Rows == _common.MODE_AUTO	//行数
			    || pInfoIn.Columns == _common.MODE_AUTO	//列数
			    || pInfoIn.ErrorCorrectLevel == _common.MODE_AUTO)	//誤り訂正訂正
			{
				return _common.PDF417_ERR_EC_PARAMETER;
			}

			// 誤り訂正コード語を添加した後のコード語の総数
			k = pInfoIn.Rows * pInfoIn.Columns;

			if (nK + _common.ErrorCorrectCodewordNO[level] > k)
			{
				return (-6);
			}

			//[->1:データコード語に誤り訂正コード語を添加する。
			for (i = 0; i < nK; i++)
			{
				int n = 0;

				n = (pnData[nIndex]
				     + pnCodeWord[nDataAdd])
				    % _common.TOPERRORNUM;

				for (j = 0; j < _common.ErrorCorrectCodewordNO[level]; j++)
				{
					int d = 0;
					int e = 0;
					int f = 0;

					int h = _ErrorCorrect.Get_ErrorCorrectInstance().PDF417_ERR_CORR_COEF[level][_common.ErrorCorrectCodewordNO[level] - 1 - j];

					e = ((n) * (h)) % _common.TOPERRORNUM;

					f = _common.TOPERRORNUM - e;

					//残存コード語

					// j = nCount - 1 以外の場合
					if (j < _common.ErrorCorrectCodewordNO[level] - 1)
					{
						// nDataAdd moves to nK + j + 1 to read the next register, then back one to
						// write register j, and is reset to nK.
						nDataAdd += (j + 1);
						d = (pnCodeWord[nDataAdd] + (f)) % _common.TOPERRORNUM;
						nDataAdd--;
                        pnCodeWord[nDataAdd] = d;
						nDataAdd = nK;
					}
					// j = nCount - 1 場合
					else
					{
						nDataAdd += (j);
						d = f % _common.TOPERRORNUM;
						pnCodeWord[nDataAdd] = d;
						nDataAdd = nK;
					}

				}
				nIndex++;
			}

			//[->2:コード語を％行ごとに生成する。
			for (i = 0; i < _common.ErrorCorrectCodewordNO[level]; i++)
			{
				int nData = 0;
				if (pnCodeWord[nDataAdd + i] != 0)
				{
					nData = _common.TOPERRORNUM - pnCodeWord[nDataAdd + i];
				}
				else
				{
					nData = pnCodeWord[nDataAdd + i];
				}
                pnCodeWord[nDataAdd + i] = nData;
			}
			return 0;
		}


		/// <summary>
		///         引数が表す行数，列数，誤り訂正レベルのうち，指定値が0でないものについては
		///         指定値を目標レベルとし，可能なものである場合は指定値とし，不可能な可合は
		///         設定不可能とする。0の場合はデータの大きさを元に自動で設定してくれる。
		/// </summary>
		/// <param name="pInfoIn">    <c>IN</c>   入力データー構造体へのポインタ</param>
		/// <param name="nDataSize">  <c>IN</c>	誤り訂正レベルへのポインタ</param>
		/// <returns name="nRet">				戻り値</returns>
		internal int AutoErrorCorrectLevel(ref PDF417_INFO_IN pInfoIn, int nDataSize)
		{
			int n = 0;
			int k = 0;
			
			// 行数
			int rows = pInfoIn.Rows;
			// 列数
			int columns = pInfoIn.Columns;
			// 誤り訂正レベル
			int level = pInfoIn.ErrorCorrectLevel;

			// 総数
			int totalNum = rows * columns;

			//パラメータチェック (データがあるかないか)
			if (nDataSize <= 0)
			{
				return(_common.PDF417_ERR_AUTOEC_PARAMETER);
			}

			// 自動の場合
			if (rows == _common.MODE_AUTO && columns == _common.MODE_AUTO)
			{
				totalNum = _common.MAX_CODEWORD_NUM;
			}

			// 行数だけが自動の場合
			if ((rows == _common.MODE_AUTO)&&(columns != _common.MODE_AUTO))
			{
				totalNum = _common.MAX_ROWS * columns;
				k = columns;
			}
			
			// 列数だけが自動の場合
			if ((rows != _common.MODE_AUTO)&&(columns == _common.MODE_AUTO))
			{
				totalNum = rows * _common.MAX_COLUMNS;
				k = rows;
			}
			
			
			// 設定されたの行数、列数のうち、最大数より小さいもの
			// に対して最大数より小さく且つ列数で割り切れる数で行数を設定
			// With both given, k stays 0 and the size is left for the later checks to refuse.
			if (totalNum > _common.MAX_CODEWORD_NUM && k != 0)
			{
				int i = 0;
				i = _common.MAX_CODEWORD_NUM;
				while (i >= k)
				{
					if (i % k == 0)
					{
						totalNum = i;
						break;
					}
					i--;
				}
			}

			// 誤り訂正レベルが自動
			if (level == _common.MODE_AUTO)
			{
				// nSizeが40以下の場合、レベルは２
				if (nDataSize <= 40)
				{
					level = 2;
				}
				// nSizeが41～160の場合、レベルは３
				else if (nDataSize <= 160)
				{
					level = 3;
				}
				// nSizeが161～320の場合、レベルは４
				else if (nDataSize <= 320)
				{
					level = 4;
				}
				// nSizeが321～863の場合、レベルは５
				else if (nDataSize <= 863)
				{
					level = 5;
				}
				// nSizeが863以上の場合（必ず設定出来ない）、レベルは５
				else
				{
					level = 5;
				}
			}

			// 現在のレベルで設定出来ない場合
			if (pInfoIn.ErrorCorrectLevel == _common.MODE_AUTO
				&& (nDataSize + _common.ErrorCorrectCodewordNO[level] + _common.LENGTHDESCRIPTORSIZE)
				   > totalNum)
			{
				// LEVEL == ０でも設定出来ない場合
				if ((nDataSize + _common.ErrorCorrectCodewordNO[0] + _common.LENGTHDESCRIPTORSIZE)
					> totalNum)
				{
					// エラー
					return (-6);
				}
				
				level = _common.MODE_AUTO; 
				// 何回か試行することで、設定出来るｉを取る
				while (true)
				{
					level++;
					if ((nDataSize + _common.ErrorCorrectCodewordNO[level]
						+ _common.LENGTHDESCRIPTORSIZE) > totalNum)
					{
						break;
					}
				}
				// ０から設定出来る場合>設定出来ない場所の前
				level--;
			}

            // レベルを格納
			pInfoIn.ErrorCorrectLevel=level;
			return 0;
		}
	}
}
