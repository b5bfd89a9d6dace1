/*
 * Splits QR input data into linked segments, reports where the requested segment lies and works
 * out a type value for the segments. GetDividePosition chooses the automatic or the manual
 * splitter from pqrIn.Type. Both splitters count characters, treating a byte that MCWCheckKanji
 * flags as the first byte of a two-byte character. They pick a character count for each segment,
 * turn those counts into byte lengths, and run MakeCodeWord and CalcBitCount on each segment
 * alone. CalcBitCount dispatches on the data mode to the CodeWord bit counters.
 * SelectSegment_MakeShijisi packs the segment number, the segment total and a parity byte into one
 * value.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
	/// <summary>
	/// コード語作成。モードごとのビット数計算とデータ分離(２)
	/// </summary>
	internal class CodeWord2
	{

		/// <summary>
		/// Single shared instance; the constructor is private, so callers use
		/// Get_CodeWord2Instance.
		/// </summary>
		private static CodeWord2 CodeWord2Instance = new CodeWord2();



		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CodeWord2()
		{
		}



		/// <summary>
		/// インスタンスの作成
		/// </summary>
		/// <returns name="Instance">転換コードインスタンス</returns>
		internal static CodeWord2 Get_CodeWord2Instance()
		{
			return CodeWord2Instance;
		}



		/// <summary>
		/// モード自動の場合のデータ分離を行う
		/// </summary>
		/// <param name="pqrIn">	<c>IN</c>		QR_INFO_INへのポインタ</param>
		/// <param name="pSeg">	<c>IN/OUT</c>	分割位置へのポインタ</param>
		/// <returns name="dwRet">	エラーコード</returns>
		internal uint SelectSegment_TypeAuto(ref QR_INFO_IN pqrIn, ref QR_INFO_SEGMENT pSeg)
		{
			byte[] temp = pqrIn.Code;
			uint ret = _Common.QR_RET_SUCCESS;
			uint dwTotal = 0;
			uint dwWork = 0;
			uint dwDummyPos = 0;
			uint dwLevel = _Common.QR_RET_SUCCESS;
			uint dwMax;
			int n;
			ushort[] nLen = new ushort[_Define.QR_SEGMENT_MAX];

			CodeWord cw = CodeWord.Get_CodeWordInstance();

			// Counts characters, not bytes: a flagged lead byte makes the loop skip its trail
			// byte. So 'A', one two-byte character and 'B' (4 bytes) count as 3.
			for (dwMax = 0; dwMax < pqrIn.CodeSize; dwMax++)
			{
				if (cw.MCWCheckKanji(temp[dwMax]) != 0)
				{
					dwMax++;
				}
				dwTotal++;
			}

			// Every segment first gets an equal share. If the share is not above QR_RET_SUCCESS,
			// dwLevel records QR_ERR_TOO_LARGE and control jumps to the per-segment pass, which
			// still runs; the error is returned at the end.
			for (dwMax = 0; dwMax < pqrIn.SegmentTotal; dwMax++)
			{
				nLen[dwMax] = (ushort)(dwTotal / pqrIn.SegmentTotal);
				if (nLen[dwMax] <= _Common.QR_RET_SUCCESS)
				{
					dwLevel = _Err.QR_ERR_TOO_LARGE;
					goto FUNC_END;
				}
			}
			// Leftover characters are handed out one per segment: first to segments holding three
			// digits in a row, then to segments holding two alphanumerics in a row, then to
			// segments from the first one on. Example: 11 characters in 3 segments give 3 each and
			// leave a remainder of 2.
			dwDummyPos = dwTotal % pqrIn.SegmentTotal;
			if (dwDummyPos != 0)
			{
				dwWork = pqrIn.Dummy_Code_Offset;

				for (dwMax = 0; dwMax < pqrIn.SegmentTotal; dwMax++)
				{
					if (dwDummyPos <= 0)
					{
						break;
					}
					if (nLen[dwMax] >= _Define.QR_NUMERIC_SEGMENT_MIN)
					{
						// The scan stops early enough that n + 2 stays inside the segment's
						// character count. A two-byte character moves n past its trail byte.
						for (n = 0; n < nLen[dwMax] - (_Define.QR_NUMERIC_SEGMENT_MIN - 1); n++)
						{
							if ((cw.MCWCheckSuuji(temp[n + dwWork]) != 0)
								&& (cw.MCWCheckSuuji(temp[n + 1 + dwWork]) != 0)
								&& (cw.MCWCheckSuuji(temp[n + 2 + dwWork]) != 0))
							{
								nLen[dwMax]++;
								dwDummyPos--;
								break;
							}
							if (cw.MCWCheckKanji(temp[n + dwWork]) != 0)
							{
								n++;
							}
						}
					}
					// dwWork advances by the segment's character count to reach where the next
					// segment's scan starts.
					dwWork += nLen[dwMax];
				}

				temp = pqrIn.Code;
				dwWork = pqrIn.Dummy_Code_Offset;
				for (dwMax = 0; dwMax < pqrIn.SegmentTotal; dwMax++)
				{
					if (dwDummyPos <= 0)
					{
						break;
					}
					if (nLen[dwMax] >= _Define.QR_ALPHANUMERIC_SEGMENT_MIN)
					{
						for (n = 0; n < nLen[dwMax] - (_Define.QR_ALPHANUMERIC_SEGMENT_MIN - 1); n++)
						{
							if ((cw.MCWCheckEisuuji(temp[n + dwWork]) != 0)
								&& (cw.MCWCheckEisuuji(temp[n + 1 + dwWork]) != 0))
							{
								nLen[dwMax]++;
								dwDummyPos--;
								break;
							}
							if (cw.MCWCheckKanji(temp[n + dwWork]) != 0)
							{
								n++;
							}
						}
					}
					dwWork += nLen[dwMax];
				}

				for (dwMax = 0; dwMax < pqrIn.SegmentTotal; dwMax++)
				{
					if (dwDummyPos <= 0)
					{
						break;
					}
					nLen[dwMax]++;
					dwDummyPos--;
				}

			}

			FUNC_END:

			QR_INFO_SEGMENT dwSegPos = new QR_INFO_SEGMENT();
			uint dwMaxType = _Common.QR_RET_SUCCESS;
			QR_INFO_IN qrWorkInfo;
			QR_INFO_OUT qrWorkOut = new QR_INFO_OUT();
			dwSegPos.Offset = 0;
			dwSegPos.Size = 0;

			// For each segment, this pass turns its character count into bytes, reports it if it
			// is the requested segment, and sizes it on its own.
			for (uint i = 0; i < pqrIn.SegmentTotal; i++)
			{
				temp = pqrIn.Code;
				dwWork = pqrIn.Dummy_Code_Offset;
				n = 0;
				for (dwMax = 0; dwMax < nLen[i]; dwMax++)
				{
					// Each two-byte character adds one to nLen[i], so nLen[i] ends as the
					// segment's byte length; dwMax skips the trail byte.
					if (cw.MCWCheckKanji(temp[dwSegPos.Offset + dwMax + dwWork]) != 0)
					{
						n++;
						dwMax++;
						nLen[i]++;
					}
				}
				n = 0;
				dwSegPos.Size = nLen[i];
				n = 0;
				dwWork += dwSegPos.Offset;
				// pqrIn.Segment counts from 1, so segment i is reported when i equals Segment - 1.
				if (i == pqrIn.Segment - 1)
				{
					pSeg.Offset = dwSegPos.Offset;
					pSeg.Size = dwSegPos.Size;
				}

				// The work info describes this segment alone: segment 1 of 1, starting at the
				// segment's byte offset, with its byte length as the size.
				qrWorkInfo = pqrIn;
				qrWorkInfo.Segment = 1;
				qrWorkInfo.SegmentTotal = 1;
				qrWorkInfo.Dummy_Code_Offset += dwSegPos.Offset;
				qrWorkInfo.CodeSize = dwSegPos.Size;

				qrWorkOut = new QR_INFO_OUT();
				if ((ret = cw.MakeCodeWord(ref qrWorkInfo, ref qrWorkOut)) != _Common.QR_RET_OK)
				{
					return (ret);
				}
				qrWorkInfo.Type = qrWorkOut.dwType;

				dwWork = _Common.QR_RET_SUCCESS;
				// With SegmentTotal set to 1, CalcBitCount adds no structure header bits, so they
				// are added here before the capacity check.
				if ((ret = CalcBitCount(ref qrWorkInfo, ref dwWork)) != _Common.QR_RET_SUCCESS)
				{
					return (ret);
				}

				dwWork += _Common.QR_BITSIZE_STRUCTURE_HEADER;
				// If CheckBitCount returns QR_FALSE, the segment does not fit at the type
				// MakeCodeWord chose, so that type is raised by one.
				if (cw.CheckBitCount(ref qrWorkInfo, dwWork) == _Common.QR_FALSE)
				{
					qrWorkOut.dwType++;
				}
				if (dwMaxType < qrWorkOut.dwType)
				{
					dwMaxType = qrWorkOut.dwType;
				}
				dwSegPos.Offset += nLen[i];
			}
			// Every segment takes the largest type that any one of them needed.
			pqrIn.Type = dwMaxType;
			return dwLevel;
		}

		#region CalcBitCount
		/// <summary>
		/// ビット数計算処理
		/// </summary>
		/// <param name="pqrIn">	<c>IN</c>	QR_INFO_INへのポインタ</param>
		/// <param name="pdwBitCount">	<c>IN/OUT</c>	ビット数を格納するためのポインタ</param>
		/// <returns name="dwRet">		エラーコード</returns>
		internal uint CalcBitCount(ref QR_INFO_IN pqrIn, ref uint pdwBitCount)
		{
			uint ret = _Common.QR_RET_SUCCESS;
			uint index;
			QR_INFO_OUT qrWorkOut = new QR_INFO_OUT();

			// Each mode has its own counter in CodeWord. The automatic mode first gets a table
			// index from MCWSelectTypeTmp and passes it to MCWHandlingModeAuto. An unknown mode
			// yields QR_RET_ERROR, but the header bits below are still added.
			switch (pqrIn.Mode)
			{
				case _Common.QR_MODE_SUUJI:										// 数字モード
					ret = CodeWord.Get_CodeWordInstance().MCWCheckBitCountSuuji(ref pqrIn, ref pdwBitCount);
					break;

				case _Common.QR_MODE_EISUUJI:									// 英数字モード
					ret = CodeWord.Get_CodeWordInstance().MCWCheckBitCountEisuuji(ref pqrIn, ref pdwBitCount, _Common.QR_RET_SUCCESS);
					break;

				case _Common.QR_MODE_BIN:										// バイナリーモード
					ret = CodeWord.Get_CodeWordInstance().MCWCheckBitCount8bit(ref pqrIn, ref pdwBitCount, _Common.QR_RET_SUCCESS);
					break;

				case _Common.QR_MODE_KANJI:										// 漢字モード
					ret = CodeWord.Get_CodeWordInstance().MCWCheckBitCountKanji(ref pqrIn, ref pdwBitCount);
					break;

				case _Common.QR_MODE_AUTO:										// モード自動
					index = CodeWord.Get_CodeWordInstance().MCWSelectTypeTmp(ref pqrIn);
					uint nTypeTable = _Common.QR_RET_SUCCESS;
					ret = CodeWord.Get_CodeWordInstance().MCWHandlingModeAuto(ref pqrIn, ref qrWorkOut, ref pdwBitCount, (ushort)index, ref nTypeTable, _Common.QR_RET_SUCCESS);

					break;

				default:														// ビット数計算処理はありません
					ret = _Common.QR_RET_ERROR;
					break;
			}

			if (pqrIn.SegmentTotal != 1)
			{
				pdwBitCount += _Common.QR_BITSIZE_STRUCTURE_HEADER;					// 連結指示子のビット数
			}

			if (pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1)
			{
				pdwBitCount += _Common.QR_BITSIZE_MODE;								// モード指示子のビット数
			}
			return ret;
		}
		#endregion CalcBitCount

		/// <summary>
		/// データ分離を行う
		/// </summary>
		/// <param name="pqrIn">	<c>IN</c>		QR_INFO_INへのポインタ</param>
		/// <param name="pSeg">	<c>IN/OUT</c>	分割位置へのポインタ</param>
		/// <returns name="dwRet">		エラーコード</returns>
		internal uint SelectSegment_TypeManual(ref QR_INFO_IN pqrIn, ref QR_INFO_SEGMENT pSeg)
		{
			byte[] pSJIS = pqrIn.Code;
			uint ret = _Common.QR_RET_SUCCESS;
			uint dwTotal = 0;
			uint dwMax = 0;
			int loopFlag;
			uint[] nLen = new uint[_Define.QR_SEGMENT_MAX];

			QR_INFO_IN qrWrkIn = new QR_INFO_IN();
			QR_INFO_IN qrWrkVer = new QR_INFO_IN();

			uint n = 0;
			uint i, j, dwWork;
			uint dwDummyPos = 0;
			uint backLen = 0;
			byte[] cpBuf;
			uint backCodeSize;
			QR_INFO_SEGMENT qrSegPos = new QR_INFO_SEGMENT();
			QR_INFO_OUT qrWork = new QR_INFO_OUT();

			CodeWord cw = CodeWord.Get_CodeWordInstance();

			// 合計文字数を数える
			for (dwMax = 0; dwMax < pqrIn.CodeSize; dwMax++)
			{
				if (cw.MCWCheckKanji(pSJIS[dwMax]) != 0)
				{
					dwMax++;
				}
				dwTotal++;
			}
			// 細かすぎ
			if (dwTotal < pqrIn.SegmentTotal)
			{
				ret = _Err.QR_ERR_TOO_LARGE;
			}
			else
			{
				// 均等に分割し、残りをそれぞれに足していく(数取ったらやめる)
				for (dwMax = 0; dwMax < pqrIn.SegmentTotal; dwMax++)
				{
					// Each segment is given one character up front; dwTotal then counts the
					// characters not yet assigned.
					nLen[dwMax] = 1;
					dwTotal--;
				}

				pSJIS = pqrIn.Code;
				dwDummyPos = pqrIn.Dummy_Code_Offset;
				qrWrkIn = pqrIn;

				// Greedy fill: each segment in turn grows one character at a time while the data
				// still fits, so earlier segments fill first. Example: 10 characters in 3 segments
				// start at 1 each with 7 left. If the first segment holds all 7, the split is 8,
				// 1, 1.
				for (dwMax = 0; dwMax < pqrIn.SegmentTotal; dwMax++)
				{
					if (dwTotal <= 0)
					{
						break;
					}

					qrWrkIn.Code = pSJIS;
					qrWrkIn.CodeSize = nLen[dwMax];

					// １つのセグメントがなるべく大きくなるように
					i = j = 0;
					// Turns the reserved character count into a byte count, starting at
					// dwDummyPos.
					while (i < nLen[dwMax])
					{
						if (cw.MCWCheckKanji(pSJIS[dwDummyPos + j]) != 0)
						{
							qrWrkIn.CodeSize++;
							j++;
						}
						i++;
						j++;
					}

					loopFlag = 1;
					backLen = qrWrkIn.CodeSize;

					while (loopFlag != 0)
					{
						if (dwTotal <= 0)
						{
							break;
						}
						// Takes the next character; if its first byte is a lead byte, its trail
						// byte is taken too.
						qrWrkIn.CodeSize++;
						if (cw.MCWCheckKanji(pSJIS[dwDummyPos + qrWrkIn.CodeSize - 1]) != 0)
						{
							qrWrkIn.CodeSize++;
						}

						nLen[dwMax]++;
						dwTotal--;

						// CalcBitCount receives the segment's start offset. Size, buffer and
						// offset are restored afterwards so the loop keeps its own state.
						backCodeSize = qrWrkIn.CodeSize;
						cpBuf = qrWrkIn.Code;
						dwWork = 0;

						qrWrkIn.Dummy_Code_Offset = dwDummyPos;
						j = qrWrkIn.Dummy_Code_Offset;

						ret = CalcBitCount(ref qrWrkIn, ref dwWork);
						qrWrkIn.CodeSize = backCodeSize;
						qrWrkIn.Code = cpBuf;
						qrWrkIn.Dummy_Code_Offset = j;
						if (ret != _Common.QR_RET_SUCCESS)
						{
							goto FUNC_END;
						}

						// While the data fits, backLen keeps the accepted byte length. On the
						// first misfit, the last character is given back and the next segment
						// starts.
						loopFlag = cw.CheckBitCount(ref qrWrkIn, dwWork);

						if (loopFlag != 0)
						{
							backLen = qrWrkIn.CodeSize;
						}
						else
						{
							qrWrkIn.CodeSize = backLen;
							nLen[dwMax]--;
							dwTotal++;
							break;
						}
					}
					// dwDummyPos moves by bytes to the start of the next segment.
					if (dwMax < pqrIn.SegmentTotal - 1)
					{
						dwDummyPos += backLen;
					}
				}
				// Characters left over mean the segments cannot hold all the data, which is
				// reported as QR_ERR_TOO_SMALL.
				if (dwTotal > 0)
				{
					ret = _Err.QR_ERR_TOO_SMALL;
				}
				else
				{
					dwWork = 0;
					qrSegPos.Offset = 0;
					qrSegPos.Size = 0;
					// Second pass, as in the automatic splitter: byte lengths, the requested
					// segment's position, and a type check for each segment.
					for (uint k = 0; k < pqrIn.SegmentTotal; k++)
					{
						pSJIS = pqrIn.Code;
						dwDummyPos = pqrIn.Dummy_Code_Offset;
						n = 0;
						for (j = 0; j < nLen[k]; j++)
						{
							if (cw.MCWCheckKanji(pSJIS[qrSegPos.Offset + j + dwDummyPos]) != 0)
							{
								n++;
								j++;
								nLen[k]++;
							}
						}
						n = 0;
						qrSegPos.Size = (ushort)(nLen[k]);
						// 始めの位置
						n = 0;

						dwDummyPos += qrSegPos.Offset;

						if (k == pqrIn.Segment - 1)
						{
							pSeg.Offset = qrSegPos.Offset;
							pSeg.Size = qrSegPos.Size;
						}
						qrWrkIn = pqrIn;
						qrWrkIn.Segment = 1;
						qrWrkIn.SegmentTotal = 1;
						qrWrkIn.Dummy_Code_Offset += qrSegPos.Offset;
						qrWrkIn.CodeSize = qrSegPos.Size;

						qrWork = new QR_INFO_OUT();
						ret = CodeWord.Get_CodeWordInstance().MakeCodeWord(ref qrWrkIn, ref qrWork);
						if (ret != _Common.QR_RET_OK)
						{
							return ret;
						}

						// This check keeps pqrIn's SegmentTotal, so CalcBitCount itself adds the
						// structure header bits, and it uses the segment's own type.
						qrWrkVer = pqrIn;
						qrWrkVer.Type = qrWork.dwType;
						qrWrkVer.Dummy_Code_Offset += qrSegPos.Offset;
						qrWrkVer.CodeSize = qrSegPos.Size;
						dwWork = 0;
						// バージョンチェック
						ret = CalcBitCount(ref qrWrkVer, ref dwWork);
						if (ret != _Common.QR_RET_SUCCESS)
						{
							return ret;
						}

						if (cw.CheckBitCount(ref qrWrkVer, dwWork) == _Common.QR_FALSE)
						{
							qrWork.dwType++;
						}
						if (n < qrWork.dwType)
						{
							n = qrWork.dwType;
						}
						qrSegPos.Offset += (ushort)nLen[k];
					}
				}
			}
			FUNC_END:
			return ret;
		}

		/// <summary>
		/// 連結指示子の作成
		/// </summary>
		/// <param name="pqrIn">			<c>IN</c>	QR_INFO_INへのポインタ</param>
		/// <param name="pRenketuSijisi">	<c>OUT</c>	連結指示子格納先</param>
		/// <returns name="dwRet">			エラーコード</returns>
		internal uint SelectSegment_MakeShijisi(ref QR_INFO_IN pqrIn, ref uint pRenketuSijisi)
		{
			uint ret = _Common.QR_RET_SUCCESS;

			byte parity = 0;
			uint i;
			byte[] pSJIS = pqrIn.Code;

			pRenketuSijisi = 0;
			// QR_MODE_STRUCTURE is shifted left by 16, Segment - 1 goes at bit 12, SegmentTotal -
			// 1 at bit 8, and parity fills the low byte. Shift binds looser than *, so 4 * 3 gives
			// a shift of 12. Example: segment 2 of 3 adds (1 << 12) | (2 << 8) = 0x1200.
			pRenketuSijisi = _Common.QR_MODE_STRUCTURE << 16;
			pRenketuSijisi |= ((pqrIn.Segment - 1) << 4 * 3);
			pRenketuSijisi |= ((pqrIn.SegmentTotal - 1) << 4 * 2);

			// Parity is the XOR of the first CodeSize bytes of Code. XOR of two bytes stays within
			// a byte, so Convert.ToByte always receives a value that fits.
			for (i = 0; i < pqrIn.CodeSize; i++)
			{
				parity = Convert.ToByte(parity ^ pSJIS[i]);
			}
			pRenketuSijisi |= parity;
			return ret;
		}


		/// <summary>
		/// セグメントに分割された位置の取得
		/// </summary>
		/// <param name="pqrIn">		<c>IN</c>	QR_INFO_INへのポインタ</param>
		/// <param name="pqrDivide">	<c>IN/OUT</c>	位置格納先の配列へのポインタ</param>
		/// <returns name="dwRet">		エラーコード</returns>
		internal uint GetDividePosition(ref QR_INFO_IN pqrIn, ref QR_INFO_SEGMENT pqrDivide)
		{
			uint ret = _Common.QR_RET_SUCCESS;
			// QR_TYPE_AUTO selects the splitter that also writes pqrIn.Type; any other type uses
			// the greedy manual splitter.
			if (pqrIn.Type == _Common.QR_TYPE_AUTO)
			{
				ret = SelectSegment_TypeAuto(ref pqrIn, ref pqrDivide);
			}
			else
			{
				ret = SelectSegment_TypeManual(ref pqrIn, ref pqrDivide);
			}
			return ret;
		}

	}
};
