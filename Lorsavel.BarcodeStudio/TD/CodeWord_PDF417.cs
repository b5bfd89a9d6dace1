/*
 * Turns raw input bytes into the codeword streams of PDF417 symbols, one stream per macro segment.
 * PDF417_MakeCodeWord validates the request and compacts the whole input once, using the numeric,
 * text, byte or auto routine that InputMode selects. It then sizes each segment, lets the
 * error-correction helper settle a level and fixes rows and columns through Get_Row_Column_Num.
 * For every segment it lays out a length descriptor, an optional latch, a slice of the compacted
 * data, pad words and the macro block, then hands the array to error correction and bit-stream
 * conversion into pInfoOut. The auto routine splits the input into runs and delegates each run to
 * one of the other three compactors, and all working buffers are locals of each call.
 */
using System;
using System.Drawing;

namespace Lorsavel.BarcodeStudio.TD
{
	#region PDF-417 코드워드 생성 클래스 ( CodeWord_PDF417 )
	/// <summary>
	/// PDF-417 코드워드를 생성한다.
	/// </summary>
	class CodeWord_PDF417
	{
		#region 개인멤버변수 (private member variables)
		//싱글톤
		private static CodeWord_PDF417 CodeWordInstance = new CodeWord_PDF417();

		//다른클래스에 대한 레퍼런스
		private _CodeWord_PDF417 _codeword = _CodeWord_PDF417.Get_CodeWordInstance();
		/// <summary>
		/// Helper singletons are fetched once at construction. _codeword supplies the TextCodes
		/// table read by Get_Value_Mode and _common the sizes, limits and function codewords. check
		/// runs the parameter and per-character text tests, macro builds the macro control block,
		/// errorcorrect picks the level and adds check codewords, convertbs produces the final bit
		/// stream, and _necpdf417 is used only for the timestamp length.
		/// </summary>
		private _Common_PDF417 _common = _Common_PDF417.Get_CommonInstance();
		private _CALTETIXPdf417 _necpdf417 = _CALTETIXPdf417.Get_CALTETIXPdf417Instance();
		private Check check = Check.GetCheckInstance();
		private ConvertBS convertbs = ConvertBS.GetConvertBSInstance();
		private ErrorCorrect errorcorrect = ErrorCorrect.GetErrorCorrectInstance();
		private Macro macro = Macro.GetMacroInstance();
		#endregion

		#region 생성자 (constructor)
		/// <summary>
		/// CodeWord_PDF417 생성자.
		/// </summary>
		private	CodeWord_PDF417()
		{
		}
		#endregion

		#region 싱글톤 인스턴스 (singleton instance)
		/// <summary>
		/// CodeWord_PDF417 클래스의 유일한 인스턴스 반환.
		/// </summary>
		internal static CodeWord_PDF417 GetCodeWordInstance()
		{
			// The static initializer builds the instance, so every caller shares one object; its
			// fields hold only references to the helper singletons, and each encoding's working
			// data lives in locals of the method called.
			return CodeWordInstance;
		}
		#endregion

		#region 내부 메소드 (internal method)
		#region 숫자 인코딩 함수
		/// <summary>
		/// Numeric compaction reads digits in groups of up to 44 and prefixes each group with a 1
		/// digit. Each group is converted from decimal to base 900 by repeated long division, and
		/// its base-900 digits are emitted most significant first. Offset is read but never written
		/// back. pnEncodeData is replaced with a new array of nMaxSize and pnEncodeDataSize
		/// receives the codeword count; the return value is 0 or a PDF417ERROR_ENCODENUMERIC code.
		/// </summary>
		internal int PDF417_Encode_Numeric(ref byte[] pucInputData, ref int Offset, int nInputSize, ref int[] pnEncodeData, int nMaxSize, ref int pnEncodeDataSize)
		{
			int nErrorStatus = 0;

			int[]	pnNunericDataTemp = null;
			int[]	pnDataTemp = null;
			int		nDataTempSize = 0;
			int[]	pnCodeWordData = null;
			int		nCodeWordDataSize = 0;
			int[]	pnDivisionData = new int[45];
			int[]	pnQuotientData = new int[44];
			int		nDivisionDataSize = 0;
			uint	nRemainder = 0;
			int		nTempCount = 0;

			int		nLengthTemp = 0;
			int		nLengthQuotient = 0;

			int		nRemainderCount = 0;
			int		nQuotientCount = 0;
			int		nMaxCodeCount = 0;
			int		nDivisionCount = 0;

			int		nQuotientValue = 0;
			int		nRemainderValue = 0;

			int		nDataOffset = 0;			

			nDataOffset = Offset;
			
			// 에러체크.
			if(pucInputData == null)
			{
				nErrorStatus = (int)PDF417ERROR_ENCODENUMERIC.INPUTPOINTNULL;
				return nErrorStatus;
			}

			if(nInputSize <= 0)
			{
				nErrorStatus = (int)PDF417ERROR_ENCODENUMERIC.DATASIZE;
				return nErrorStatus;
			}

			if(pnEncodeData == null)
			{
				nErrorStatus = (int)PDF417ERROR_ENCODENUMERIC.OUTBUFFERNULL;
				return nErrorStatus;
			}

			if(nMaxSize <= 0)
			{
				nErrorStatus = (int)PDF417ERROR_ENCODENUMERIC.OUTBUFFERSIZE;
				return nErrorStatus;
			}

			// 코드워드 항목값 계산
			nLengthTemp = nInputSize/44*15;
			// The capacity estimate is 15 codewords per full 44-digit group plus remainder/3+1 for
			// a partial group. Example: 50 digits give 1*15 + 6/3 + 1 = 18 slots. The size
			// variable is reset to 0 right after allocation and reused as the running output
			// length.
			nLengthQuotient = nInputSize%44;
			if(nLengthQuotient == 0)
			{
				nDataTempSize = nLengthTemp;
			}
			else
			{
				nDataTempSize = nLengthTemp+nLengthQuotient/3+1;
			}
			pnDataTemp = new int[nDataTempSize];

			if(pnDataTemp == null)
			{
				nErrorStatus = (int)PDF417ERROR_ENCODENUMERIC.INVALIDMEMORY;
				return nErrorStatus;
			}

			// pnEncodeData is a ref parameter, so the caller's variable now points at this fresh
			// array; callers must read the result from the variable they passed, not from an array
			// they allocated beforehand.
			pnEncodeData = new int[nMaxSize];
			pnEncodeDataSize = 0;
			nDataTempSize = 0;

			// Each pass consumes one group of at most 44 digits; nRemainderCount counts the digits
			// consumed so far and ends the loop once it reaches nInputSize.
			while(true)
			{
				if(nInputSize <= nRemainderCount)
				{
					break;
				}

				pnNunericDataTemp = new int[45];
				pnCodeWordData = new int[15];

				nCodeWordDataSize = 0;
				nDivisionDataSize = 0;

				nRemainderValue = 0;

				// The leading 1 preserves leading zeros of the group, since without it "007" and
				// "7" would divide to the same value. With it, the digits "123" become the decimal
				// number 1123.
				pnNunericDataTemp[0] = 1;
				for(nMaxCodeCount = 1; nMaxCodeCount <= 44; nMaxCodeCount++)
				{
					if(nRemainderCount >= nInputSize)
					{
						break;
					}
					// Subtracting 48 turns an ASCII digit byte into its value 0 to 9.
					pnNunericDataTemp[nMaxCodeCount] = pucInputData[nDataOffset+nRemainderCount]-48;
					nCodeWordDataSize++ ;
					nRemainderCount++ ;
				}

				// A group needs digits/3 + 1 base-900 digits, so that many division rounds run; 44
				// digits give 15, matching the per-group estimate above. nCodeWordDataSize is then
				// bumped to count the prefixed 1.
				nDivisionDataSize = nCodeWordDataSize/3+1;
				nCodeWordDataSize++ ;
				System.Array.Copy(pnNunericDataTemp, pnDivisionData,nCodeWordDataSize);
				
				// Each round divides the remaining decimal number by 900. The remainder becomes
				// the next base-900 digit, least significant first, and the quotient's decimal
				// digits replace pnDivisionData. A number of one to three digits is taken whole as
				// the last digit.
				for(nDivisionCount = 0; nDivisionCount < nDivisionDataSize; nDivisionCount++)
				{
					if(nCodeWordDataSize == 1)
					{
						pnCodeWordData[nRemainderValue++] = pnDivisionData[0];
					}
					else if(nCodeWordDataSize == 2)
					{
						pnCodeWordData[nRemainderValue++] = (pnDivisionData[0]*10)+pnDivisionData[1];
					}
					else if(nCodeWordDataSize == 3)
					{
						pnCodeWordData[nRemainderValue++] = (pnDivisionData[0]*100)+(pnDivisionData[1]*10)+pnDivisionData[2];
					}
					else
					{
						// Long division starts with the first three digits and brings down one
						// digit at a time, storing each step's quotient digit in pnQuotientData.
						// Trace for 1123: the start is 112, then 1123 gives quotient 1 and
						// remainder 223. This round therefore emits 223 and leaves the number 1.
						nRemainder = (uint)((pnDivisionData[0]*100)+(pnDivisionData[1]*10)+pnDivisionData[2]);
						for(nQuotientCount = 3; nQuotientCount < nCodeWordDataSize; nQuotientCount++)
						{
							nRemainder = (nRemainder*10)+(uint)pnDivisionData[nQuotientCount];
							pnQuotientData[nTempCount++] = (int)(nRemainder/900u);
							nRemainder = nRemainder%900u;
						}

						// The old dividend is zeroed before the quotient is copied in, so only the
						// quotient's digits remain. pnQuotientData is cleared and nTempCount
						// restarts at 0 for the next round.
						for(int nArrayCount = 0; nArrayCount < nCodeWordDataSize; nArrayCount++)
						{
							pnDivisionData[nArrayCount] = 0;
						}

						System.Array.Copy(pnQuotientData, pnDivisionData, nTempCount);
						nCodeWordDataSize = nTempCount;

						for(int nArrayCount = 0; nArrayCount < nTempCount; nArrayCount++)
						{
							pnQuotientData[nArrayCount] = 0;
						}
						nTempCount = 0;

						pnCodeWordData[nRemainderValue++] = (int)nRemainder;
					}
				}

				// pnCodeWordData holds this group's digits least significant first, so they are
				// appended to pnDataTemp in reverse, with nQuotientValue as the write position
				// across all groups. For "123" the group yields [223, 1] and is stored as 1, 223,
				// since 1*900 + 223 = 1123.
				nDataTempSize = nDataTempSize+nRemainderValue;
				nRemainderValue = nRemainderValue - 1;

				for(; nRemainderValue >= 0; nRemainderValue--)
				{
					pnDataTemp[nQuotientValue] = pnCodeWordData[nRemainderValue];
					nQuotientValue++ ;
				}
			}

			// The whole result is copied into the array created above, and pnEncodeDataSize
			// reports how many entries are valid.
			System.Array.Copy(pnDataTemp, pnEncodeData, nDataTempSize);
			pnEncodeDataSize = nDataTempSize;

			if(pnDataTemp != null)
			{
				pnDataTemp = null;
			}
			

			return nErrorStatus;
		}
		#endregion

