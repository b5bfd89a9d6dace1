/*
 * Builds a QR symbol as a packed bit stream and reports its side length. GetQRBitStream first
 * validates the request with CheckParam. It then calls CodeWord.MakeCodeWord and RSCode.AddRSCode
 * once with no buffers, so they report the sizes they need, and allocates those buffers and a
 * square module grid. Next it runs codeword generation, Reed-Solomon, data placement, masking,
 * format information and type information in that fixed order, each step only when the previous
 * one returned SUCCESS. GetQRType uses only the sizing pass to learn the type number.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
	/// <summary>
	/// QRライブラリのエンジン部 
	/// QRSymbol作成エンジン呼び出し
	/// エラー処理
	/// </summary>
	internal class QRCodeEngine
	{
		// キャッシュしたインスタンス
		private static QRCodeEngine QRCodeEngineInstance = new QRCodeEngine();

		private QRCodeEngine()
		{
		}

		///<summary>
		///  1.アドレスプロバイダ
		/// </summary>
		///<returns>
		/// static privateの領域にキャッシュしたインスタンスを返す。
		///</returns>
		internal static QRCodeEngine Get_QRCodeEngineInstance()
		{
			return QRCodeEngineInstance;
		}

		/// <summary>
		/// 1.パラメータチェック　(呼出元：GetQRBitStream)
		/// </summary>
		/// <param name="pqrIn">QR処理内部入力情報ポインタ。</param>
		/// <param name="Bitstream">ビットストリーム</param>
		/// <param name="qrsize">シンボルサイズ</param>
		/// <returns>チェック結果</returns>
		internal uint CheckParam(ref QR_INFO_IN pqrIn, ref byte[] Bitstream, ref System.Drawing.Size qrsize)
		{
			// 入力データへのポインタが_NULL_なら、エラー
			if (pqrIn.Code == null)
			{
				// Each rule below returns INVALID_PARAMETER at once, without saying which rule
				// failed.
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			// 分割連続番号、分割数のチェック
			if (pqrIn.Segment > pqrIn.SegmentTotal || pqrIn.Segment <= 0)
			{
				// Segment must lie between 1 and SegmentTotal, so Segment 3 with SegmentTotal 2,
				// or Segment 0, fails here.
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			// モデルのチェック
			if (pqrIn.Model < (uint)QR_MODEL.QR_MODEL_1 || pqrIn.Model > (uint)QR_MODEL.QR_MODEL_2)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			//モデル１
			if (pqrIn.Model == (uint)QR_MODEL.QR_MODEL_1 && pqrIn.Type > 14)
			{
				// Type is capped at 14 for Model 1 and 40 for Model 2; Type 0 passes both tests.
				return (uint)QRERROR.INVALID_PARAMETER;
			}
			//モデル2
			else if (pqrIn.Model == (uint)QR_MODEL.QR_MODEL_2 && pqrIn.Type > 40)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}
			// モデルの型番号拡張のチェック
			if (pqrIn.Model > 4)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			// マスク番号のチェック
			if (pqrIn.Mask != 255 && pqrIn.Mask > 7)
			{
				// 255 is accepted as a value of its own; apart from it only 0 to 7 pass, so 8
				// through 254 fail.
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			// 分割連続番号のチェック
			if (pqrIn.Segment < 1 || pqrIn.Segment > 16)
			{
				// Segment and SegmentTotal are each limited to 1..16, so a request split into 17
				// parts fails even when Segment itself is in range.
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			// 分割数のチェック
			if (pqrIn.SegmentTotal < 1 || pqrIn.SegmentTotal > 16)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			// レベルのチェック
			if (pqrIn.Level < (uint)QR_LEVEL.QR_LEVEL_L || pqrIn.Level > (uint)QR_LEVEL.QR_LEVEL_H)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			// フラグ変数のチェック
			if (pqrIn.Flags != 0)
			{
				return (uint)QRERROR.INVALID_PARAMETER;
			}
			// モデル1は未対応
			if (pqrIn.Model == (uint)QR_MODEL.QR_MODEL_1)
			{
				// Model 1 passes the range tests above but is refused here, so only Model 2
				// reaches generation.
				return (uint)QRERROR.INVALID_PARAMETER;
			}

			//OK
			return (uint)QRERROR.SUCCESS;
		}

		// 処理の流れ
		// 1) パラメータのチェック
		// 2) コードワード生成
		// 3) Reed-Solomonコード生成
		// 4) データモジュールを配置
		// 5) マスクを施す
		// 6) フォーマット情報を付加
		// 7) QRBitStream化
		/// <summary>
		/// QRコードのビットストリームを生成する
		/// </summary>
		/// <param name="pqrIn">QR処理内部入力情報</param>
		/// <param name="Bitstream">生成したビットストリーム</param>
		/// <param name="qrsize">シンボルサイズ</param>
		/// <returns>処理結果</returns>
		internal uint GetQRBitStream(ref QR_INFO_IN pqrIn, out byte[] Bitstream, ref System.Drawing.Size qrsize)
		{
			// ローカル変数の宣言
			uint nRet;		// 戻り値
			QR_INFO_OUT qrCodeOut;	// 作業用
			uint nBoolStream = 0;	//作業用
			uint nQrSquareLength = 0;	// 作業用

			// 毎回インスタンス化して実行する
			Bitstream = new byte[0];

			// 1) パラメータのチェック
			// QR値を返して終了
			if (CheckParam(ref pqrIn, ref Bitstream, ref qrsize) != (uint)QRERROR.SUCCESS)
			{
				// Every CheckParam failure is reported as INVALID_PARAMETER, and Bitstream stays
				// the empty array set above rather than null.
				return ((uint)QRERROR.INVALID_PARAMETER);
			}

			// CodeWord作成用パラメータのセットアップ
			pqrIn.CodeSize = (uint)pqrIn.Code.Length;
			
			// qrCodeOut starts with no buffers. AddRSCode, finding lpbRsCode null, only records
			// dwRsCode and returns CODEWORD_LENGTH_RESET, and this method expects the same kind of
			// answer, with a non-zero dwCodeWord, from MakeCodeWord.
			qrCodeOut = new QR_INFO_OUT();


			// シンボルサイズを求めるために2) Codewordの生成
			// CodeWordの長さを調査する
			nRet = CodeWord.Get_CodeWordInstance().MakeCodeWord(ref pqrIn, ref qrCodeOut);

			// nullでない場合全ての情報チェック後に動的メモリ確保
			if (qrCodeOut.dwCodeWord != 0 && nRet == (uint)QRERROR.CODEWORD_LENGTH_RESET)
			{
				// Reached only when the sizing pass asked for a length. Any other result skips
				// every allocation, falls through to the release code and is returned unchanged.
				qrCodeOut.lpbCodeWord = new byte[qrCodeOut.dwCodeWord];
				if (qrCodeOut.lpbCodeWord != null)
				{
					// Codewordが作成できていたら、続けてRSコードを作成する
					// 3) Reed-Solomonコードを生成
					nRet = RSCode.Get_RSCodeInstance().AddRSCode(ref pqrIn, ref qrCodeOut);

					// nullでない場合全ての情報チェック後に動的メモリ確保
					if (qrCodeOut.dwRsCode != 0 && nRet == (uint)QRERROR.CODEWORD_LENGTH_RESET)
					{
						qrCodeOut.lpbRsCode = new byte[qrCodeOut.dwRsCode];
						if (qrCodeOut.lpbRsCode != null)
						{
							//Bitstreamのサイズを決める
							qrsize.Width = (int)_Common.Get_CommonInstance().TypeToSide(qrCodeOut.dwType);
							// The grid has Width × Width modules packed eight to a byte, rounded
							// up. Side 21 gives 441 bits, and 441 / 8 is 55 with 1 left over, so
							// 56 bytes.
							uint QrBitStreamSize = (uint)(qrsize.Width * qrsize.Width / 8);
							if ((qrsize.Width * qrsize.Width) % 8 != 0)
							{
								QrBitStreamSize++;
							}
	
							// Bitstreamの割り当て
							Bitstream = new byte[QrBitStreamSize];
							// The symbol is square, so Height copies Width. qrsize is set here
							// even if a later step fails.
							qrsize.Height = qrsize.Width;

							if (Bitstream == null || Bitstream.Length < QrBitStreamSize)
							{
								nRet = (uint)QRERROR.CODEWORD_LENGTH_RESET;
							}
							else
							{
								// Bitstream作成可能
								// QRの1辺のサイズ
								nQrSquareLength = (uint)qrsize.Width;

								//dwQrSquare
								byte[][] qrsQrSquare = new byte[nQrSquareLength][];

								// 行を分割して確保する
								if (qrsQrSquare != null)
								{
									for(int h = 0; h < nQrSquareLength; h++)
									{
										// Each row is a separate array with one byte per module,
										// addressed later as lpbQrSquare[i][j].
										qrsQrSquare[h] = new byte[nQrSquareLength];
										if (qrsQrSquare[h] == null)
										{
											goto release;
										}
									}

									// QrSquare作成
									qrCodeOut.dwQrSquare = nQrSquareLength * nQrSquareLength;
									qrCodeOut.lpbQrSquare = qrsQrSquare;

									// 2) Codewordの生成
									nRet = CodeWord.Get_CodeWordInstance().MakeCodeWord(ref pqrIn, ref qrCodeOut);
									if (nRet == (uint)QRERROR.SUCCESS)
									{
										// 3) Reed-Solomonコードを生成
										nRet = RSCode.Get_RSCodeInstance().AddRSCode(ref pqrIn, ref qrCodeOut);
										if (nRet == (uint)QRERROR.SUCCESS)
										{
											// 配置操作を全て行う
											// 4) データモジュールを配置
											nRet = MapData.Get_MapDataInstance().MapCodeWord(ref pqrIn, ref qrCodeOut);

											if (nRet == (uint)QRERROR.SUCCESS)
											{
												// 5) マスクを施す
												nRet = Mask.Get_MaskInstance().MakeMaskedSymbol(ref pqrIn, ref qrCodeOut);
												if (nRet == (uint)QRERROR.SUCCESS)
												{
													// 6) フォーマット情報を付加
													nRet = QRFormat.Get_QRFormatInstance().AddQRFormatInfo(ref pqrIn, ref qrCodeOut);

													// 型番情報を付加する。
													if (nRet == (uint)QRERROR.SUCCESS)
													{
														nRet = QRType.Get_QRTypeInstance().AddQRTypeInf(ref pqrIn, ref qrCodeOut);
														if (nRet == (uint)QRERROR.SUCCESS)
														{
															// 7) Bitstreamに格納
															byte[] pbQrBitStream = Bitstream;
															byte bitOffset = 0;
															int BitOffset = 0;
															for (uint j = 0; j < nQrSquareLength; j++)
															{
																for (uint i = 0; i < nQrSquareLength; i++)
																{
																	// Format and type marker cells are turned into QR_ON
																	// or QR_OFF before packing, so those cells are
																	// stored in the stream as plain module values.
																	if (qrCodeOut.lpbQrSquare[i][j] == (byte)QRINDICATE.QR_FORMAT_ON)     // 0x02 → 0x00
																	{
																		qrCodeOut.lpbQrSquare[i][j] = (byte)QRINDICATE.QR_ON;
																	}
																	if (qrCodeOut.lpbQrSquare[i][j] == (byte)QRINDICATE.QR_TYPE_ON)       // 0x03 → 0x01
																	{
																		qrCodeOut.lpbQrSquare[i][j] = (byte)QRINDICATE.QR_OFF;
																	}
																	// The OR relies on Bitstream having been zero-filled
																	// when it was allocated; the cell value is shifted
																	// into the current bit position.
																	pbQrBitStream[BitOffset] |= (byte)(qrCodeOut.lpbQrSquare[i][j] << bitOffset);

																	if (++bitOffset > 7)
																	{
																		bitOffset = 0;
																		BitOffset++;
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			//所持しているメモリを開放
release:		if (qrCodeOut.lpbCodeWord != null)
			{
				// Every path past the parameter check comes here, success or failure, and drops
				// the working buffers; only Bitstream, qrsize and the return value carry results
				// out.
				qrCodeOut.lpbCodeWord = null;
			}
			if (qrCodeOut.lpbRsCode != null)
			{
				qrCodeOut.lpbRsCode = null;
			}
			for (int i = 0; i < nQrSquareLength; i++)
			{
				if (qrCodeOut.lpbQrSquare[i] != null)
				{
					qrCodeOut.lpbQrSquare[i] = null;
				}
			}
			if (qrCodeOut.lpbQrSquare != null)
			{
				qrCodeOut.lpbQrSquare = null;
			}
			// 戻り値を返して終了
			return nRet;
		}

		// 型番を取得する
		internal uint GetQRType(ref QR_INFO_IN pqrIn, ref uint type)
		{
			// ローカル変数の宣言
			uint nRet;	// 戻り値
			QR_INFO_OUT pqrCodeOut;	// 作業用

			// CodeWord作成用パラメータのセットアップ
			// 使わない項目は省略

			pqrCodeOut = new QR_INFO_OUT();
			// Runs only the sizing pass. With no buffers in pqrCodeOut, a CODEWORD_LENGTH_RESET
			// answer with a non-zero length counts as success, and dwType is returned through
			// type.
			nRet = CodeWord.Get_CodeWordInstance().MakeCodeWord(ref pqrIn, ref pqrCodeOut);

			if (pqrCodeOut.dwCodeWord != 0 && nRet == (uint)QRERROR.CODEWORD_LENGTH_RESET)
			{
				type = pqrCodeOut.dwType;
				// 戻り値正常終了
				return ((uint)QRERROR.SUCCESS);
			}

			// サイズの取得に失敗したため、エラー終了
			type = 0;   // 無効値
			return ((uint)QRERROR.INVALID_PARAMETER);
		}
	}

}
