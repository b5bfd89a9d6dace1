/*
 * Turns a laid-out matrix of PDF417 codewords into a module image with one byte per module;
 * CodeWordToBS writes 1 for bars and 0 for spaces. PDF417_ConvertToBSStream builds each row from
 * the start pattern, a left row indicator, the row's data codewords and, in mode 1, a right
 * indicator and the full stop pattern, or a shorter stop otherwise. It then repeats the finished
 * row to reach the row height. CodeWordToBS expands one codeword through the shared bit table,
 * choosing the table row from the row's cluster.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD {
	internal class ConvertBS {
		/// <summary>
		/// Created once when the type loads, and the private constructor means outside code can
		/// only reach this instance.
		/// </summary>
		private static ConvertBS ConvertBSInstance = new ConvertBS();
		private _Common_PDF417 _common = _Common_PDF417.Get_CommonInstance ();


		private ConvertBS()         {}
		
		internal static ConvertBS GetConvertBSInstance ()         {
			return ConvertBSInstance;
		}

		internal int CodeWordToBS( ref byte[] ucBitStream, int nCodeword, int nCluster )         {
			CodeWord_PDF417 mCodeWord = CodeWord_PDF417.GetCodeWordInstance();
			// nCluster is the row's cluster position, 0, 3 or 6 as computed below, so nCluster/3
			// picks table row 0, 1 or 2.
			int nCodewordValue = _common.PDF417_BITS[nCluster/3, nCodeword];
			byte[] pucBitStream = ucBitStream;
			int nTempInPos = 0;
			int i = 0;
			int j = 0;

			if( ucBitStream == null )
			{
				return _common.PDF417_ERR_TOBS_PARAMETER;
			}

			// Reads the table value as decimal digits from the 10^(MAX_DIGIT-1) place downward,
			// each pair giving a run of 1s then a run of 0s. If MAX_DIGIT were 8, the value
			// 31111136 would write 111, 0, 1, 0, 1, 0, 111, 000000. Writing starts at index 0 on
			// every call, so each call overwrites the buffer.
			for( i = 0; i < 4; ++i )
			{
				int	bitNum1 = 0;
				int bitNum2 = 0;
				int bitindex = 0;

				bitindex = _common.MAX_DIGIT - (2 * i + 1);

				bitNum1 = nCodewordValue / (int)mCodeWord.PowInt( 10, bitindex );
				nCodewordValue %= (int)mCodeWord.PowInt( 10, bitindex );
				for( j = 0; j < bitNum1; ++j )
				{
					pucBitStream[nTempInPos++] = 1;
				}

				bitindex = _common.MAX_DIGIT - (2 * i + 2);
				bitNum2 = nCodewordValue / (int)mCodeWord.PowInt( 10, bitindex );
				nCodewordValue %= (int)mCodeWord.PowInt( 10, bitindex );
				for( j = 0; j < bitNum2; ++j )
				{
					pucBitStream[nTempInPos++] = 0;
				}
			}

			return 0;//OK!	
		}

		internal int PDF417_ConvertToBSStream( ref PDF417_INFO_IN pInfoIn, ref int[] pnCodeword, int nCodewordSize, ref PDF417_INFO_OUT pInfoOut )         {
			int RowHeight = 0;
			int nRowHeight = 0;
			
			int nHorzRows = pInfoIn.Rows;
			int nRow = 1;
			int nColumns = pInfoIn.Columns;
			int nCodelocation = 0;
			int nErrorECC = pInfoIn.ErrorCorrectLevel;
			int nCodeword = pnCodeword[0];
			int[] pCodeword = pnCodeword;

			byte[] pOutputData = pInfoOut.OutputData;
			int nInOddPos  = 0;
			int nInEvenPos = 0;
			int outPos = 0;
			byte[] ouCodeBuf = null;

			ouCodeBuf = new byte[_common.CODEWORD_BIT_LEN];

			if( pnCodeword == null || pInfoOut.OutputData == null )
			{
				return _common.PDF417_ERR_CONVERTOBS_PARAMETER;
			}

			// Rows, columns and error level must already be resolved, so MODE_AUTO is rejected.
			if( nErrorECC == _common.MODE_AUTO || nColumns == _common.MODE_AUTO || nHorzRows == _common.MODE_AUTO )		
			{
				return _common.PDF417_ERR_CONVERTOBS_PARAMETER;
			}

			// pnCodeword must hold exactly one codeword per data cell, read row by row.
			if( nCodewordSize != nColumns * nHorzRows )		
			{
				return _common.PDF417_ERR_CONVERTOBS_PARAMETER;
			}
			
			// The row height comes from the error level and the first codeword, and an ERROR_LEVEL
			// result is returned as the error code.
			RowHeight = CodeWord_PDF417.GetCodeWordInstance().PDF417_Get_DimensionXY( nErrorECC, nCodeword );
			if( RowHeight == (int)PDF417ERROR_MAKEWORD.ERROR_LEVEL )				
			{
				return (int)PDF417ERROR_MAKEWORD.ERROR_LEVEL;
			}
			
			nRowHeight = RowHeight;
			int i, j;

			for( ; nRow <= nHorzRows; ++nRow )
			{
				int nCodeword_temp = 0;
				
				int	resultCodeToBS = 0; //コード列からビットストリーム転換のリターンコード
	
				// Width is reset for each row, so it ends as the length of one line.
				pInfoOut.Width = 0;

				// Cycles through 0, 3 and 6 for rows 1, 2 and 3, then repeats; it selects both the
				// bit table cluster and the indicator formula.
				nCodelocation = ((nRow - 1) % 3) * 3;
				

				// Each piece is copied only if it fits within OutputSize, and nInEvenPos stays 0.
				// outPos advances either way, so once the buffer is full every later piece is
				// skipped while Width still counts the whole row.
				if( outPos - nInEvenPos + _common.START_CHA_LEN <= pInfoOut.OutputSize )
				{
					Array.Copy( _common.ucStart, 0, pOutputData, outPos, _common.START_CHA_LEN ); 
				}
				
				outPos += _common.START_CHA_LEN;
				pInfoOut.Width += _common.START_CHA_LEN;

				switch( nCodelocation )
				{
					case 0:
						// The left indicator is 30 times the three-row group plus, by cluster,
						// (rows-1)/3, level*3 + (rows-1)%3, or columns-1. With 10 rows, 4 columns
						// and level 2, row 1 gives 3, row 2 gives 6 and row 4 gives 33.
						nCodeword_temp = 30 * ((nRow - 1) / 3) + ( nHorzRows - 1) / 3;
						break;
					case 3:
						nCodeword_temp = 30 * ((nRow - 1) / 3) + nErrorECC * 3 + ( nHorzRows - 1) % 3;
						break;
					case 6:
						nCodeword_temp = 30 * ((nRow - 1) / 3) + ( nColumns - 1);
						break;
				}
				
				resultCodeToBS = CodeWordToBS( ref ouCodeBuf, nCodeword_temp, nCodelocation );
				if( resultCodeToBS != 0 )
				{
					return resultCodeToBS;
				}

				if( outPos - nInEvenPos + _common.CODEWORD_BIT_LEN <= pInfoOut.OutputSize )
				{
					Array.Copy( ouCodeBuf, 0, pOutputData, outPos, _common.CODEWORD_BIT_LEN );
				}
				
				outPos += _common.CODEWORD_BIT_LEN;
				pInfoOut.Width += _common.CODEWORD_BIT_LEN;
				
				for( i = 0; i < nColumns; i++ )
				{
					// nInOddPos runs continuously across rows, so row r uses entries (r-1)*columns
					// through r*columns-1.
					nCodeword = pCodeword[nInOddPos]; 

					resultCodeToBS = CodeWordToBS( ref ouCodeBuf, nCodeword, nCodelocation );

					if( resultCodeToBS != 0 )
					{
						return resultCodeToBS;
					}

					if( outPos - nInEvenPos + _common.CODEWORD_BIT_LEN <= pInfoOut.OutputSize )
					{
						Array.Copy( ouCodeBuf, 0, pOutputData, outPos, _common.CODEWORD_BIT_LEN );
					}
					
					outPos += _common.CODEWORD_BIT_LEN;
					pInfoOut.Width += _common.CODEWORD_BIT_LEN;

                    nInOddPos++;
				}

				// Any ProcessMode other than 1 writes only the first COMPACT_STOP_CHA_LEN modules
				// of ucStop and no right indicator.
				if( pInfoIn.ProcessMode == 1 )   /* 標準 */
				{
					switch( nCodelocation )
					{
						case 0:
							// The right indicator uses the same three values rotated one step; in
							// the example above, rows 1 and 2 both give 3.
							nCodeword_temp = 30 * ((nRow - 1) / 3) + (nColumns - 1);
							break;
						case 3:
							nCodeword_temp = 30 * ((nRow - 1) / 3) + (nHorzRows - 1) / 3;
							break;
						case 6:
							nCodeword_temp = 30 * ((nRow - 1) / 3) + nErrorECC * 3 + ( nHorzRows - 1) % 3;
							break;
					}

					resultCodeToBS = CodeWordToBS( ref ouCodeBuf, nCodeword_temp, nCodelocation );
	
					if( resultCodeToBS != 0 )
					{
						return resultCodeToBS;
					}

					if( outPos - nInEvenPos + _common.CODEWORD_BIT_LEN <= pInfoOut.OutputSize )
					{
						Array.Copy( ouCodeBuf, 0, pOutputData, outPos, _common.CODEWORD_BIT_LEN );
					}
	
					outPos += _common.CODEWORD_BIT_LEN;
					pInfoOut.Width += _common.CODEWORD_BIT_LEN;

					if( outPos - nInEvenPos + _common.STOP_CHA_LEN <= pInfoOut.OutputSize )
					{
						Array.Copy( _common.ucStop, 0, pOutputData, outPos, _common.STOP_CHA_LEN );
					}
					
					outPos += _common.STOP_CHA_LEN;
					pInfoOut.Width += _common.STOP_CHA_LEN;
				}
				else  /* コンパクト */
				{
					if( outPos - nInEvenPos + _common.COMPACT_STOP_CHA_LEN <= pInfoOut.OutputSize )
					{
						Array.Copy( _common.ucStop, 0, pOutputData, outPos, _common.COMPACT_STOP_CHA_LEN );
					}
					
					outPos += _common.COMPACT_STOP_CHA_LEN;
					pInfoOut.Width += _common.COMPACT_STOP_CHA_LEN;
				}

				// Copies the line just finished, which starts Width modules back, nRowHeight-1
				// more times, so each row fills nRowHeight identical lines.
				for( j = 0; j < nRowHeight - 1; ++j )
				{
					if( outPos - nInEvenPos + pInfoOut.Width <= pInfoOut.OutputSize )
					{
						Array.Copy( pOutputData, outPos - pInfoOut.Width, pOutputData, outPos, pInfoOut.Width );
					}
					
					outPos += pInfoOut.Width;
				}
			}

			// Height counts output lines: the number of rows times the per-row repeat.
			pInfoOut.Height = nHorzRows * nRowHeight;

			return 0;//OK!	
		}
	}
}