		#region 해당 모드값 찾기 함수
		/// <summary>
		/// Looks up a byte in the 98-row TextCodes table by matching the first character of column
		/// 0 against the byte. On a match it parses column 2 as the return value and passes back
		/// column 1's first character through pcModeReturn as the mode byte. On no match it returns
		/// the CHAR_FIND error code and leaves pcModeReturn as it was, so callers compare the
		/// result with CHAR_FIND before using it as a value.
		/// </summary>
		internal int Get_Value_Mode(byte ucInChar, ref byte pcModeReturn)
		{
			int		nReturn = 0;
			int		nCount = 0;
			int		nFindCode = _common.FALSE;
			byte	pcMode = 0;

			// The first matching row wins, so a character listed in several rows resolves to the
			// earliest one.
			for(nCount = 0; nCount < 98; nCount++)
			{
				char[] cOutChar = _codeword.TextCodes[nCount, 0].ToCharArray(0, 1);
				if ((byte)cOutChar[0] == ucInChar)
				{
					nReturn = Convert.ToInt32( _codeword.TextCodes[nCount, 2]);
					char[] cOutMode = _codeword.TextCodes[nCount, 1].ToCharArray(0, 1);
					pcMode = Convert.ToByte(cOutMode[0]);
					nFindCode = _common.TRUE;
					break;
				}
			}

			if(nFindCode == _common.TRUE)
			{
				pcModeReturn = pcMode;
				return nReturn;
			}

			return (int)PDF417ERROR_ENCODETEXT.CHAR_FIND;
		}
		#endregion

		#region 텍스트 인코딩 함수
		/// <summary>
		/// Text compaction maps each input byte to a sub-mode value through Get_Value_Mode and
		/// writes mode changes as shift or latch values between the character values. The value
		/// list is then packed two values per codeword, and encoding starts in mode A. Unlike the
		/// numeric and byte encoders, it writes into the caller's pnEncodeData as given, from index
		/// 0. The return value is 0, or a PDF417ERROR_ENCODETEXT code for bad arguments or an
		/// unmapped character.
		/// </summary>
		internal int PDF417_Encode_Text(ref byte[] pucInputData, ref int Offset, int nInputSize, ref int[] pnEncodeData, int nMaxSize, ref int pnEncodeDataSize)
		{
			int		nValue = 0;
			int		nInputDataPos = 0;
			int[]	pnTextTemp = null;
			int		TextTempCount = 0;
			byte	cInputChar;
			byte	pcMode = 0;
			int		nByteFlag = 0;

			int		nDataOffset = 0;
			int		nCurrentMode = 0;
			int		nTempCount = 0;
			int		nTempDataSize = 0;
			int		nTempDataPos = 0;

			int		nDataCount = 0;
			int		ndataCount = 0;

			// The mode constants equal the ASCII codes of 'A' to 'D', matching the mode byte that
			// Get_Value_Mode takes from column 1 of TextCodes. The escape constants are the values
			// written into the stream to switch modes, and 28 serves under two names.
			const int MODE_A  = 65;
			const int MODE_B  = 66;
			const int MODE_C  = 67;
			const int	MODE_D = 68;

			const int ESCAPE_MODE_D = 25;
			const int ESCAPE_MODE_A = 26;
			const int MODE_ESCAPE_ASCII_ON_MODE_B = 27;
			const int ESCAPE_MODE_C = 28;
			const int MODE_NUMERIC_MODE_ESCAPE = 28;
			const int TEXT_ESCAPE = 29;

			// Every call starts in mode A, whatever the previous call ended in.
			nCurrentMode = MODE_A;
			nDataOffset = Offset;

			//에러체크.
			if(pucInputData == null)
			{
				return (int)PDF417ERROR_ENCODETEXT.DATA_NULL;
			}

			if(pnEncodeData == null)
			{
				return (int)PDF417ERROR_ENCODETEXT.DATA_NULL;
			}

			pnEncodeDataSize = 0;

			if(nMaxSize <= 0)
			{
				return (int)PDF417ERROR_ENCODETEXT.DATA_NULL;
			}

			if(nInputSize <= 0)
			{
				return (int)PDF417ERROR_ENCODETEXT.DATA_NULL;
			}

			// 텍스트 모드에 필요한 할당은 데이터크기의 2배에 대하여 한다.
			pnTextTemp = new int[nInputSize*2];

			if(pnTextTemp == null)
			{
				return (int)PDF417ERROR_ENCODETEXT.MEMORY_NULL;
			}

			// 텍스처 모드테이블 또는 텍스처 모드테이블이 매핑되지 않는 문자를 찾기 위한 초기화.
			for(int nArrayCount = 0; nArrayCount < (nInputSize*2); nArrayCount++)
			{
				pnTextTemp[nArrayCount] = 0;
			}

			// 모드 셀렉터.
			while(nInputDataPos < nInputSize)
			{
				// nInputDataPos is advanced before the character is handled, so inside the loop
				// nInputDataPos == nInputSize means the current character is the last one, and
				// look-ahead scans start at the following character.
				cInputChar = pucInputData[nDataOffset + nInputDataPos];

				nInputDataPos++ ;

				nValue = Get_Value_Mode(cInputChar, ref pcMode);

				if(nValue == (int)PDF417ERROR_ENCODETEXT.CHAR_FIND)
				{
					if(pnTextTemp != null)
					{
						pnTextTemp = null;
					}

					return (int)PDF417ERROR_ENCODETEXT.CHAR_FIND;
				}

				// A character in the current mode needs only its value.
				if(pcMode == nCurrentMode)
				{
					pnTextTemp[TextTempCount] = nValue;
					TextTempCount++ ;
				}
				else
				{
					// A mode-D character is written either with a one-shot escape 29 that leaves
					// nCurrentMode unchanged, or with a latch that changes it, chosen by looking
					// ahead. Every path through this block ends with the continue at its bottom.
					if(pcMode == MODE_D && nCurrentMode != MODE_D)
					{
						// Values 11 to 14, 16 to 19 and 22 are written directly when the current
						// mode is C, with no switch code. Other mode-D values go to the else
						// branch below.
						if(((nValue >= 11) && (nValue <= 14)) || ((nValue >= 16)  && (nValue <= 19)) || (nValue ==22))
						{
							if(nCurrentMode == MODE_C)
							{
								pnTextTemp[TextTempCount] = nValue;
								TextTempCount++ ;
							}
							else
							{
								// A latch would be wasted on the last character, so the escape 29
								// followed by the value is written.
								if(nInputDataPos == nInputSize)
								{
									pnTextTemp[TextTempCount] = TEXT_ESCAPE;
									TextTempCount++ ;
									pnTextTemp[TextTempCount] = nValue;
									TextTempCount++ ;
								}
								else
								{
									if(nInputDataPos < nInputSize)
									{
										// nTempDataPos keeps the current character's value because
										// the look-ahead overwrites nValue and pcMode. The scan
										// stops at the first following character that is in mode
										// A, B or C or whose value is outside the shared set.
										// Scanned characters are not consumed, so the main loop
										// processes them again.
										nTempDataPos = nValue;

										for(nTempCount = nInputDataPos; nTempCount < nInputSize; nTempCount++)
										{
											nValue = Get_Value_Mode(pucInputData[nDataOffset+nTempCount], ref pcMode);

											if((MODE_C == pcMode) || (MODE_B == pcMode) || (MODE_A == pcMode) || (((nValue < 11) || (nValue > 14)) && (((nValue < 16)  || (nValue > 19)) && nValue != 22)))
											{
												break;
											}										
										}

										// The encoder latches to C with 28 and stays there if at
										// least one more such character follows or the stopping
										// character belongs to mode C; otherwise it uses a single
										// escape 29. Example: from mode A with two such characters
										// in a row, the first emits 28 and its value, and the
										// second is then written directly in mode C.
										if((pcMode == MODE_C) || ((nTempCount - nInputDataPos) >= 1))
										{
											pnTextTemp[TextTempCount] = ESCAPE_MODE_C;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = nTempDataPos;
											TextTempCount++ ;
											nCurrentMode = MODE_C;
										}
										else
										{
											pnTextTemp[TextTempCount] = TEXT_ESCAPE;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = nTempDataPos;
											TextTempCount++ ;
										}
									}
								}
							}
						}
						else
						{
							// A mode-D value outside the shared set, as the last character, again
							// gets the escape 29 and its value.
							if(nInputDataPos == nInputSize)
							{
								pnTextTemp[TextTempCount] = TEXT_ESCAPE;
								TextTempCount++ ;
								pnTextTemp[TextTempCount] = nValue;
								TextTempCount++ ;
							}
							else
							{
								if(nInputDataPos < nInputSize)
								{

									nTempDataPos = nValue;

									// The look-ahead matches the one above. When it ends, pcMode
									// and nValue describe the stopping character, or the last
									// character if the scan ran off the end.
									for(nTempCount = nInputDataPos; nTempCount < nInputSize; nTempCount++)
									{
										nValue = Get_Value_Mode(pucInputData[nDataOffset+nTempCount], ref pcMode);

										if((MODE_C == pcMode) || (MODE_B == pcMode) || (MODE_A == pcMode) || (((nValue < 11) || (nValue > 14)) && (((nValue < 16)  || (nValue > 19)) && nValue != 22)))
										{
											break;
										}
									}

									// From mode C, latch 25 switches to mode D when the stopping
									// character is in mode D or at least one following character
									// matched. From modes A and B the character is always sent
									// with escape 29, even inside a run.
									if((nCurrentMode == MODE_C) && (pcMode == MODE_D))
									{
										pnTextTemp[TextTempCount] = ESCAPE_MODE_D;
										TextTempCount++ ;
										pnTextTemp[TextTempCount] = nTempDataPos;
										TextTempCount++ ;
										nCurrentMode = MODE_D;
										continue;
									}

									if((nCurrentMode == MODE_C) && ((nTempCount - nInputDataPos) >= 1))
									{
										pnTextTemp[TextTempCount] = ESCAPE_MODE_D;
										TextTempCount++ ;
										pnTextTemp[TextTempCount] = nTempDataPos;
										TextTempCount++ ;
										nCurrentMode = MODE_D;									
									}
									else
									{
										pnTextTemp[TextTempCount] = TEXT_ESCAPE;
										TextTempCount++ ;
										pnTextTemp[TextTempCount] = nTempDataPos;
										TextTempCount++ ;
									}								
								}
							}
						}
						// Every mode-D case ends here, so the later mode checks only see
						// characters of modes A, B and C.
						continue;
					}					
					// This block switches into mode C from A, B or D. A character whose mode-C
					// value is 26 is written directly when the current mode is not D, with no
					// switch code and no change to nCurrentMode.
					if((pcMode == MODE_C) && (nCurrentMode != MODE_C))
					{
						if(nValue == ESCAPE_MODE_A)
						{
							if(nCurrentMode != MODE_D)
							{
								pnTextTemp[TextTempCount] = nValue;
								TextTempCount++ ;
								continue;
							}
							else
							{
								// From mode D, a value-26 character at the end of the input gets
								// escape 29 and its value.
								if(nInputDataPos == nInputSize)
								{
									pnTextTemp[TextTempCount] = TEXT_ESCAPE;
									TextTempCount++ ;
									pnTextTemp[TextTempCount] = nValue;
									TextTempCount++ ;
									continue;
								}
								else
								{
									if(nInputDataPos < nInputSize)
									{

										nTempDataPos = nValue;
										// The look-ahead from mode D stops at a mode-A or mode-B
										// character or at a mode-D character outside the shared
										// set. The stopping character's mode then decides which
										// sequence precedes the saved value.
										for(nTempCount = nInputDataPos; nTempCount < nInputSize; nTempCount++)
										{
											nValue = Get_Value_Mode(pucInputData[nDataOffset+nTempCount], ref pcMode);

											if((MODE_D == pcMode) && (((nValue < 11) || (nValue > 14)) && (((nValue < 16) || (nValue > 19)) && nValue != 22)) || (MODE_B == pcMode) || (MODE_A == pcMode) || (ESCAPE_MODE_A == 0))
											{
												break;
											}										
										}

										// If the scan stops in B, the code writes 29, 27 and the
										// value and latches to B. In A it writes 29 and the value
										// and sets mode A. In C it writes 29, 28 and the value and
										// sets mode C.
										if(pcMode == MODE_B)
										{
											pnTextTemp[TextTempCount] = TEXT_ESCAPE;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = MODE_ESCAPE_ASCII_ON_MODE_B;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = nTempDataPos;
											TextTempCount++ ;
											nCurrentMode = MODE_B;
											continue;
										}
										if(pcMode == MODE_A)
										{
											pnTextTemp[TextTempCount] = TEXT_ESCAPE;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = nTempDataPos;
											TextTempCount++ ;
											nCurrentMode = MODE_A;
											continue;
										}
										if(pcMode == MODE_C)
										{
											pnTextTemp[TextTempCount] = TEXT_ESCAPE;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = MODE_NUMERIC_MODE_ESCAPE;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = nTempDataPos;
											TextTempCount++ ;
											nCurrentMode = MODE_C;
											continue;
										}
										// If the scan stops in D with no matching character in
										// between, 29 and the value are written and the mode
										// becomes A. Otherwise 29, 28 and the value latch to mode
										// C.
										if(pcMode == MODE_D)
										{
											if((nTempCount-nInputDataPos) == 0)
											{
												pnTextTemp[TextTempCount] = TEXT_ESCAPE;
												TextTempCount++ ;
												pnTextTemp[TextTempCount] = nTempDataPos;
												TextTempCount++ ;
												nCurrentMode = MODE_A;
												continue;
											}
											pnTextTemp[TextTempCount] = TEXT_ESCAPE;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = MODE_NUMERIC_MODE_ESCAPE;
											TextTempCount++ ;
											pnTextTemp[TextTempCount] = nTempDataPos;
											TextTempCount++ ;
											nCurrentMode = MODE_C;
											continue;
										}
									}
								}
							}
						}
					
						// The general switch into mode C writes 29, 28 and the value from D, and
						// 28 and the value from A or B. Either way nCurrentMode becomes C.
						if(nCurrentMode == MODE_D)
						{
							pnTextTemp[TextTempCount] = TEXT_ESCAPE;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = MODE_NUMERIC_MODE_ESCAPE;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = nValue;
							TextTempCount++ ;
							nCurrentMode = MODE_C;
						}
						else
						{
							pnTextTemp[TextTempCount] = MODE_NUMERIC_MODE_ESCAPE;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = nValue;
							TextTempCount++ ;
							nCurrentMode = MODE_C;
						}
					}
					else if((pcMode == MODE_B) && (nCurrentMode != MODE_B))
					{
						// The switch into mode B writes 29, 27 and the value from D, and 27 and
						// the value otherwise; nCurrentMode becomes B.
						if(nCurrentMode == MODE_D)
						{
							pnTextTemp[TextTempCount] = TEXT_ESCAPE;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = MODE_ESCAPE_ASCII_ON_MODE_B;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = nValue;
							TextTempCount++ ;
							nCurrentMode = MODE_B;
						}
						else
						{
							pnTextTemp[TextTempCount] = MODE_ESCAPE_ASCII_ON_MODE_B;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = nValue;
							TextTempCount++ ;
							nCurrentMode = MODE_B;
						}
					}
					else if((pcMode == MODE_A) && (nCurrentMode != MODE_A))
					{
						// The switch into mode A writes 29 and the value from D and sets mode A,
						// and writes 28 and the value from C and sets mode A. From B it writes 27
						// and the value while nCurrentMode stays B.
						if(nCurrentMode == MODE_D)
						{
							pnTextTemp[TextTempCount] = TEXT_ESCAPE;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = nValue;
							TextTempCount++ ;
							nCurrentMode = MODE_A;
						}
						else if(nCurrentMode == MODE_B)
						{
							pnTextTemp[TextTempCount] = MODE_ESCAPE_ASCII_ON_MODE_B;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = nValue;
							TextTempCount++ ;
						}
						else if(nCurrentMode == MODE_C)
						{
							pnTextTemp[TextTempCount] = MODE_NUMERIC_MODE_ESCAPE;
							TextTempCount++ ;
							pnTextTemp[TextTempCount] = nValue;
							TextTempCount++ ;
							nCurrentMode = MODE_A;
						}
					}				
				}			
			}


			// Values are packed in pairs, so an odd count is padded with 29; nDataCount is 0, so
			// the index is simply the count.
			if((TextTempCount%2) != 0)
			{
				pnTextTemp[nDataCount + TextTempCount] = TEXT_ESCAPE;
				TextTempCount++ ;
			}

			// Each pair becomes high * TEXT_ACCOUNT + low. Example: values [a, b, c] become [a, b,
			// c, 29] and then two codewords, a*TEXT_ACCOUNT + b and c*TEXT_ACCOUNT + 29, which
			// pnEncodeDataSize counts.
			for(nByteFlag = 0; nByteFlag < (TextTempCount/2); nByteFlag++)
			{
				nTempDataSize = nByteFlag*2;
				nTempDataPos = (nByteFlag*2)+1;
				pnEncodeData[ndataCount] = (pnTextTemp[nDataCount+nTempDataSize]*_common.TEXT_ACCOUNT)+pnTextTemp[nDataCount+nTempDataPos];
				ndataCount++ ;
				pnEncodeDataSize = pnEncodeDataSize+1;
			}

			if(pnTextTemp != null)
			{
				pnTextTemp = null;
			}

			return 0;
		}
		#endregion

