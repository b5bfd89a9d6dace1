/*
 * Computes QR Reed-Solomon error-correction codewords and writes out the final codeword sequence.
 * AddRSCode looks up the block layout for model, level and type. If lpbRsCode is missing or too
 * small, it only stores the needed length in dwRsCode and returns CODEWORD_LENGTH_RESET, so
 * callers call it twice. Otherwise it cuts the data into blocks and gets each block's remainder
 * from GetRSCorrectCode, which divides by a generator from GetRSPolynomial using GF(256) exponent
 * tables. MakeCompleteCodeForModel1 or MakeCompleteCodeForModel2 then writes the result into
 * lpbRsCode. All tables come from the cached _RSCode instance.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
	/// <summary>
	/// RSCode.cs
	/// 
	/// 【内容】
	/// QRライブラリのRSコード演算部
	/// 誤り修正演算を行う。
	/// </summary>

	/// <summary>
	/// QRライブラリのRSコード演算部
	/// 誤り修正演算を行う。
	/// </summary>
	internal class RSCode
	{
		// キャッシュしたインスタンス
		private static RSCode RSCodeInstance = new RSCode();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private RSCode()
		{
		}

		/// <summary>
		///  1.アドレスプロバイダ
		/// </summary>
		/// <returns>
		/// static privateの領域にキャッシュしたインスタンスを返す。
		/// </returns>
		internal static RSCode Get_RSCodeInstance()
		{
			return RSCodeInstance;
		}

		/// <summary>
		/// 5.メンバ関数RSコードの分割サイズの情報を取得(呼出元：AddRSCode)
		/// </summary>
		/// <param name="pqrIn">QR処理内部入力情報ポインタ。</param>
		/// <param name="pqrOut">QR処理内部出力情報ポインタ。</param> 
		/// <param name="pRSBD">
		/// RSコードブロック情報ポインタ。
		///  </param>
		/// <returns>
		/// pRSBDにデータを記録して、0を返す
		/// </returns>
		internal uint GetRSBlockDevideInfo(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, ref RSBLOCKDEVIDE pRSBD)
		{
			//誤り訂正レベル
			int Level = (int)pqrIn.Level - 1;
			//シンボルサイズ
			int FormNum = (int)pqrOut.dwType - 1;

			//モデルで分割して記録
			if (pqrIn.Model == (int)QR_MODEL.QR_MODEL_1)
			{
				// Level and dwType are 1-based, so Level 1 with type 1 reads entry [0, 0]. A 0 or
				// an out-of-table value throws IndexOutOfRangeException, since nothing is checked
				// and 0 is always returned.
				pRSBD = _RSCode.Get_RSCodeInstance().pRSBD_MDL1[Level, FormNum];
			}
			else
			{
				pRSBD = _RSCode.Get_RSCodeInstance().pRSBD_MDL2[Level, FormNum];
			}
			return 0;
		}

		/// <summary>
		/// 6.メンバ関数RS多項式の生成テーブルを取得(呼出元：GetRSCorrectcode)
		/// </summary>
		/// <param name="NumOfRSCode">
		/// ブロックあたりのRSコード数。
		/// </param>
		/// <param name="pRSP">RS多項式生成テーブルへのポインタ</param>
		/// <param name="pnRSPSize">pRSPの確保メモリサイズ</param>
		/// <returns>
		/// QR_RSCODE_SUCCESS   正常終了
		/// QR_RSCODE_NO_ALLOCATE_MEMORY   メモリ確保エラー
		/// </returns>
		internal uint GetRSPolynomial(uint NumOfRSCode, ref byte[] pRSP, ref uint pnRSPSize)
		{
			uint RSPSize = NumOfRSCode + 1;

			pRSP = new byte[(int)RSPSize];
			if (pRSP == null)
			{
				return (uint)RSCODE.NO_ALLOCATE_MEMORY;
			}
			// A generator for n error-correction codewords has n + 1 coefficients, taken from row
			// n of pRSPArray. For 10 codewords, 11 bytes are copied from pRSPArray[10] and
			// pnRSPSize reports 11.
			System.Array.Copy(_RSCode.Get_RSCodeInstance().pRSPArray[(int)NumOfRSCode], pRSP, (int)RSPSize);
			pnRSPSize = RSPSize;
			return 0;
		}

		/// <summary>
		/// 7.メンバー関数RSコードの生成(呼出元：AddRSCode)
		/// </summary>
		/// <param name="pDataCode">対象データ列へのポインタ。</param>
		/// <param name="dwDataCodeSize">対象データのサイズ</param>
		/// <param name="pRSCode">RSコードを記録するメモリアドレスへのポインタ。</param>
		/// <param name="dwRSCodeSize">RSコードを記録するメモリの容量。</param>
		/// <returns>
		/// QR_RSCODE_SUCCESS   正常終了
		/// QR_RSCODE_NO_ALLOCATE_MEMORY   メモリ確保エラー
		/// </returns>
		internal uint GetRSCorrectCode(byte[] pDataCode, uint dwDataCodeSize, ref byte[] pRSCode, uint dwRSCodeSize)
		{
			// ローカル変数の宣言
			uint nRet = 0;// 戻り値

			byte[] pCodewd = null;
			byte[] pRc = null;
			byte[] pGpcf = null;

			uint dwRSPSize = 0;

			// RS多項式の生成（ライブラリ内部関数）
			// 変数pGpcfに入っている
			nRet = GetRSPolynomial(dwRSCodeSize, ref pGpcf, ref dwRSPSize);

			//エラーチェック
			if (nRet == (uint)RSCODE.SUCCESS)
			{
				// 対象データを格納するワーキングエリアの確保
				pCodewd = new byte[dwDataCodeSize + dwRSCodeSize];
				if (pCodewd == null)
				{
					nRet = (uint)RSCODE.NO_ALLOCATE_MEMORY;
				}
				else
				{
					// The work area holds the data followed by dwRSCodeSize zero bytes, which is
					// the data polynomial shifted up by dwRSCodeSize terms. The division below
					// leaves the remainder in its first dwRSCodeSize bytes.
					System.Array.Copy(pDataCode, pCodewd, (int)dwDataCodeSize);

					// 余りを格納するワーキングエリアの確保
					pRc = new byte[dwRSPSize];
					if (pRc == null)
					{
						nRet = (uint)RSCODE.NO_ALLOCATE_MEMORY;
					}
					else
					{
						// One division step runs per data codeword; each step cancels the leading
						// term and moves the array one place left.
						for (uint index = 0; index < dwDataCodeSize; index++)
						{
							uint i;	// ループ用変数

							// 商が０ならば、次の項を次数で割る
							if (pCodewd[0] == 0)
							{
								// A zero leading coefficient needs no subtraction, so the array
								// just shifts left by one and a 0 enters at the end.
								for (i = 1; i < (dwDataCodeSize + dwRSCodeSize); i++)
								{
									pCodewd[i - 1] = pCodewd[i];
								}
								pCodewd[i - 1] = 0;
							}
							else
							{
								//商が０以外ならば、多項式の次数*最初の項の商をpRcに記録する
								System.Array.Copy(pGpcf, pRc, dwRSPSize);
								// pGpcf holds the generator in exponent form, with 0xFF standing
								// for a zero coefficient. tmp is the exponent of the leading
								// coefficient, so adding it to each exponent multiplies the
								// generator by that coefficient.
								byte tmp = _RSCode.Get_RSCodeInstance().bMarkToPower[pCodewd[0]];
								for (i = 0; i < dwRSPSize; i++)
								{
									// A 0xFF entry is a zero term and is left alone. Other entries
									// get tmp added modulo 255, so 200 + 100 = 300 becomes 45.
									if (pRc[i] < 0xFF)
									{
										// 余りと商の加算
										// 計算結果が0xFF未満であれば、そのまま計算する。
										if (((pRc[i] + tmp) < 0xFF))
										{
											pRc[i] += tmp;
										}
										else
										{
											// 計算結果が0xFF以上であれば、上記変数のように
											//オーバーフローが起こるので、オーバーフローの誤差を
											//修正してから加算する。
											pRc[i] = (byte)(pRc[i] + tmp - 0xFF);
										}
									}
								}
								// 余りと商の計算結果のテーブル変換
								for (i = 0; i < dwRSPSize; i++)
								{
									// Converts back to field values: 0xFF becomes 0, and any other
									// exponent is looked up in bPowerToMark.
									if (pRc[i] == 0xFF)
									{
										pRc[i] = 0;
									}
									else
									{
										pRc[i] = _RSCode.Get_RSCodeInstance().bPowerToMark[pRc[i]];
									}
								}
								// Subtraction in GF(256) is XOR. Index 0 is skipped because it is
								// the term being cancelled, and each result moves one place left.
								for (i = 1; i < dwRSPSize; i++)
								{
									// 余りの計算
									pCodewd[i - 1] = (byte)(pCodewd[i] ^ pRc[i]);
								}
								// Terms past the generator's length shift left unchanged up to the
								// data boundary, which shrinks by one each step; the positions
								// after it are set to zero.
								for (; i < (dwDataCodeSize - index); i++)
								{
									// 余りの出力
									pCodewd[i - 1] = pCodewd[i];
								}
								for (; i < (dwDataCodeSize + dwRSCodeSize + 1); i++)
								{
									// 余りの出力の残り部分を０で初期化
									pCodewd[i - 1] = 0;
								}
							}
						}
						// 余りをRSコードとして出力
						System.Array.Copy(pCodewd, pRSCode, dwRSCodeSize);
					}
				}
			}

			if (pGpcf != null)
			{
				pGpcf = null;
			}
			if(pRc != null)
			{
				pRc = null;
			}
			if(pCodewd != null)
			{
				pCodewd = null;
			}

			return nRet;
		}

		/// <summary>
		/// 9.メンバ関数コードワードとRSコードの統合、整列(モデル１の場合)(呼出元：AddRSCode)
		/// </summary>
		/// <param name="pqrIn">QR処理内部入力情報ポインタ。</param> 
		/// <param name="pqrOut">QR処理内部出力情報ポインタ。</param> 
		///<param name="pRSBlock">誤り訂正コードブロック配列へのポインタ。</param>
		///<param name="pRSBD">誤り訂正の分割情報へのポインタ。</param>
		/// <returns>
		/// QR_ERR_SUCCESSの場合
		///	　CodewordにRSCodeを代入し、制御をもどす。
		/// QR_ERR_SUCCESS以外の場合
		///	　制御をもどす
		/// </returns>
		internal uint MakeCompleteCodeForModel1(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, byte[][] pRSBlock, ref RSBLOCKDEVIDE pRSBD)
		{
			// ローカル変数の宣言
			uint i = 0;		// ループ用変数
			uint index, cnts = 0;	// 作業用
			byte[] pRsCode;		// 作業用
			byte padByte;	// 作業用

			//ブロックが無い
			if (pRSBlock == null)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}
			if (pqrOut.lpbRsCode == null)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			//最初に初期化
			pRsCode = pqrOut.lpbRsCode;

			//pRsCodeの中身を上限までをコピー
			System.Array.Copy(pqrOut.lpbCodeWord, pRsCode, (int)pqrOut.dwCodeWord);

			//加算
			cnts = cnts + pqrOut.dwCodeWord;

			//分割のしたものを詰め込む
			for (i = 0; i < pRSBD.dwNumOfBlock1; i++)
			{
				// Model 1 output is the data codewords as stored, followed by each block's RS
				// codewords in block order. Only the first dwNumOfBlock1 entries of pRSBlock are
				// read.
				for (index = 0; index < pRSBlock[i].Length; index++)
				{
					// The RS codewords follow the data one after another, block by block.
					pRsCode[cnts] = pRSBlock[i][index];
					cnts++;
				}
			}

			//埋め草コードワード
			padByte = 0xEC;

			//残りがあれば処理をする
			for (i = 0; i < _RSCode.Get_RSCodeInstance().NumOfModel1Remains[pqrOut.dwType][pqrIn.Level]; i++)
			{
				
				// Any remaining positions alternate 0xEC and 0x11, starting with 0xEC, so a count
				// of 3 writes EC, 11, EC. That count is indexed by dwType and Level as they are,
				// with no 1 subtracted.
				if (padByte == 0x11)
				{
					pRsCode[cnts] = padByte;
					cnts++;
					padByte = 0xEC;
				}
				else
				{
					pRsCode[cnts] = padByte;
					cnts = cnts + 1;
					padByte = 0x11;
				}
			}
			return 0;
		}

		/// <summary>
		/// 8.メンバ関数コードワードとRSコードの統合、整列(モデル２の場合)(呼出元：AddRSCode)
		/// </summary>
		/// <param name="pqrIn">QR処理内部入力情報ポインタ。</param> 
		/// <param name="pqrOut">QR処理内部出力情報ポインタ。</param> 
		/// <param name="pRSBlock">誤り訂正コードブロック配列へのポインタ</param>
		/// <param name="pRSBD">誤り訂正の分割情報へのポインタ</param>
		/// <returns>
		/// QR_ERR_SUCCESSの場合
		///	　CodewordにRSCodeを代入し、制御をもどす。
		/// QR_ERR_SUCCESS以外の場合
		///	　制御をもどす
		/// </returns>
		internal uint MakeCompleteCodeForModel2(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, byte[][] pRSBlock, ref RSBLOCKDEVIDE pRSBD)
		{
			// ローカル変数の宣言
			uint nCnt = 0;		// ループ用変数
			uint i, index;			// ループ用変数
			uint nLen;			// 処理回数
			byte[] pRsCode;		// コピー先のメモリ

			//ブロックが無い
			if (pRSBlock == null)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}
			if (pqrOut.lpbRsCode == null)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			//データコードワードを並べる
			pRsCode = pqrOut.lpbRsCode;
			// The loop length follows the group-2 data size when that group exists, otherwise
			// group 1's. The i < dwBlockDataSize1 test stops group-1 columns once those blocks run
			// out.
			if (pRSBD.dwNumOfBlock2 == 0)
			{
				nLen = pRSBD.dwBlockDataSize1;
			}
			else
			{
				nLen = pRSBD.dwBlockDataSize2;
			}

			// Data is interleaved by column: for each i, byte i of every group-1 block, then byte
			// i of every group-2 block. Two blocks of 15 and two of 16 give 15 rounds of 4 bytes,
			// then one round of 2, 62 in all.
			for (i = 0; i < nLen; i++)
			{
				if (i < pRSBD.dwBlockDataSize1)
				{
					for (index = 0; index < pRSBD.dwNumOfBlock1; index++)
					{
						//判定してrsCodeへ代入 nCntで渡すところを分岐させる
						pRsCode[nCnt] = pqrOut.lpbCodeWord[pRSBD.dwBlockDataSize1 * index + i];
						nCnt = nCnt + 1;
					}
				}

				if (pRSBD.dwNumOfBlock2 > 0)
				{
					// Group-2 blocks start after all group-1 data, at dwBlockDataSize1 ×
					// dwNumOfBlock1 + dwBlockDataSize2 × index.
					for (index = 0; index < pRSBD.dwNumOfBlock2; index++)
					{
						//判定してrsCodeへ代入 nCntで渡すところを分岐させる
                        pRsCode[nCnt] = pqrOut.lpbCodeWord[(pRSBD.dwBlockDataSize1 * pRSBD.dwNumOfBlock1) + (pRSBD.dwBlockDataSize2 * index) + i];
						nCnt = nCnt + 1;
					}
				}
			}

			if (pRSBD.dwNumOfBlock2 == 0)
			{
				//RSコード長を記録
				nLen = pRSBD.dwNumOfAllCode1 - pRSBD.dwBlockDataSize1;
			}
			else
			{
				//RSコード長を記録
				nLen = pRSBD.dwNumOfAllCode2 - pRSBD.dwBlockDataSize2;
			}

			// RS codewords are interleaved the same way, continuing from where the data ended in
			// nCnt. Group-1 blocks drop out once i reaches their RS length.
			for (i = 0; i < nLen; i++)                       //配列長ループ
			{
				if (i < (pRSBD.dwNumOfAllCode1 - pRSBD.dwBlockDataSize1))     //配列多項式対応
				{
					for (index = 0; index < pRSBD.dwNumOfBlock1; index++)    //ブロック数ループ
					{

						//RSブロック内1ワードの代入
						pRsCode[nCnt] = pRSBlock[index][i];
						nCnt++;
					}
				}

				if (pRSBD.dwNumOfBlock2 > 0)                   //妥当性チェック
				{
					// Group-2 RS blocks sit at pRSBlock[dwNumOfBlock1 + index], matching the order
					// in which AddRSCode filled the array.
					for (index = 0; index < pRSBD.dwNumOfBlock2; index++)    //ブロック数ループ
					{
						//RSブロック内1ワードの代入
						pRsCode[nCnt] = pRSBlock[pRSBD.dwNumOfBlock1 + index][i];
						nCnt++;
					}
				}
			}
			//戻り値0を返す
			return (uint)QRERROR.SUCCESS;
		}


		/// <summary>
		/// 10.メンバ関数コードワードからRSコードを生成
		/// (呼出元：GetQRBitStream)
		/// </summary>
		///<param name="pqrIn">QR処理内部入力情報ポインタ。</param>
		///<param name="pqrOut">QR処理内部出力情報ポインタ。</param>
		/// <returns>
		/// 正常処理
		/// QR_RSCODE_SUCCESS
		/// パラメータエラー
		/// QR_RSCODE_INVALID_PARAMETER
		/// RSコード領域が不足（必要サイズをdwRsCodeに設定）
		/// メモリ確保エラー
		/// QR_RSCODE_NO_ALLOCATE_MEMORY
		/// </returns>
		internal uint AddRSCode(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut)
		{
			//変数宣言
			uint nRet = 0;	// 戻り値
			byte[] pCodeWord = null;	// 作業用
			uint nStart = pqrOut.Dummy_lpbCodeWord_Offset;	// 作業記録用

			RSBLOCKDEVIDE rsBlockDevide;	// 作業用

			//コードワードが無い
			if (pqrOut.dwCodeWord == 0)
			{
				return ((uint)QRERROR.INVALID_PARAMETER);
			}

			//RSCODE内部で使われる可能性があるから初期化
			rsBlockDevide = new RSBLOCKDEVIDE();

			//注目しているQRcodeの分割サイズ
			GetRSBlockDevideInfo(ref pqrIn, ref pqrOut, ref rsBlockDevide);

			//RS符号の長さを取得
			//誤り訂正の1ブロックあたりの符号数×誤り訂正のブロック数
			uint rsCodeLength = rsBlockDevide.dwNumOfBlock1 * rsBlockDevide.dwNumOfAllCode1 +
						rsBlockDevide.dwNumOfBlock2 * rsBlockDevide.dwNumOfAllCode2;
			//RSコードへの参照が記録されていないまたは、RSコードの容量が足りていない
			if (pqrOut.lpbRsCode == null || pqrOut.dwRsCode < rsCodeLength)
			{
				//対象サイズでの確認
				pqrOut.dwRsCode = rsCodeLength;
				// This is the sizing answer GetQRBitStream waits for on its first call. Two blocks
				// of 26 codewords with no group 2 give 52, which is stored in dwRsCode.
				return ((uint)QRERROR.CODEWORD_LENGTH_RESET);
			}

			//モデル1の場合
			if (pqrIn.Model == (uint)QR_MODEL.QR_MODEL_1)
			{
				//NUMをもとにコードワードメモリの取得
				pCodeWord = new byte[pqrOut.dwCodeWord];
				if (pCodeWord == null)
				{
					return (uint)QRERROR.NO_ALLOCATE_MEMORY;
				}
				//左４ビット抜き出し
				pCodeWord[0] = (byte)((pqrOut.lpbCodeWord[nStart] & 0xF0) >> 4);

				//左４ビットを抜き出し
				for (uint i = 1; i < pqrOut.dwCodeWord; i++)
				{
					// Model 1 data is realigned by four bits from Dummy_lpbCodeWord_Offset. The
					// first byte is the high nibble of the first source byte, and each later byte
					// joins the previous low nibble with the next high nibble, so 0xAB, 0xCD
					// becomes 0x0A, 0xBC.
					pCodeWord[i] = (byte)((pqrOut.lpbCodeWord[nStart + i - 1] << 4) | ((pqrOut.lpbCodeWord[nStart + i] & 0xF0) >> 4));
				}
			}
			else //モデル１以外
			{
				//リファレンスを受け取る
				pCodeWord = pqrOut.lpbCodeWord;
			}

			//ブロック数を取得
			uint nBlockTotalNum = rsBlockDevide.dwNumOfBlock1 + rsBlockDevide.dwNumOfBlock2;

			// RSCODEの仕様値を格納するテーブルを初期化する
			byte[][] pRSBlock = new byte[nBlockTotalNum][];
			if (pRSBlock == null)
			{
				return (uint)QRERROR.NO_ALLOCATE_MEMORY;
			}

			// A block's RS length is its total codewords minus its data codewords, so 26 total
			// with 19 data gives 7.
			uint nRSLen = rsBlockDevide.dwNumOfAllCode1 - rsBlockDevide.dwBlockDataSize1;  //符号ブロック
			uint index = 0;
			// 分割1の仕様値の取得
			for (uint i = 0; i < rsBlockDevide.dwNumOfBlock1; i++)         //ブロックごとにループ
			{
				//　CODEワード1
				byte[] pRS = new byte[nRSLen];        //作業用
				if (pRS == null)
				{
					nRet = (uint)QRERROR.NO_ALLOCATE_MEMORY;
					goto release;         //エラー処理のために途中抜け
				}
				
				//CODEワード1にいれる
				byte[] pCodeWordOfDevide1 = new byte[rsBlockDevide.dwBlockDataSize1];	// 作業用
				int index2 = 0;
				// Copies dwBlockDataSize1 bytes starting at dwBlockDataSize1 × i, scanning from 0.
				// With size 19, block 2 takes bytes 38 to 56; if pCodeWord ends early, the rest
				// stays 0.
				for(int j =0; j < pCodeWord.Length; j++)
				{
					if(j >= (rsBlockDevide.dwBlockDataSize1 * i))
					{
						pCodeWordOfDevide1[index2] = pCodeWord[j];
						index2++;
						if(index2 >= rsBlockDevide.dwBlockDataSize1)
						{
							break;
						}
					}
				}


				// RSコードの生成
				nRet = GetRSCorrectCode(pCodeWordOfDevide1, rsBlockDevide.dwBlockDataSize1, ref pRS, nRSLen);
				if (nRet != 0)
				{
					goto release;         //エラー処理のために途中抜け
				}

				// pRSBlock fills in block order, group 1 then group 2, which is the order both
				// merge methods read it.
				pRSBlock[index] = pRS;
				index++;
			}


			nRSLen = rsBlockDevide.dwNumOfAllCode2 - rsBlockDevide.dwBlockDataSize2;
			// 分割2の仕様値の取得
			for (uint i = 0; i < rsBlockDevide.dwNumOfBlock2; i++)
			{
				//入れるだけの作業用
				byte[] pRS = new byte[nRSLen];        
				if (pRS == null)
				{
					nRet = (uint)QRERROR.NO_ALLOCATE_MEMORY;
					goto release;
				}

				byte[] pCodeWordOfDevide2 = new byte[rsBlockDevide.dwBlockDataSize2];	//RS符号ブロック配列
				int index2 = 0;
				for(int j =0; j < pCodeWord.Length; j++)
				{
					// Group-2 blocks start after all group-1 data: with two blocks of 15 in group
					// 1, group-2 block 0 starts at 30.
					if(j >= ((rsBlockDevide.dwBlockDataSize1 * rsBlockDevide.dwNumOfBlock1) + 
						(rsBlockDevide.dwBlockDataSize2 * i)))
					{
						pCodeWordOfDevide2[index2] = pCodeWord[j];
						index2++;
						if(index2 >= rsBlockDevide.dwBlockDataSize2)
						{
							break;
						}
					}
				}

				//RSコードの生成
				nRet = GetRSCorrectCode(pCodeWordOfDevide2, rsBlockDevide.dwBlockDataSize2, ref pRS, nRSLen);
				if (nRet != 0)
				{
					goto release;
				}

				pRSBlock[index] = pRS;
				index++;
			}

			//モデルによって処理を分ける
			if (pqrIn.Model == (uint)QR_MODEL.QR_MODEL_1)
			{
				// The merge methods write into lpbRsCode, which the size check above guarantees is
				// at least rsCodeLength bytes.
				nRet = MakeCompleteCodeForModel1(ref pqrIn, ref pqrOut, pRSBlock, ref rsBlockDevide);
			}
			else
			{
				nRet = MakeCompleteCodeForModel2(ref pqrIn, ref pqrOut, pRSBlock, ref rsBlockDevide);
			}

// An error in either block loop jumps here and skips the merge, so nRet carries the error and
// lpbRsCode is not written.
release:

			if (pqrIn.Model == (uint)QR_MODEL.QR_MODEL_1 && pCodeWord != null)
			{
				pCodeWord = null;
			}

			if (pRSBlock != null)
			{
				for (index = 0; index < nBlockTotalNum; index++)
				{
					if (pRSBlock[index] != null)
					{
						pRSBlock[index] = null;
					}
				}
				pRSBlock = null;
			}

			//戻り値を返して返却
			return nRet;
		}


	}

}