		#region 바이트 인코딩 함수
		/// <summary>
		/// Byte compaction reads each full group of PDF417_GROUP_OF_SIZE bytes as one big-endian
		/// number and rewrites it as PDF417_PERGROUP_CODEWORD_SIZE base-900 codewords, most
		/// significant first. Bytes left after the last full group are copied through as one
		/// codeword per byte. pnEncodeData is replaced with a new array of nMaxSize and the count
		/// goes to pnEncodeDataSize; the return value is 0 or a PDF417ERROR_ENCODEBYTE code.
		/// </summary>
		internal int PDF417_Encode_Byte(ref byte[] pucInputData, ref int Offset, int nInputSize, ref int[] pnEncodeData, int nMaxSize, ref int pnEncodeDataSize)
		{
			int		nErrorStatus = 0;
			int		nInputCount = 0;
			int		nByteCount = 0;
			int		nLengthTemp = 0;
			int		nLengthQuotient = 0;
			int[]	pnValueTemp = null;
			uint[]	punCodeWord;
			int[]	pnRemoveAddress;
			double	dTemp = 0;

			int		nDataOffset = 0;

			nDataOffset = Offset;

			if(pucInputData == null)
			{
				return (int)PDF417ERROR_ENCODEBYTE.POINTNULL;
			}

			if(nInputSize <= 0)
			{
				return (int)PDF417ERROR_ENCODEBYTE.DATASIZE;
			}

			if(pnEncodeData == null)
			{
				return (int)PDF417ERROR_ENCODEBYTE.OUTBUFFERNULL;
			}

			if(nMaxSize <= 0)
			{
				return (int)PDF417ERROR_ENCODEBYTE.OUTBUFFERSIZE;
			}

			pnEncodeDataSize = 0;

			punCodeWord = new uint[_common.PDF417_PERGROUP_CODEWORD_SIZE];

			pnEncodeData = new int[nMaxSize];

			// 6바이트 그룹 수
			nLengthTemp = nInputSize / _common.PDF417_GROUP_OF_SIZE;
			// nLengthTemp is the number of full groups and nLengthQuotient the bytes left over.
			// With 8 input bytes and the six-byte groups summed below, that is one group and two
			// leftover bytes.
			nLengthQuotient = nInputSize%_common.PDF417_GROUP_OF_SIZE;

			pnValueTemp = new int[nInputSize];

			if(pnValueTemp == null)
			{
				return (int)PDF417ERROR_ENCODEBYTE.MEMORY_NULL;
			}

			// pnRemoveAddress refers to the same array as pnValueTemp and serves as the source for
			// the leftover copy.
			pnRemoveAddress = pnValueTemp;

			for(nInputCount = 0; nInputCount < nInputSize; nInputCount++)
			{
				pnValueTemp[nInputCount] = pucInputData[nDataOffset+nInputCount];
			}

			// The group value is built in a double, which holds the largest six-byte value, 256^6
			// - 1, exactly. nErrorStatus is reused as the output write index.
			for(nInputCount = 0; nInputCount < nLengthTemp; nInputCount++)
			{
				dTemp = (pnValueTemp[(nInputCount*_common.PDF417_GROUP_OF_SIZE)+0]*PowInt(256, 5))+
					(pnValueTemp[(nInputCount*_common.PDF417_GROUP_OF_SIZE)+1]*PowInt(256, 4))+
					(pnValueTemp[(nInputCount*_common.PDF417_GROUP_OF_SIZE)+2]*PowInt(256, 3))+
					(pnValueTemp[(nInputCount*_common.PDF417_GROUP_OF_SIZE)+3]*PowInt(256, 2))+					
					(pnValueTemp[(nInputCount*_common.PDF417_GROUP_OF_SIZE)+4]*PowInt(256, 1))+					
					(pnValueTemp[(nInputCount*_common.PDF417_GROUP_OF_SIZE)+5]*PowInt(256, 0));

				// dTemp is divided without flooring, so each later remainder carries a fraction
				// that the uint cast truncates, giving the same digit integer division would.
				// Digits come out least significant first. Example: 901 yields 1, then 1.0011
				// truncated to 1, then zeros.
				for(nByteCount = 0; nByteCount < _common.PDF417_PERGROUP_CODEWORD_SIZE; nByteCount++)
				{
					punCodeWord[nByteCount] = (uint)(dTemp%900);
					dTemp = dTemp/900;
				}

				// Reversing the digits writes the most significant base-900 digit first, so 901
				// ends as ..., 0, 1, 1.
				for(nByteCount = _common.PDF417_PERGROUP_CODEWORD_SIZE-1; nByteCount >= 0;nByteCount--)
				{
					pnEncodeData[nErrorStatus] = (int)punCodeWord[nByteCount];
					nErrorStatus++ ;
				}
			}

			// 최대 코드워드 아닌것 생성
			Array.Copy(pnRemoveAddress, nInputCount*_common.PDF417_GROUP_OF_SIZE, pnEncodeData,nErrorStatus, nLengthQuotient);

			// After the loop nInputCount equals the number of full groups, so the copy above
			// starts at the first leftover byte and stores the raw byte values unchanged. With 8
			// bytes the result is one group's codewords followed by two byte values.
			pnEncodeDataSize = nErrorStatus+nLengthQuotient;

			PDF417_Free_Memory(pnRemoveAddress);

			return 0;
		}
		#endregion

		#region 자동 인코딩 함수
		/// <summary>
		/// Auto mode walks the input run by run and prefixes each run with the mode codeword it
		/// needs. A run starting with 13 or more digits is numeric-compacted, a run of at least 5
		/// characters passing Check_Text_Mode is text-compacted, and anything else is
		/// byte-compacted. Runs collect in pnDataTemp and are copied to pnOutputData at the end.
		/// Overflow returns BUF_FLOW with the needed size in pnOutputDataSize; nDataOffset marks
		/// the start of the next run and nDataCount how far the scans have reached.
		/// </summary>
		internal int PDF417_Encode_Auto(ref byte[] pucInputData, ref int Offset, int nInputDataSize, ref int[] pnOutputData, int nMaxSize, ref int pnOutputDataSize)
		{
			int		nNumericCount = 0;
			int[]	pnNumericData = null;
			int		nNumericDataCount = 0;
			int		nNumericDataSize = 0;
			int		nDataCount = 0;
			uint	unNumeric = 0;
			uint	unByte = 0;
			int[]	pnDataTemp = null;
			int		nEncodeSize = 0;
			int		nErrorStatus = 0;
			AUTO_SUB_MODE nSubMode = AUTO_SUB_MODE.TEXT;
			int		nEncodeTemp = 0;
			int		nCount = 0;
			AUTO_SUB_MODE sub_mode = 0;
			int		nActingModeValue = 0;
			int		nDataCounter = 0;
			int		nDataAddress = 0;
			int		nTextModeCount= 0;
			int		nByteMixedMode = 0;
			int		nSubCount = 0;

			int		nDataOffset = 0;

			nDataOffset = Offset;
			// 에러 체크.
			if(pucInputData == null || nInputDataSize <= 0)
			{
				nErrorStatus = (int)PDF417ERROR_AUTO.PARAM;
				return nErrorStatus;
			}

			if(pnOutputData == null)
			{
				nErrorStatus = (int)PDF417ERROR_AUTO.PARAM;
				return nErrorStatus;
			}

			if(nMaxSize <= 0)
			{
				nErrorStatus = (int)PDF417ERROR_AUTO.PARAM;
				return nErrorStatus;
			}

			// 자동 모드에 사용할 임시 배열의 크기는 맥스값과 동일하다.
			pnDataTemp = new int[nMaxSize];
			// nDataCounter and nEncodeTemp stay 0 throughout, so they do not shift the indexes
			// below; nEncodeSize is the real write position.
			nDataCounter = 0;

			if(pnDataTemp == null)
			{
				nErrorStatus = (int)PDF417ERROR_AUTO.BUF_NULL;
				return nErrorStatus;
			}

			// 데이터가 초과될때까지 진행.
			while(true)
			{
				// 오토모드일 때 어떤 서브모드가 가능한지.
				// DATA INPUT SIZE
				if(nDataCount >= nInputDataSize)
				{
					// 여기에서 코드워드 생성
					break;
				}

				// 모드 진행 횟수
				nTextModeCount++ ;

				// 해당 가능한 숫자 갯수를 센다.
				for(; nDataCount < nInputDataSize; nDataCount++)
				{
					// unNumeric counts digits from the current nDataOffset, while nDataCount
					// tracks progress through the whole input; both advance together.
					if(!char.IsDigit((char)pucInputData[nDataOffset+unNumeric]))
					{
						break;
					}

					unNumeric++ ;
				}
			
				// 13개 이상시 추가 공간 /2배 할당
				if(unNumeric >= 13)				
				{
					// A digit run of 13 or more is numeric-compacted on its own, with a scratch
					// buffer twice the digit count. The while(true) runs once, leaving on success
					// or returning on error.
					nNumericDataSize = (int)unNumeric * 2;
					while(true)
					{
						pnNumericData = new int[nNumericDataSize];
						nEncodeTemp = 0;
						if(pnNumericData == null)
						{
							PDF417_Free_Memory(pnDataTemp);
							nDataCounter = 0;

							nErrorStatus = (int)PDF417ERROR_AUTO.BUF_NULL;
							return nErrorStatus;
						}

						nErrorStatus = PDF417_Encode_Numeric(ref pucInputData, ref nDataOffset, (int)unNumeric, ref pnNumericData, nNumericDataSize, ref nNumericCount);

						if(nErrorStatus == 0)
						{
							break;
						}
						else
						{
							PDF417_Free_Memory(pnNumericData);
							nEncodeTemp = 0;
							PDF417_Free_Memory(pnDataTemp);
							nDataCounter = 0;

							return nErrorStatus;
						}
					}

					// 출력 데이터 사이즈 체크.
					if((nEncodeSize + nNumericCount + 1) > nMaxSize)
					{
						// The extra 1 counts the numeric latch FUNC_NUMERIC_MODE written ahead of
						// the run.
						pnOutputDataSize = nEncodeSize + nNumericCount + 1;
						PDF417_Free_Memory(pnNumericData);
						nEncodeTemp = 0;
						PDF417_Free_Memory(pnDataTemp);
						nDataCounter = 0;
						nErrorStatus = (int)PDF417ERROR_AUTO.BUF_FLOW;
						return nErrorStatus;
					}

					// 코드워드의 함수를 할당한다.
					pnDataTemp[nDataCounter+nEncodeSize] = _common.FUNC_NUMERIC_MODE;

					// 임시 변수에 생성된 코드워드값을 할당한다.
					Array.Copy(pnNumericData, nEncodeTemp, pnDataTemp, nDataCounter+nEncodeSize+1, nNumericCount);
					// nDataOffset moves past the digits so the next pass starts at the first
					// non-digit. nSubMode records a numeric run, which sends a following single
					// byte down the latch path instead of the one-byte shift.
					nEncodeSize = nEncodeSize + nNumericCount + 1;
					nSubMode = AUTO_SUB_MODE.NUMERIC;

					PDF417_Free_Memory(pnNumericData);
					nEncodeTemp = 0;
					nDataOffset += (int)unNumeric;
					unNumeric = 0;
				}
				else
				{
					// Fewer than 13 digits are kept and counted as the start of a text candidate,
					// and the scan continues from where the digit count stopped.
					nNumericDataCount = (int)unNumeric;
					unNumeric = 0;

					// 해당 한계치만큼 길이 추가
					for(; nDataCount < nInputDataSize; nNumericDataCount++,nDataCount++)
					{
						// 숫자인 경우 추가
						if(char.IsDigit((char)pucInputData[nDataOffset+nNumericDataCount]))
						{
							// Digits stay in the text run until 13 appear in a row; then both
							// counters move back to the first of those digits so the next pass
							// takes them as a numeric run. Example: "AB" followed by digits from
							// index 2 reaches the 13th digit at index 14, and the run length
							// becomes 14 - 13 + 1 = 2.
							nCount++ ;
							// 13개 연속이상 숫자가 나오지 않으면
							if(nCount < 13)
							{
								continue;
							}
							// 연속된 숫자가 13개 이상인 경우는 한계를 넘어간것으로 생각하고
							nNumericDataCount = nNumericDataCount - nCount + 1;
							nDataCount = (nDataCount - nCount + 1);
							nCount = 0;
							break;
						}
						// A character for which Check_Text_Mode returns non-zero ends the text
						// run, and a non-digit text character resets the digit streak.
						nSubCount = nDataOffset + nNumericDataCount;

						if(check.Check_Text_Mode(ref pucInputData, ref nSubCount, 1) != 0)
						{
							break;
						}
						else
						{
							nCount = 0;
						}
					}

					// 텍스처 모드가 5자 이상시.
					if(nNumericDataCount >= 5)	
					{
						// Runs of five or more characters are text-compacted. Shorter ones go to
						// byte compaction below, together with what follows them.
						nDataAddress = nNumericDataCount * 2;
						while(true)
						{
							pnNumericData = new int[nDataAddress];
							nEncodeTemp = 0;
							if(pnNumericData == null)
							{
								PDF417_Free_Memory(pnDataTemp);
								nDataCounter = 0;
								// null 메모리 에러.
								nErrorStatus = (int)PDF417ERROR_AUTO.BUF_NULL;
								return nErrorStatus;
							}

							nErrorStatus = PDF417_Encode_Text(ref pucInputData, ref nDataOffset, nNumericDataCount, ref pnNumericData, nDataAddress, ref nNumericCount);

							if(nErrorStatus == 0)
							{
								break;
							}
							else
							{
								PDF417_Free_Memory(pnNumericData);
								nEncodeTemp = 0;
								PDF417_Free_Memory(pnDataTemp);
								nDataCounter = 0;
								// 텍스트 인코딩 에러.
								return nErrorStatus;
							}
						}

						// 첫 모드 진행이 아닐 때만 텍스트 모드 셀렉터를 추가한다.
						if(nTextModeCount != 1)
						{
							// The text latch FUNC_TEXT_MODE is omitted only on the first pass,
							// because MakeCodeWord writes no latch for auto output. nTextModeCount
							// counts passes, not text runs, so any later text run gets the latch.
							if((nEncodeSize + 1) > nMaxSize)
							{
								pnOutputDataSize = nEncodeSize+1;
								PDF417_Free_Memory(pnNumericData);
								nEncodeTemp = 0;
								PDF417_Free_Memory(pnDataTemp);
								nDataCounter = 0;
								nErrorStatus = (int)PDF417ERROR_AUTO.BUF_FLOW;
								return nErrorStatus;
							}
							else
							{
								pnDataTemp[nDataCounter+nEncodeSize] = _common.FUNC_TEXT_MODE;
								nEncodeSize++ ;
							}
						}

						if((nEncodeSize + nNumericCount) > nMaxSize)
						{
							pnOutputDataSize = nEncodeSize + nNumericCount + 1;
							PDF417_Free_Memory(pnNumericData);
							nEncodeTemp = 0;
							PDF417_Free_Memory(pnDataTemp);
							nDataCounter = 0;
							nErrorStatus = (int)PDF417ERROR_AUTO.BUF_FLOW;
							return nErrorStatus;
						}
						else
						{
							// The text codewords are appended at nEncodeSize, and nDataOffset then
							// skips the characters consumed.
							Array.Copy(pnNumericData, nEncodeTemp, pnDataTemp, nDataCounter+nEncodeSize, nNumericCount);
							nEncodeSize = nEncodeSize + nNumericCount;
							nSubMode = AUTO_SUB_MODE.TEXT;
						}

						PDF417_Free_Memory(pnNumericData);
						nEncodeTemp = 0;
						nDataOffset += nNumericDataCount;
						nNumericDataCount = 0;
					}
					else		//텍스트 모드 5자 미만(바이트값 카운트가 들어온다).
					{
						// 바이트에 대한 카운트 셈.
						unByte = (uint)nNumericDataCount;
						// A byte run starts with the short text run just scanned and extends until
						// five characters in a row make Check_Text_Mode return 0. The run is then
						// cut back to the first of those five, so they start the next pass as a
						// text candidate. Example: if the five start 7 positions past nDataOffset,
						// unByte reaches 11 and becomes 11 - 5 + 1 = 7.
						nNumericDataCount = 0;
						for(; nDataCount < nInputDataSize; unByte++,nDataCount++)
						{
							nSubCount = nDataOffset + (int)unByte;
							// 바이트면 추가.
							if(check.Check_Text_Mode(ref pucInputData, ref nSubCount, 1) == 0)
							{
								nByteMixedMode++ ;
								// 바이트 5개 미만이면 계속 진행
								if(nByteMixedMode < 5)
								{
									continue;
								}

								// 바이트 5개 이상시 진행.
								unByte = (uint)(unByte-nByteMixedMode+1);
								nDataCount = (nDataCount - nByteMixedMode + 1);
								nByteMixedMode = 0;
								break;
							}
							// 바이트 모드 5개 이상이 아닐때는 리셋
							nByteMixedMode = 0;
						}

						// 바이트 한문자만 들어온 경우 체크.
						// 텍스트 모드에서 바이트 셀렉터 또는 바이트 모드에서 바이트 셀렉터일때 들어온 경우
						if((unByte == 1) && (nSubMode == AUTO_SUB_MODE.TEXT))
						{
							// A single byte met while text was the last mode is written as the
							// shift 913 followed by its one value. nSubMode is left unchanged, so
							// the next run still treats text as current.
							nDataAddress = (int)unByte*2;
							while(true)
							{
								pnNumericData = new int[nDataAddress];
								nEncodeTemp = 0;
								if(pnNumericData == null)
								{
									PDF417_Free_Memory(pnDataTemp);
									nDataCounter = 0;
									return nErrorStatus = (int)PDF417ERROR_AUTO.BUF_NULL;
								}

								nErrorStatus = PDF417_Encode_Byte(ref pucInputData, ref nDataOffset, (int)unByte, ref pnNumericData, nDataAddress, ref nNumericCount);

								if(nErrorStatus == 0)
								{
									break;
								}
								else
								{
									PDF417_Free_Memory(pnNumericData);
									nEncodeTemp = 0;
									PDF417_Free_Memory(pnDataTemp);
									nDataCounter = 0;

									return nErrorStatus;
								}
							}

							// 변경되는 타입만큼 출력 데이터 사이즈 체크.
							if((nEncodeSize + nNumericCount + 1) > nMaxSize)
							{
								pnOutputDataSize = nEncodeSize + nNumericCount + 1;
								PDF417_Free_Memory(pnNumericData);
								nEncodeTemp = 0;
								PDF417_Free_Memory(pnDataTemp);
								nDataCounter = 0;
								nErrorStatus = (int)PDF417ERROR_AUTO.BUF_FLOW;
								return nErrorStatus;
							}

							// 맥시멈 값이 아니면 데이터 진행"BYTE"의 셀렉터값 할당 후에 임시 저장소에 할당한다.
							pnDataTemp[nDataCounter+nEncodeSize] = 913;
							pnDataTemp[nDataCounter+nEncodeSize+1] = pnNumericData[nEncodeTemp];
							// nNumericCount is 1 here, since one byte is less than a full group
							// and passes through as a single value.
							nEncodeSize = nEncodeSize + nNumericCount + 1;
							
							PDF417_Free_Memory(pnNumericData);
							nEncodeTemp = 0;
							nDataOffset += (int)unByte;
							unByte = 0;
						}
						else
						{
							// Longer byte runs, and a single byte after a numeric or byte run, are
							// byte-compacted behind a latch. The scratch buffer is twice the byte
							// count.
							nDataAddress = (int)unByte * 2;
							while(true)
							{
								pnNumericData = new int[nDataAddress];
								nEncodeTemp = 0;
								if(pnNumericData == null)
								{
									PDF417_Free_Memory(pnDataTemp);
									nDataCounter = 0;
									// 메모리 할당 실패.
									nErrorStatus = (int)PDF417ERROR_AUTO.BUF_NULL;
									return nErrorStatus;
								}

								nErrorStatus = PDF417_Encode_Byte(ref pucInputData, ref nDataOffset, (int)unByte, ref pnNumericData, nDataAddress, ref nNumericCount);

								if(nErrorStatus == 0)
								{
									break;
								}
								else
								{
									PDF417_Free_Memory(pnNumericData);
									nEncodeTemp = 0;
									PDF417_Free_Memory(pnDataTemp);
									nDataCounter = 0;
									// 바이트 코드워드 인코드 에러.
									return nErrorStatus;
								}
							}

							// 6바이트 나눠서 떨어지는 경우는 6바이트 셀렉터 그렇지 않으면 5바이트 셀렉터 
							if(unByte % 6 == 0)
							{
								// The latch is 924 when the run length is a multiple of 6, else
								// 901. Example: 12 bytes take 924 and 8 bytes take 901.
								sub_mode = AUTO_SUB_MODE.BYTE06;
								nActingModeValue = 924;
							}

							if(unByte % 6 != 0)
							{
								sub_mode = AUTO_SUB_MODE.BYTE05;
								nActingModeValue = 901;
							}
							// 여기에도 변경되는 타입을 추가 데이터로 할당해서 출력 사이즈를 체크한다.
							if((nEncodeSize + nNumericCount + 1) > nMaxSize)
							{
								pnOutputDataSize = nEncodeSize + nNumericCount + 1;
								PDF417_Free_Memory(pnNumericData);
								nEncodeTemp = 0;
								PDF417_Free_Memory(pnDataTemp);
								nDataCounter = 0;
								nErrorStatus = (int)PDF417ERROR_AUTO.BUF_FLOW;
								return nErrorStatus;
							}
							else
							{
								// 출력 사이즈 이하면 현재 6업데이트할 값이 있는지 5업데이트할 값이 있는지 체크해서 타입을 추가 한다.
								pnDataTemp[nDataCounter+nEncodeSize] = nActingModeValue;
								Array.Copy(pnNumericData, nEncodeTemp, pnDataTemp, nDataCounter+nEncodeSize+1, nNumericCount);
								nEncodeSize = nEncodeSize + nNumericCount + 1;
								nSubMode = sub_mode;
							}

							PDF417_Free_Memory(pnNumericData);
							nEncodeTemp = 0;
							nDataOffset += (int)unByte;
							unByte = 0;
						}
					}
				}				
			}

			// 출력 사이즈 초과 한계체크.
			if(nEncodeSize <= nMaxSize)
			{
				// The result is copied only if it fits; nDataCounter is 0, so the copy starts at
				// the first stored codeword, and pnOutputDataSize reports the count.
				Array.Copy(pnDataTemp, nDataCounter, pnOutputData,0, nEncodeSize);
				pnOutputDataSize = nEncodeSize;
			}

			// 임시 배열 메모리 정리.
			PDF417_Free_Memory(pnDataTemp);
			nDataCounter = 0;

			// 리턴값...
			return 0;
		}
		#endregion

		#region PDF417 코드워드 생성기.
		/// <summary>
		/// Handles one encoding request, filling pInfoOut[0] to pInfoOut[nSegmentCount-1] with one
		/// entry per segment, so the array must already hold that many entries. Rows and Columns in
		/// pInfoIn are overwritten with the grid Get_Row_Column_Num chooses. The return value is 0
		/// or the first error code met, except that a segment larger than MAX_CODEWORD_NUM before
		/// grid sizing returns -6.
		/// </summary>
		internal int PDF417_MakeCodeWord(ref PDF417_INFO_IN pInfoIn, ref PDF417_INFO_OUT[] pInfoOut)
		{
			int nErrorStatus = 0;
			int nDMESize = 0;
			int nErrorCorrectCodewordNum = 0;
			int nErrorCorrectLevel = 0;
			int nTotalSizeDME = 0;
			int nSegmentTotalSize = 0;
			int nDataNumMax = 0;
			int[]	pnDataBuffer = null;
			int[]	pnDataTemp = null;
			int[]	pnCodeWordData = null;
			byte[]	pInputData = null;
			uint	nInputSize = 0;
			int		nInputMode = 0;
			int		nMaxSize = 0;
			int		nEncodeSize = 0;
			int		nEncodeSizeTemp = 0;
			int		nOffset = 0;
			int		nOutputPos = 0;
			int		nDataCount = 0;
			int		nPadCount = 0;

			int		nSegmentCount = 1;
			int[]	pnMacroTemp = null;
			uint	nSetSize = 0;
			
			PDF417_SEGMENT_CONTROL_INFO		segment;
			segment = new PDF417_SEGMENT_CONTROL_INFO();

			int		nMacroSize = 0;
			int		nSegmentMacroSize = 0;
			int		nOptional = 0;
			int		nMacroEncodeSize = 0;
			int		nRemoveAddress = 0;

			// 정보 체크.
			nErrorStatus = check.CheckParam(ref pInfoIn);
			if(nErrorStatus != 0)
			{
				return nErrorStatus;
			}

			// Without macro use the whole symbol is a single segment.
			if(pInfoIn.MacroInfoIn.Use)
			{
				nSegmentCount = pInfoIn.MacroInfoIn.SegmentCount;
			}
			else
			{
				nSegmentCount = 1;
			}

			pInputData = pInfoIn.InputData;
			nInputSize = pInfoIn.InputSize;
			nInputMode = pInfoIn.InputMode;

			// 최적값의 용이한 계산을 위해서는 배열의 크기는 2배 정도를 주어 진행한다. => 데이터가 input * 2가 최대이므로.
			nSetSize = nInputSize * 2;

			// The loop runs once: the selected encoder either succeeds and the loop breaks, or the
			// method returns its error. nSetSize, twice the input length, caps every encoder's
			// output.
			while(true)
			{
				nMaxSize = (int)nSetSize;
				pnDataBuffer = new int[nMaxSize];
				if(pnDataBuffer == null)
				{
					return (int)PDF417ERROR_MAKEWORD.MEMORY_NULL;
				}
				// pnDataTemp starts as the same array as pnDataBuffer, but the numeric and byte
				// encoders replace it through ref with their own array, so the code below reads
				// encoded data from pnDataTemp. nOffset stays 0 because no encoder writes back its
				// Offset.
				pnDataTemp = pnDataBuffer;
				switch(nInputMode)
				{
					case (int)INPUT_MODE.AUTO:
						nErrorStatus = PDF417_Encode_Auto(ref pInputData, ref nOffset, (int)nInputSize, ref pnDataTemp, nMaxSize, ref nDMESize);
						break;
					case (int)INPUT_MODE.NUMBER:
						nErrorStatus = PDF417_Encode_Numeric(ref pInputData, ref nOffset, (int)nInputSize, ref pnDataTemp, nMaxSize, ref nDMESize);
						break;
					case (int)INPUT_MODE.CHAR:
						nErrorStatus = PDF417_Encode_Text(ref pInputData, ref nOffset, (int)nInputSize, ref pnDataTemp, nMaxSize, ref nDMESize);
						break;
					case (int)INPUT_MODE.BINARY:
						nErrorStatus = PDF417_Encode_Byte(ref pInputData, ref nOffset, (int)nInputSize, ref pnDataTemp, nMaxSize, ref nDMESize);
						break;
					default:
						PDF417_Free_Memory(pnDataBuffer);
						return (int)PDF417ERROR_MAKEWORD.INPUTMODE;
				}
				
				if(nErrorStatus == 0)
				{
					break;
				}
				else
				{
					PDF417_Free_Memory(pnDataBuffer);
					return nErrorStatus;
				}
			}

			// nDMESize is the number of data codewords the encoder produced.
			if(nDMESize <= 0)
			{
				PDF417_Free_Memory(pnDataBuffer);
				return (int)PDF417ERROR_MAKEWORD.ENCODE_DATA_SIZE_NULL;
			}

			// Every segment needs at least one data codeword, so fewer codewords than segments is
			// rejected.
			if(nDMESize < nSegmentCount)
			{
				PDF417_Free_Memory(pnDataBuffer);
				return (int)PDF417ERROR_MAKEWORD.MACRO_SEGMENT_SIZE;
			}

			if(pInfoIn.MacroInfoIn.Use)
			{
				// This first macro call, made for segment 0, only measures: it supplies MacroSize,
				// the full block length, and Optional, the part the size formula below leaves out
				// for later segments. Its output buffer is dropped, and the per-segment blocks are
				// rebuilt in the loop.
				segment.PDFMacroSegment = 0 ;
				pnMacroTemp = new int[_common.MAX_CODEWORD_NUM];

				if(pnMacroTemp == null)
				{
					PDF417_Free_Memory(pnDataBuffer);
					return (int)PDF417ERROR_MAKEWORD.MEMORY_NULL;
				}

				nErrorStatus = macro.MacroPDF417Encode(ref pInfoIn, ref segment, ref pnMacroTemp);

				if(nErrorStatus != 0)
				{
					PDF417_Free_Memory(pnDataBuffer);
					PDF417_Free_Memory(pnMacroTemp);
					return nErrorStatus;
				}

				PDF417_Free_Memory(pnMacroTemp);

				nMacroSize = segment.MacroSize;				
				nOptional = segment.Optional;

				if((nMacroSize <= 0) || (nOptional < 0))
				{
					PDF417_Free_Memory(pnDataBuffer);
					return (int)PDF417ERROR_MAKEWORD.MACRO_DATA_SIZE_NULL;
				}
			}

			if(pInfoIn.MacroInfoIn.Use)
			{
				// The total across segments counts one length-descriptor allowance per segment,
				// one latch, the data and the full macro block for the first segment. Each other
				// segment adds its macro block without the optional part, plus SEGMENT_COUNT_SIZE
				// when the segment count is sent, and MACRO_END_SIZE is added once.
				if(pInfoIn.MacroInfoIn.SegmentCountFlag)
				{
					nTotalSizeDME = (_common.CODE_WORD_SIZE*nSegmentCount)+_common.FUNC_MODE_SIZE + nDMESize+nMacroSize+((nMacroSize - nOptional+_common.SEGMENT_COUNT_SIZE)*(nSegmentCount-1))+_common.MACRO_END_SIZE;
				}
				else
				{
					nTotalSizeDME = (_common.CODE_WORD_SIZE*nSegmentCount)+_common.FUNC_MODE_SIZE + nDMESize+nMacroSize+((nMacroSize - nOptional)*(nSegmentCount-1))+_common.MACRO_END_SIZE;
				}
			}
			else
			{
				nTotalSizeDME = _common.CODE_WORD_SIZE + _common.FUNC_MODE_SIZE + nDMESize;
			}

			// Auto and text output get no separate latch, since auto writes its own latches and
			// text is the starting mode, so the latch allowance is taken back.
			if((nInputMode == (int)INPUT_MODE.AUTO) || (nInputMode == (int)INPUT_MODE.CHAR))
			{
				nTotalSizeDME = nTotalSizeDME - _common.FUNC_MODE_SIZE;
			}

			// Each segment's share is the total divided by the segment count, rounded up. Example:
			// 101 codewords over 4 segments give 26 per segment with remainder 1.
			if(nTotalSizeDME % nSegmentCount == 0)
			{
				nEncodeSize = nTotalSizeDME/nSegmentCount;
			}
			else
			{
				nEncodeSize = nTotalSizeDME/nSegmentCount+1;
			}

			// If a share cannot hold the macro block plus a few codewords, the size is raised to
			// the smallest that fits. The original share is kept in nEncodeSizeTemp to choose
			// the split rule below.
			nEncodeSizeTemp = nEncodeSize;
			if((pInfoIn.MacroInfoIn.Use) && (nEncodeSize < nMacroSize + 3))
			{
				nEncodeSize = _common.CODE_WORD_SIZE+_common.FUNC_MODE_SIZE+nMacroSize+1;
			}

			// 에러교정 생성
			nErrorStatus = errorcorrect.AutoErrorCorrectLevel(ref pInfoIn, (nEncodeSize - _common.CODE_WORD_SIZE));
			if(nErrorStatus != 0)
			{
				PDF417_Free_Memory(pnDataBuffer);
				return nErrorStatus;
			}

			// Error correct codeword 갯수 얻기.
			nErrorCorrectLevel = pInfoIn.ErrorCorrectLevel;
			// The level is read back from pInfoIn after AutoErrorCorrectLevel has seen the
			// per-segment count without the length descriptor. A level outside MIN_ERRORLEVEL to
			// MAX_ERRORLEVEL is rejected before it can index ErrorCorrectCodewordNO.
			if((nErrorCorrectLevel >= _common.MIN_ERRORLEVEL) && (nErrorCorrectLevel <= _common.MAX_ERRORLEVEL))
			{
				// Error Correct codeword 갯수.
				nErrorCorrectCodewordNum = _common.ErrorCorrectCodewordNO[nErrorCorrectLevel];
			}
			else
			{
				PDF417_Free_Memory(pnDataBuffer);
				return (int)PDF417ERROR_MAKEWORD.ERRCORRECT_LEV;
			}

			/// 로우, 칼럼의 DME크기
			nSegmentTotalSize = nEncodeSize+nErrorCorrectCodewordNum;

			// A segment's share plus its check codewords must fit in MAX_CODEWORD_NUM; this branch
			// returns -6 rather than a named code.
			if(nSegmentTotalSize > _common.MAX_CODEWORD_NUM)
			{
				PDF417_Free_Memory(pnDataBuffer);
				return -6;
			}

			// 칼럼값 반환
			nErrorStatus = Get_Row_Column_Num(ref pInfoIn, nSegmentTotalSize, ref nDataNumMax);
			// nDataNumMax becomes rows * columns, the capacity each segment is padded to, and the
			// same grid serves all segments.
			if(nErrorStatus != 0)
			{
				PDF417_Free_Memory(pnDataBuffer);
				return nErrorStatus;
			}
			
			// segment 갯수 만큼 루프 진행
			for(int nCount = 0; nCount < nSegmentCount;nCount++)
			{
				// 매크로 사용시에
				if(pInfoIn.MacroInfoIn.Use)
				{
					segment = new PDF417_SEGMENT_CONTROL_INFO();
					segment.PDFMacroSegment = nCount;

					// nMacroEncodeSize is the read offset into the encoded data. It is raised by
					// the previous segment's nDataCount before nDataCount is recomputed, so
					// segment 0 reads from 0 and each later segment continues where the last one
					// stopped.
					nMacroEncodeSize = nMacroEncodeSize + nDataCount;						

					pnMacroTemp = new int[_common.MAX_CODEWORD_NUM];
					if(pnMacroTemp == null)
					{
						PDF417_Free_Memory(pnDataBuffer);
						return (int)PDF417ERROR_MAKEWORD.MEMORY_NULL;
					}

					// Each segment gets its own macro block for index nCount, and its size can
					// differ from the first segment's MacroSize.
					nErrorStatus = macro.MacroPDF417Encode(ref pInfoIn, ref segment, ref pnMacroTemp);
					if(nErrorStatus != 0)
					{
						PDF417_Free_Memory(pnDataBuffer);
						PDF417_Free_Memory(pnMacroTemp);
						return nErrorStatus;
					}

					nSegmentMacroSize = segment.MacroSize;
					if(nSegmentMacroSize <= 0)
					{
						PDF417_Free_Memory(pnDataBuffer);
						PDF417_Free_Memory(pnMacroTemp);
						return (int)PDF417ERROR_MAKEWORD.MACRO_DATA_SIZE_NULL;
					}

					// The normal split applies when the original share could hold the macro block
					// plus three codewords; data is the share minus the descriptor and this
					// segment's macro block. Segments at or after the rounding remainder take one
					// fewer, as does the first segment of numeric or binary input (for its latch)
					// and the last segment. Example: a share of 26 with remainder 1 keeps segment
					// 0 whole while segments 1 to 3 each lose one.
					if(nEncodeSizeTemp >= nMacroSize + 3)
					{
						nDataCount = nEncodeSize - _common.CODE_WORD_SIZE - nSegmentMacroSize;

						if(nTotalSizeDME % nSegmentCount != 0 && nCount >= nTotalSizeDME % nSegmentCount)
						{
							nDataCount--;
						}
						if(nCount == 0)
						{
							if(nInputMode == (int)INPUT_MODE.NUMBER || nInputMode == (int)INPUT_MODE.BINARY)
							{
								nDataCount--;
							}
						}
						if(nCount == nSegmentCount-1)
						{
							nDataCount--;
						}
					}
					else
					{
						// Small-data split: the first segment holds only one or two codewords and
						// the rest are spread over the remaining segments, the first of them taking
						// one more each until the remainder is used up.
						if(nCount == 0)
						{
							// The first segment takes 1 data codeword, or 2 for auto and text
							// input.
							nDataCount = 1;
							if(nInputMode == (int)INPUT_MODE.AUTO || nInputMode == (int)INPUT_MODE.CHAR)
							{
								nDataCount++;
							}
						}							
						else if(nInputMode == (int)INPUT_MODE.AUTO || nInputMode == (int)INPUT_MODE.CHAR)
						{
							// The remaining codewords are spread over the other segments, and
							// segments 1 up to the remainder keep the rounded-up figure. Example:
							// 9 auto-mode codewords over 4 segments give segment 0 two, then split
							// 7 over 3 as 3, 2, 2.
							if((nDMESize - 2)%(nSegmentCount-1) == 0)
							{
								nDataCount = ((nDMESize-2) / (nSegmentCount-1));
							}
							else
							{
								nDataCount = ((nDMESize-2) / (nSegmentCount-1))+1;

								if(nCount > ((nDMESize-2)%(nSegmentCount-1)))
								{
									nDataCount--;
								}
							}
						}							
						else
						{
							if((nDMESize-1) % (nSegmentCount-1) == 0)
							{
								nDataCount = ((nDMESize-1) / (nSegmentCount-1));
							}
							else
							{
								nDataCount = ((nDMESize-1) / (nSegmentCount-1))+1;

								if(nCount > ((nDMESize-1)%(nSegmentCount-1)))
								{
									nDataCount--;
								}
							}
						}
					}

				}
				else
				{
					// Without macro use, the single segment carries all data codewords from offset
					// 0.
					nDataCount = nDMESize;
					nMacroEncodeSize = 0;
				}

				switch(nInputMode)
				{
					case (int)INPUT_MODE.AUTO:
						nRemoveAddress = Convert.ToInt32(_common.TRUE);
						break;
					case (int)INPUT_MODE.NUMBER:
						// nMaxSize is reused here to hold the latch codeword written after the
						// first segment's length; auto and text output need no latch, so
						// nRemoveAddress skips it.
						nMaxSize = _common.FUNC_NUMERIC_MODE;
						nRemoveAddress = Convert.ToInt32(_common.FALSE);
						break;
					case (int)INPUT_MODE.CHAR:
						nRemoveAddress = Convert.ToInt32(_common.TRUE);
						break;
					case (int)INPUT_MODE.BINARY:
						// Binary input's latch is 924 when the input length divides evenly by
						// BYTE_MOD_NUM, otherwise 901.
						if(nInputSize % _common.BYTE_MOD_NUM == 0)
						{
							nMaxSize = 924;
							nRemoveAddress = Convert.ToInt32(_common.FALSE);
						}
						else
						{
							nMaxSize = 901;
							nRemoveAddress = Convert.ToInt32(_common.FALSE);
						}
						break;
					default:
						PDF417_Free_Memory(pnDataBuffer);
						PDF417_Free_Memory(pnMacroTemp);
						return (int)PDF417ERROR_MAKEWORD.INPUTMODE;
				}

				pnCodeWordData = new int[_common.MAX_CODEWORD_NUM];

				if(pnCodeWordData == null)
				{
					PDF417_Free_Memory(pnDataBuffer);
					PDF417_Free_Memory(pnMacroTemp);
					return (int)PDF417ERROR_MAKEWORD.MEMORY_NULL;
				}

				// The first slot holds the capacity minus the check codewords, meaning every grid
				// codeword that is not error correction, with the same value in each segment.
				nOutputPos = 0;

				// Error correct length를 넣어준다.
				pnCodeWordData[nOutputPos] = nDataNumMax - nErrorCorrectCodewordNum;    //length
				nOutputPos++ ;

				// Only segment 0 carries the numeric or byte latch, directly after the length.
				if(nRemoveAddress == Convert.ToInt32(_common.FALSE) && nCount == 0)
				{
					pnCodeWordData[nOutputPos] = nMaxSize;
					nOutputPos++ ;
				}
				
				// Max Value Check.
				if((_common.MAX_CODEWORD_NUM-_common.CODE_WORD_SIZE-_common.FUNC_MODE_SIZE) <= nDataCount)
				{
					PDF417_Free_Memory(pnDataBuffer);
					PDF417_Free_Memory(pnMacroTemp);
					PDF417_Free_Memory(pnCodeWordData);
					return (int)PDF417ERROR_MAKEWORD.MEMORY_FLOW;
				}

				// The segment's slice starts at nMacroEncodeSize in the shared encoded data.
				Array.Copy(pnDataTemp, nMacroEncodeSize, pnCodeWordData, nOutputPos, nDataCount);
				nOutputPos = nOutputPos + nDataCount;

				// nSegmentTotalSize now recounts what this segment actually holds, to find how
				// many pads fill the grid.
				if(pInfoIn.MacroInfoIn.Use)
				{
					nSegmentTotalSize = _common.CODE_WORD_SIZE + nDataCount + nSegmentMacroSize + nErrorCorrectCodewordNum;
				}
				else
				{
					nSegmentTotalSize = _common.CODE_WORD_SIZE + nDataCount + nErrorCorrectCodewordNum;
				}

				// 패드 워드를 추가한다.
				if((nCount == 0) && ((nInputMode == (int)INPUT_MODE.NUMBER) || (nInputMode == (int)INPUT_MODE.BINARY)))
				{
					nSegmentTotalSize++ ;
				}
				// Pad words fill the gap between content and capacity. Example: with nDataNumMax
				// 30, 8 check codewords and 20 codewords of descriptor, latch, data and macro
				// block, 2 pads are written; content at or above capacity gets none.
				nPadCount = nDataNumMax - nSegmentTotalSize;

				if(nPadCount > 0)
				{
					if(_common.MAX_CODEWORD_NUM-nSegmentTotalSize < nPadCount)
					{
						PDF417_Free_Memory(pnDataBuffer);
						PDF417_Free_Memory(pnMacroTemp);
						PDF417_Free_Memory(pnCodeWordData);
						return (int)PDF417ERROR_MAKEWORD.MEMORY_FLOW;
					}

					for(int nTempCount = 0; nTempCount < nPadCount; nTempCount++)
					{
						pnCodeWordData[nOutputPos] = _common.FUNC_PAD_WORD;
						nOutputPos++ ;
					}
				}
				
				// The macro block comes after the pads, so the pads sit between the data and the
				// macro control block.
				if(pInfoIn.MacroInfoIn.Use)
				{
					// Encode Size 체크
					if(_common.MAX_CODEWORD_NUM < nSegmentTotalSize + nPadCount)
					{
						PDF417_Free_Memory(pnDataBuffer);
						PDF417_Free_Memory(pnMacroTemp);
						PDF417_Free_Memory(pnCodeWordData);
						return (int)PDF417ERROR_MAKEWORD.MEMORY_FLOW;
					}

					// 매크로 값 여기에 추가해서 올림.
					Array.Copy(pnMacroTemp, 0, pnCodeWordData, nOutputPos, nSegmentMacroSize);

					PDF417_Free_Memory(pnMacroTemp);
				}

				// Error Correct Codeword 생성.
				nMaxSize = _common.MAX_CODEWORD_NUM;
				// nMaxSize is reset to the buffer length after its use as the latch value. The
				// array then goes by ref to AddPDF417ErrorCorrectCode and, with nDataNumMax, to
				// the bit-stream conversion that fills pInfoOut[nCount].
				nErrorStatus = errorcorrect.AddPDF417ErrorCorrectCode(ref pInfoIn, ref pnCodeWordData, nMaxSize);
				if(nErrorStatus != 0)
				{
					PDF417_Free_Memory(pnDataBuffer);
					PDF417_Free_Memory(pnCodeWordData);
					return nErrorStatus;
				}

				// 최종적으로 Bit Stream으로 반환한다.
				nErrorStatus = convertbs.PDF417_ConvertToBSStream(ref pInfoIn, ref pnCodeWordData, nDataNumMax, ref pInfoOut[nCount]);

				if(nErrorStatus != 0)
				{
					PDF417_Free_Memory(pnDataBuffer);
					PDF417_Free_Memory(pnCodeWordData);
					return nErrorStatus;
				}

				PDF417_Free_Memory(pnCodeWordData);

				// Only segment 0 reports the timestamp, file size and checksum; later segments get
				// an empty timestamp array and FALSE for the other two. Position counts segments
				// from 1.
				if(pInfoIn.MacroInfoIn.Use)
				{
					// 디폴트 값 할당.
					pInfoOut[nCount].MacroInfoOut.Use = pInfoIn.MacroInfoIn.Use;

					pInfoOut[nCount].MacroInfoOut.Position = segment.PDFMacroSegment+1;
					pInfoOut[nCount].MacroInfoOut.SegmentCount = nSegmentCount;
					pInfoOut[nCount].MacroInfoOut.SegmentCountFlag = pInfoIn.MacroInfoIn.SegmentCountFlag;

					if(nCount == 0)
					{
						// With no timestamp, the input's TimeStamp is set to an empty string and
						// the output entry's timestamp is left as it was. Otherwise LEN_TIMESTAMP
						// bytes are copied from the segment info into the output's existing array.
						if(pInfoIn.MacroInfoIn.TimeStamp == null)
						{
							pInfoIn.MacroInfoIn.TimeStamp = "";
						}
						else
						{
							Array.Copy(segment.TimeStamp, pInfoOut[nCount].MacroInfoOut.TimeStamp, _necpdf417.LEN_TIMESTAMP);
						}
						if(pInfoIn.MacroInfoIn.FileSize)
						{
							pInfoOut[nCount].MacroInfoOut.FileSize = pInfoIn.InputSize;
						}
						else
						{
							pInfoOut[nCount].MacroInfoOut.FileSize = (uint)_common.FALSE;
						}
						if(pInfoIn.MacroInfoIn.CheckSum)
						{
							pInfoOut[nCount].MacroInfoOut.CheckSum = segment.CheckSum;
						}
						else
						{
							pInfoOut[nCount].MacroInfoOut.CheckSum =  _common.FALSE;
						}
					}
					else
					{
						pInfoOut[nCount].MacroInfoOut.TimeStamp = new byte[_necpdf417.LEN_TIMESTAMP];
						pInfoOut[nCount].MacroInfoOut.FileSize =  (uint)_common.FALSE;
						pInfoOut[nCount].MacroInfoOut.CheckSum = _common.FALSE;
					}
				}
				else
				{
					// Non-macro output reports a single segment at position 1 with an empty
					// timestamp.
					pInfoOut[nCount].MacroInfoOut.Use = pInfoIn.MacroInfoIn.Use;

					pInfoOut[nCount].MacroInfoOut.Position = 1;
					pInfoOut[nCount].MacroInfoOut.SegmentCount = 1;
					pInfoOut[nCount].MacroInfoOut.SegmentCountFlag = false;
					pInfoOut[nCount].MacroInfoOut.TimeStamp = new byte[_necpdf417.LEN_TIMESTAMP];

					pInfoOut[nCount].MacroInfoOut.FileSize = (uint)Convert.ToInt32(_common.FALSE);
					pInfoOut[nCount].MacroInfoOut.CheckSum = _common.FALSE;
				}

				// 칼럼, 로우값 할당
				pInfoOut[nCount].Rows = pInfoIn.Rows;
				// Rows and Columns come from pInfoIn, where Get_Row_Column_Num stored the grid it
				// chose.
				pInfoOut[nCount].Columns = pInfoIn.Columns;
				pInfoOut[nCount].ErrorCorrectLevel = nErrorCorrectLevel;
			}

			PDF417_Free_Memory(pnDataBuffer);

			return 0;
		}
		#endregion

		#region 로우, 칼럼 길이 체크 함수
		/// <summary>
		/// Chooses the grid for nTotalSizeDME codewords. A fixed row count derives the columns by
		/// rounding up, a fixed column count derives the rows, and with both on MODE_AUTO the
		/// columns come from a quadratic using the aspect ratio and a module-width factor. When
		/// both are fixed they are only validated. The result is range-checked and, for fully
		/// automatic grids, capped at MAX_CODEWORD_NUM; pInfoIn.Rows and Columns are written only
		/// on success, and pnDataNumMax receives the capacity.
		/// </summary>
		internal int Get_Row_Column_Num(ref PDF417_INFO_IN pInfoIn, int nTotalSizeDME, ref int pnDataNumMax)
		{
			double dRemove = 0;
			int nRowTemp = 0;
			int nColmTemp = 0;
			int nErrorCorrectLevelTemp = 0;
			int nDimensionXY = 0;
			int nDimensionSize = 0;

			double dStandardValue = 0;
			double dTemp = 0;
			double dTemp1 = 0;
			double dTemp2 = 0;
			double dTemp3 = 0;
			double dTemp4 = 0;
			nRowTemp = pInfoIn.Rows;
			nColmTemp = pInfoIn.Columns;
			nErrorCorrectLevelTemp = pInfoIn.ErrorCorrectLevel;
			// 로우값이고 칼럼값이 오토인 경우.
			if(nRowTemp != _common.MODE_AUTO && nColmTemp ==  _common.MODE_AUTO)
			{
				// Example: 50 codewords on 8 rows need 7 columns, since 50 % 8 is 2 and 50 / 8 + 1
				// is 7.
				if(nTotalSizeDME % nRowTemp == 0)
				{
					nColmTemp = nTotalSizeDME/nRowTemp;
				}
				else
				{
					nColmTemp = nTotalSizeDME/nRowTemp+1;
				}
			}
			// 로우 오토 칼럼값일 때	
			if(nRowTemp == _common.MODE_AUTO && nColmTemp != _common.MODE_AUTO)
			{
				if(nTotalSizeDME % nColmTemp == 0)
				{
					nRowTemp = nTotalSizeDME/nColmTemp;
				}
				else
				{
					nRowTemp = nTotalSizeDME/nColmTemp+1;
				}

				// Rows derived from fixed columns are raised to MIN_ROWS when too few, and too
				// many rows are caught by the range check below.
				if(nRowTemp < _common.MIN_ROWS)
				{
					nRowTemp = _common.MIN_ROWS;
				}
			}

			// 로우 칼럼 둘다 오토인 경우 가중치값을 곱함.
			if(nRowTemp == _common.MODE_AUTO && nColmTemp == _common.MODE_AUTO)
			{
				dRemove	  = pInfoIn.SymbolAspectRatio;

				// nDimensionXY is a width factor picked by level and size, and the ERROR_LEVEL
				// code from PDF417_Get_DimensionXY is passed on.
				nDimensionXY = PDF417_Get_DimensionXY(nErrorCorrectLevelTemp, nTotalSizeDME);
				if(nDimensionXY == (int)PDF417ERROR_MAKEWORD.ERROR_LEVEL)
				{
					return (int)PDF417ERROR_MAKEWORD.ERROR_LEVEL;
				}

				nDimensionSize = nDimensionXY;

				dStandardValue = (_common.MODE_BS_SIZE*dRemove);

				// 1/2(3X+an+b)	// -1
				dTemp = (_common.PER_ROW_MODULES*dRemove)-_common.INVARIABLE_1;

				// 전체 크기(코드워드 총합 * dimensionXY)
				dTemp1 = nTotalSizeDME*nDimensionSize;

				// 2항
				dTemp2 = PowInt(dTemp, _common.INVARIABLE_2);

				// 3항
				dTemp3 = (_common.INVARIABLE_1*dStandardValue)*dTemp1;

				// The column count is (sqrt(dTemp² + dTemp3) - dTemp) / (INVARIABLE_2 *
				// dStandardValue), the positive root in quadratic-formula form with dTemp as the
				// linear coefficient, truncated to an int.
				dTemp4 = Math.Sqrt( (dTemp2+dTemp3) );
				nColmTemp = (int)((dTemp4-dTemp)/(_common.INVARIABLE_2 * dStandardValue));

				// A zero result falls back to MIN_COLUMNS and an oversized one is cut to
				// MAX_COLUMNS.
				if(nColmTemp == 0)
				{
					nColmTemp = _common.MIN_COLUMNS;
				}

				if(nColmTemp > _common.MAX_COLUMNS)
				{
					nColmTemp = _common.MAX_COLUMNS;
				}

				//// 로우값
				nRowTemp = nTotalSizeDME/(nColmTemp)+1;

				// Rows are total/columns + 1, less one when the division was exact. Example: 60
				// codewords on 6 columns give 11, and 66 >= 66 drops it to 10; 61 codewords give
				// 11, and 66 < 67 keeps it.
				if((nColmTemp * nRowTemp) >= (nTotalSizeDME+nColmTemp))
				{
					nRowTemp-- ;
				}
				//// 로우 체크
				if(nRowTemp < _common.MIN_ROWS)
				{
					// A clamped row count forces the column count to be recomputed from it,
					// rounding up.
					nRowTemp = _common.MIN_ROWS;

					// 로우값 범위 보정
					if(nTotalSizeDME % nRowTemp == 0)
					{
						nColmTemp = nTotalSizeDME/nRowTemp;
					}
					else
					{
						nColmTemp = nTotalSizeDME/nRowTemp+1;
					}
				}

				// 로우 체크
				if(nRowTemp > _common.MAX_ROWS)
				{
					nRowTemp = _common.MAX_ROWS;

					if(nTotalSizeDME % nRowTemp == 0)
					{
						nColmTemp = nTotalSizeDME/nRowTemp;
					}
					else
					{
						nColmTemp = nTotalSizeDME/nRowTemp+1;
					}
				}
			}

			// This final range check covers every route, including grids the caller fixed.
			if((nColmTemp >= _common.MIN_COLUMNS) && (nColmTemp <= _common.MAX_COLUMNS))
			{
				if((nRowTemp >= _common.MIN_ROWS) && (nRowTemp <= _common.MAX_ROWS))
				{
					pnDataNumMax = nRowTemp * nColmTemp;
				}
				else
				{
					return (int)PDF417ERROR_MAKEWORD.ROW_NUM;
				}
			}
			else
			{
				return (int)PDF417ERROR_MAKEWORD.COLUMN_NUM;
			}

			// 최대값 초과시 가까운값으로 대치함.
			if((pnDataNumMax > _common.MAX_CODEWORD_NUM) && (pInfoIn.Rows == _common.MODE_AUTO) && (pInfoIn.Columns == _common.MODE_AUTO))
			{
				// 차이비교.
				if(Math.Abs(nColmTemp - _common.COLUMNS_29) >= Math.Abs(nColmTemp - _common.COLUMNS_16))
				{
					// An automatic grid that is too large is replaced by whichever of two fixed
					// grids has the nearer column count, and a tie picks COLUMNS_16. pnDataNumMax
					// is set to MAX_CODEWORD_NUM rather than the product of the new pair.
					nRowTemp = _common.ROWS_58;
					nColmTemp = _common.COLUMNS_16;
				}
				else
				{
					nRowTemp = _common.ROWS_32;
					nColmTemp = _common.COLUMNS_29;
				}

				pnDataNumMax = _common.MAX_CODEWORD_NUM;
			}

			// 최대값 체크(에러)
			if((pnDataNumMax > _common.MAX_CODEWORD_NUM) || (nTotalSizeDME > pnDataNumMax))
			{
				// A grid still over the limit, or with fewer slots than codewords, fails here
				// before pInfoIn is touched.
				return (int)PDF417ERROR_MAKEWORD.ROW_COLUMN_NUM;
			}

			pInfoIn.Rows = nRowTemp;
			pInfoIn.Columns = nColmTemp;

			// 최종 리턴
			return 0;
		}
		#endregion

		#region 할당 해제를 위한 함수
		internal void PDF417_Free_Memory(int[] pnMemoryPoint)
		{
			if(pnMemoryPoint != null)
			{
				pnMemoryPoint = null;
			}
		}

		internal void PDF417_Free_Memory(byte[] pnMemoryPoint)
		{
			if(pnMemoryPoint != null)
			{
				pnMemoryPoint = null;
			}
		}
		#endregion

		#region INPUT_MODE에 따른 칼럼 체크
		/// <summary>
		/// Returns DIMENSION_3X or DIMENSION_4X for error levels 0 to 8: levels 0 and 1 give 4X and
		/// levels 6 to 8 give 3X. Levels 2 to 5 give 3X up to a codeword threshold that grows with
		/// the level (40, 160, 320, 863) and 4X above it. Other levels yield the ERROR_LEVEL code,
		/// which callers must tell apart from the two dimensions.
		/// </summary>
		internal int PDF417_Get_DimensionXY(int nErrorCorrectLevel, int nTotalSizeDME)
		{
			int nDimensionSize = 0;
			int nErrorCorrectLevelTemp = nErrorCorrectLevel;

			switch(nErrorCorrectLevelTemp)
			{
				case 0:
				case 1:
					nDimensionSize = _common.DIMENSION_4X;
					break;
				case 2:
					// 최소 기본치를 반환한다.
					if(nTotalSizeDME <= 40)
					{
						nDimensionSize = _common.DIMENSION_3X;
					}
					else
					{
						nDimensionSize = _common.DIMENSION_4X;
					}
					break;
				case 3:
					// 최소 기본치를 반환한다.
					if( nTotalSizeDME <= 160 )
					{
						nDimensionSize = _common.DIMENSION_3X;
					}
					else
					{
						nDimensionSize = _common.DIMENSION_4X;
					}
					break;
				case 4:
					// 최소 기본치를 반환한다.
					if( nTotalSizeDME <= 320)
					{
						nDimensionSize = _common.DIMENSION_3X;
					}
					else
					{
						nDimensionSize = _common.DIMENSION_4X;
					}
					break;
				case 5:
					// 최소 기본치를 반환한다.
					if( nTotalSizeDME <= 863)
					{
						nDimensionSize = _common.DIMENSION_3X;
					}
					else
					{
						nDimensionSize = _common.DIMENSION_4X;
					}
					break;
				case 6:
				case 7:
				case 8:
					nDimensionSize = _common.DIMENSION_3X;
					break;
				default:
					return (int)PDF417ERROR_MAKEWORD.ERROR_LEVEL;
			}
			return nDimensionSize;
		}
		#endregion

		#region PowInt
		/// <summary>
		/// Raises dNumber to a non-negative integer power by repeated multiplication; negative
		/// powers return 0 and power 0 returns 1. Example: PowInt(256, 3) multiplies 256 by itself
		/// twice to give 16777216.
		/// </summary>
		internal double PowInt(double dNumber, int nPower)
		{
			// 선언.
			int nCount;
			// 기본값 대입.
			double dValue = dNumber;

			if(nPower < 0)
			{
				return 0;
			}

			if(nPower == 0)
			{
				return 1;
			}

			for(nCount = 1; nCount < nPower; nCount++)
			{
				dValue = dValue * dNumber;
			}

			return dValue;
		}
		#endregion
		#endregion
	}
	#endregion 
}
