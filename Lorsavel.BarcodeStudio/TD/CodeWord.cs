/*
 * Turns a byte buffer into the data bit stream of a QR symbol. Per-mode counters (numeric,
 * alphanumeric, 8-bit, Kanji) measure how many bits a run needs, and matching writers OR those
 * bits into the output codeword array. MCWHandlingModeAuto switches between the modes when Mode is
 * 0. MakeCodeWord drives the whole process: it narrows the input to one segment when SegmentTotal
 * is not 1, counts bits, picks or checks the version against the capacity tables for Model and
 * Level, then either returns 2 with a buffer size or writes headers, data, a terminator gap and
 * pad bytes. The input position travels in Dummy_Code_Offset and CodeSize, and the output position
 * in a byte offset plus a bit position 0–7 passed by ref from writer to writer.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
    /// <summary>
    /// Singleton with no fields of its own beyond the shared instance, so calls share nothing
    /// except what their ref arguments and the _CodeWord and _Common tables carry.
    /// </summary>
    internal class CodeWord
    {
        /// <summary>
        /// Private, so the only instance is the static field at the end of the class.
        /// </summary>
        CodeWord()
        {
        }

        /// <summary>
        /// Returns the one shared instance; it is assigned when the type initializes, so callers
        /// get the same object every time.
        /// </summary>
        public static CodeWord Get_CodeWordInstance()
        {
            return CodeWordInstance;
        }

        /// <summary>
        /// Narrows pqrIn to one segment of a split input: Type 0 lets CodeWord2 choose the split
        /// automatically, and any other Type uses the manual split. On success the segment's Offset
        /// is added to Dummy_Code_Offset, so it nests on whatever start the caller already set, and
        /// CodeSize becomes the segment length. On a nonzero result these two fields are not
        /// touched here and the code is returned to MakeCodeWord, which stops. The qrSeg filled
        /// here is local and dropped after use.
        /// </summary>
        public uint MCWSelectSegment(ref QR_INFO_IN pqrIn)
        {
            uint dwRetCode = 0;
            QR_INFO_SEGMENT qrSeg = new QR_INFO_SEGMENT();
            if (pqrIn.Type == 0)
            {
                dwRetCode = CodeWord2.Get_CodeWord2Instance().SelectSegment_TypeAuto(ref pqrIn, ref qrSeg);
                if (dwRetCode == 0)
                {
                    pqrIn.Dummy_Code_Offset += qrSeg.Offset;
                    pqrIn.CodeSize = qrSeg.Size;
                }
            }
            else
            {
                dwRetCode = CodeWord2.Get_CodeWord2Instance().SelectSegment_TypeManual(ref pqrIn, ref qrSeg);
                if (dwRetCode == 0)
                {
                    pqrIn.Dummy_Code_Offset += qrSeg.Offset;
                    pqrIn.CodeSize = qrSeg.Size;
                }
            }
            return dwRetCode;
        }

        /// <summary>
        /// Returns 1 for an ASCII digit byte, '0' to '9' (48–57), and 0 otherwise; numeric mode
        /// accepts only these bytes.
        /// </summary>
        internal uint MCWCheckSuuji(byte lpCharCode)
        {
            if ((lpCharCode >= 48) && (lpCharCode <= 57))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 when the byte is in the 45-character QR alphanumeric set: digits, upper-case
        /// A–Z and the nine symbols space $ % * + - . / and colon. Lower-case letters return 0, so
        /// in auto mode they are coded in 8-bit mode.
        /// </summary>
        internal uint MCWCheckEisuuji(byte lpCharCode)
        {
            if ((lpCharCode >= 48) && (lpCharCode <= 57))
            {
                return 1;
            }

            if ((lpCharCode >= 65) && (lpCharCode <= 90))
            {
                return 1;
            }

            if ((lpCharCode == 32) || (lpCharCode == 36) || (lpCharCode == 37) || (lpCharCode == 42) || (lpCharCode == 43) || (lpCharCode == 45) || (lpCharCode == 46) || (lpCharCode == 47) || (lpCharCode == 58))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 for bytes 0–128 and 160–223. These ranges are the exact complement of those in
        /// MCWCheckKanji, so each of the 256 byte values is claimed by exactly one of the two
        /// tests.
        /// </summary>
        internal uint MCWCheck8bit(byte lpCharCode)
        {
            if ((lpCharCode <= 128) || ((lpCharCode >= 160) && (lpCharCode <= 223)))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 for 129–159 and 224–255, the values this code treats as the first byte of a
        /// two-byte Kanji character. Only that first byte is tested; the Kanji counter and writer
        /// take the following byte as its partner without checking it.
        /// </summary>
        internal uint MCWCheckKanji(byte lpCharCode)
        {
            if (((lpCharCode >= 129) && (lpCharCode <= 159)) || (lpCharCode >= 224))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Picks one of three values by version band: dwType up to 9 gives dw9, 10–26 gives dw26,
        /// and anything larger gives dw40. Type 0 falls into the first band. Example: dwType 15
        /// with (10, 12, 14) gives 12. Callers use it both for count-indicator widths and for
        /// look-ahead run lengths.
        /// </summary>
        internal uint MCWCalcCharCnt(uint dwType, uint dw9, uint dw26, uint dw40)
        {
            uint dwCharCnt;
            if (dwType <= 9)
            {
                dwCharCnt = dw9;
            }
            else if (dwType <= 26)
            {
                dwCharCnt = dw26;
            }
            else
            {
                dwCharCnt = dw40;
            }

            return dwCharCnt;
        }

        /// <summary>
        /// Returns 1 only if the 6, 8 or 9 bytes (by band) starting at Offset are all digits. Any
        /// non-digit, or reaching the end of the array before that many bytes, returns 0; Offset is
        /// only read. In auto mode a 1 here makes the 8-bit counter and writer end the byte run so
        /// a numeric run can start. Example: at Type 5 the length is 6, so "123456" followed by
        /// anything returns 1, and "12345X" returns 0.
        /// </summary>
        internal int MCWChangeMode_JIS9_3_b(ref byte[] lpCharCode, ref uint Offset, uint dwType)
        {
            int nRetCode = 1;
            int dwCharCnt = (int)MCWCalcCharCnt(dwType, 6, 8, 9);

            int i;
            for (i = 0; i < dwCharCnt; i++)
            {
                if ((i + Offset) < lpCharCode.Length)
                {
                    if (MCWCheckSuuji(lpCharCode[i + Offset]) != 0)
                    {
                        continue;
                    }

                    nRetCode = 0;
                    break;
                }

                nRetCode = 0;
                break;
            }

            return nRetCode;
        }

        /// <summary>
        /// Same test for alphanumeric bytes with a run length of 11, 15 or 16. A 1 lets an 8-bit
        /// run end where an alphanumeric run of at least that length begins, and steers
        /// MCWHandlingModeAuto between its 8-bit and alphanumeric steps.
        /// </summary>
        internal int MCWChangeMode_JIS9_3_c(ref byte[] lpCharCode, ref uint Offset, uint dwType)
        {
            int nRetCode = 1;
            int dwCharCnt = (int)MCWCalcCharCnt(dwType, 11, 15, 16);

            int i;
            for (i = 0; i < dwCharCnt; i++)
            {
                if ((i + Offset) < lpCharCode.Length)
                {
                    if (MCWCheckEisuuji(lpCharCode[i + Offset]) != 0)
                    {
                        continue;
                    }

                    nRetCode = 0;
                    break;
                }

                nRetCode = 0;
                break;
            }

            return nRetCode;
        }

        /// <summary>
        /// Returns 1 when 13, 15 or 17 digits (by band) follow Offset. In auto mode the
        /// alphanumeric counter and writer stop before such a digit run so that it can be coded in
        /// numeric mode instead.
        /// </summary>
        internal int MCWChangeMode_JIS9_4_c(ref byte[] lpCharCode, ref uint Offset, uint dwType)
        {
            int nRetCode = 1;
            int dwCharCnt = (int)MCWCalcCharCnt(dwType, 13, 15, 17);

            int i;
            for (i = 0; i < dwCharCnt; i++)
            {
                if ((i + Offset) < lpCharCode.Length)
                {
                    if (MCWCheckSuuji(lpCharCode[i + Offset]) != 0)
                    {
                        continue;
                    }

                    nRetCode = 0;
                    break;
                }

                nRetCode = 0;
                break;
            }

            return nRetCode;
        }

        /// <summary>
        /// Adds to lpdwBitCount the bits of one numeric segment: 10 per three digits, 7 or 4 for a
        /// leftover of two or one, the count indicator (10, 12 or 14 bits by Type) and the 4-bit
        /// mode indicator. The scan stops at the first non-digit with QR_ERR_CODEWORD_INVALIDCODE,
        /// but the bits for the digits already seen are still added. Offset and CodeSize are
        /// written back in every mode, so pqrIn then points at that non-digit; this is how
        /// MCWHandlingModeAuto ends a run. Empty or null input returns 1 and adds nothing.
        /// </summary>
        internal uint MCWCheckBitCountSuuji(ref QR_INFO_IN pqrIn, ref uint lpdwBitCount)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwBitCount = lpdwBitCount;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            if ((dwCodeSize == 0) || (Code == null))
            {
                dwRetCode = 1;
            }
            else
            {
                do
                {
                    if (MCWCheckSuuji(Code[dwDummy_Code_Offset]) != 0)
                    {
                        dwCount++;
                        dwCodeSize--;
                        // When the input runs out the offset stays on the last byte instead of
                        // stepping past it, so callers that read Code[offset] after the run stay
                        // inside the data.
                        if (dwCodeSize > 0)
                        {
                            dwDummy_Code_Offset++;
                        }

                        continue;
                    }

                    dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                    break;
                }
                while (dwCodeSize != 0);

                // Example: 8 digits at Type 1 give 2*10 + 7 (two left over) + 10 + 4 = 41 bits.
                dwBitCount += dwCount / 3 * 10;
                switch (dwCount % 3)
                {
                    case 2:
                        dwBitCount += 7;
                        break;
                    case 1:
                        dwBitCount += 4;
                        break;
                }

                // Type must be 1–40 here, otherwise the result is 1 and the 4 mode bits are not
                // added; MakeCodeWord puts 1 into an unset Type before counting for this reason.
                if ((pqrIn.Type >= 1) && (pqrIn.Type <= 9))
                {
                    dwBitCount += 10;
                }
                else if ((pqrIn.Type >= 10) && (pqrIn.Type <= 26))
                {
                    dwBitCount += 12;
                }
                else if ((pqrIn.Type >= 27) && (pqrIn.Type <= 40))
                {
                    dwBitCount += 14;
                }
                else
                {
                    dwRetCode = 1;
                }

                if (dwRetCode != 1)
                {
                    dwBitCount += 4;
                }
            }

            pqrIn.CodeSize = dwCodeSize;
            pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            lpdwBitCount = dwBitCount;
            return dwRetCode;
        }

        /// <summary>
        /// Counts one alphanumeric segment: 11 bits per pair, 6 for an odd last character, plus 9,
        /// 11 or 13 count bits and 4 mode bits. With QR_FLAG_FNC1 set, byte 29 is accepted as well.
        /// In auto mode (Mode 0) the scan also stops, with QR_ERR_CODEWORD_INVALIDCODE, where
        /// MCWChangeMode_JIS9_4_c finds a long enough digit run. dwSymbolType only sets the length
        /// of that look-ahead. Empty or null input returns 1.
        /// </summary>
        internal uint MCWCheckBitCountEisuuji(ref QR_INFO_IN pqrIn, ref uint lpdwBitCount, uint dwSymbolType)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwBitCount = lpdwBitCount;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            if ((dwCodeSize == 0) || (Code == null))
            {
                dwRetCode = 1;
            }
            else
            {
                do
                {
                    if (MCWCheckEisuuji(Code[dwDummy_Code_Offset]) == 0)
                    {
                        // Outside the alphanumeric set, the only byte allowed is 29 under FNC1;
                        // the writer codes it with the table value at index 5, the slot for '%'.
                        if ((pqrIn.Flags != _Common.Get_CommonInstance().QR_FLAG_FNC1) || (Code[dwDummy_Code_Offset] != 29))
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }
                    }

                    if ((pqrIn.Mode == 0) && (MCWChangeMode_JIS9_4_c(ref Code, ref dwDummy_Code_Offset, dwSymbolType) != 0))
                    {
                        dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                        break;
                    }

                    dwCount++;
                    dwCodeSize--;
                    if (dwCodeSize > 0)
                    {
                        dwDummy_Code_Offset++;
                    }

                    // Under FNC1 a '%' adds one more to the count, because MCWMakeBitEisuuji codes
                    // each '%' as two '%' characters.
                    if ((pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1) && (Code[dwDummy_Code_Offset] == 37))
                    {
                        dwCount++;
                    }
                }
                while (dwCodeSize != 0);

                // Example: 5 characters at Type 1 give 2*11 + 6 + 9 + 4 = 41 bits.
                dwBitCount += dwCount / 2 * 11;
                if ((dwCount % 2) != 0)
                {
                    dwBitCount += 6;
                }

                if ((pqrIn.Type >= 1) && (pqrIn.Type <= 9))
                {
                    dwBitCount += 9;
                }
                else if ((pqrIn.Type >= 10) && (pqrIn.Type <= 26))
                {
                    dwBitCount += 11;
                }
                else if ((pqrIn.Type >= 27) && (pqrIn.Type <= 40))
                {
                    dwBitCount += 13;
                }
                else
                {
                    dwRetCode = 1;
                }

                if (dwRetCode != 1)
                {
                    dwBitCount += 4;
                }
            }

            // Offset and CodeSize are written back only in auto mode, so MCWHandlingModeAuto
            // resumes at the byte that stopped the run. A fixed-mode call leaves pqrIn where it
            // started, and MakeCodeWord restores it before writing.
            if (pqrIn.Mode == 0)
            {
                pqrIn.CodeSize = dwCodeSize;
                pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            }

            lpdwBitCount = dwBitCount;
            return dwRetCode;
        }

        /// <summary>
        /// Counts one 8-bit segment: 8 bits per byte plus an 8-bit count indicator up to Type 9, or
        /// a 16-bit one from Type 10, plus 4 mode bits. Any byte value is accepted. In auto mode
        /// the run ends early with QR_ERR_CODEWORD_INVALIDCODE before a byte that starts a long
        /// digit run (MCWChangeMode_JIS9_3_b) or a long alphanumeric run (MCWChangeMode_JIS9_3_c).
        /// Kanji lead bytes do not end it.
        /// </summary>
        internal uint MCWCheckBitCount8bit(ref QR_INFO_IN pqrIn, ref uint lpdwBitCount, uint dwSymbolType)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwBitCount = lpdwBitCount;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            if ((dwCodeSize == 0) || (Code == null))
            {
                dwRetCode = 1;
            }
            else
            {
                do
                {
                    // The look-ahead is taken before the byte is counted, so a run that starts at
                    // the first byte yields a count of 0 and leaves that byte for the next mode.
                    if (pqrIn.Mode == 0)
                    {
                        if (MCWChangeMode_JIS9_3_b(ref Code, ref dwDummy_Code_Offset, dwSymbolType) != 0)
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }

                        if (MCWChangeMode_JIS9_3_c(ref Code, ref dwDummy_Code_Offset, dwSymbolType) != 0)
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }
                    }

                    dwCount++;
                    dwCodeSize--;
                    if (dwCodeSize > 0)
                    {
                        dwDummy_Code_Offset++;
                    }
                }
                while (dwCodeSize > 0);

                // Example: 10 bytes at Type 12 give 80 + 16 + 4 = 100 bits.
                dwBitCount += dwCount * 8;
                if ((pqrIn.Type >= 1) && (pqrIn.Type <= 9))
                {
                    dwBitCount += 8;
                }
                else if ((pqrIn.Type >= 10) && (pqrIn.Type <= 26))
                {
                    dwBitCount += 16;
                }
                else if ((pqrIn.Type >= 27) && (pqrIn.Type <= 40))
                {
                    dwBitCount += 16;
                }
                else
                {
                    dwRetCode = 1;
                }

                if (dwRetCode != 1)
                {
                    dwBitCount += 4;
                }
            }

            if (pqrIn.Mode == 0)
            {
                pqrIn.CodeSize = dwCodeSize;
                pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            }

            lpdwBitCount = dwBitCount;
            return dwRetCode;
        }

        /// <summary>
        /// Counts one Kanji segment: 13 bits per two-byte character plus 8, 10 or 12 count bits and
        /// 4 mode bits. Fewer than two bytes, or a last lead byte without its second byte, returns
        /// 1 and adds nothing. A byte that fails MCWCheckKanji in a lead position stops the run
        /// with QR_ERR_CODEWORD_INVALIDCODE, and any result other than 1 still adds the bits
        /// counted so far. Offset and CodeSize are written back only in auto mode.
        /// </summary>
        internal uint MCWCheckBitCountKanji(ref QR_INFO_IN pqrIn, ref uint lpdwBitCount)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwBitCount = lpdwBitCount;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            if ((dwCodeSize < 2) || (Code == null))
            {
                dwRetCode = 1;
            }
            else
            {
                do
                {
                    // Only the lead byte is tested; the byte after it is taken as its partner
                    // whatever its value, and the offset moves two at a time.
                    if (MCWCheckKanji(Code[dwDummy_Code_Offset]) != 0)
                    {
                        if (dwCodeSize < 2)
                        {
                            dwRetCode = 1;
                            break;
                        }

                        dwCount++;
                        dwCodeSize -= 2;
                        if (dwCodeSize > 0)
                        {
                            dwDummy_Code_Offset += 2;
                        }

                        continue;
                    }

                    dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                    break;
                }
                while (dwCodeSize != 0);

                if (dwRetCode != 1)
                {
                    // Example: 3 characters (6 bytes) at Type 1 give 39 + 8 + 4 = 51 bits.
                    dwBitCount += dwCount * 13;
                    if ((pqrIn.Type >= 1) && (pqrIn.Type <= 9))
                    {
                        dwBitCount += 8;
                    }
                    else if ((pqrIn.Type >= 10) && (pqrIn.Type <= 26))
                    {
                        dwBitCount += 10;
                    }
                    else if ((pqrIn.Type >= 27) && (pqrIn.Type <= 40))
                    {
                        dwBitCount += 12;
                    }
                    else
                    {
                        dwRetCode = 1;
                    }

                    if (dwRetCode != 1)
                    {
                        dwBitCount += 4;
                    }
                }
            }

            if (pqrIn.Mode == 0)
            {
                pqrIn.CodeSize = dwCodeSize;
                pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            }

            lpdwBitCount = dwBitCount;
            return dwRetCode;
        }

        /// <summary>
        /// Gives a provisional version when Type is 0. It returns the smallest version whose
        /// capacity at this Level (table row Level - 1, so Level is 1-based) is at least CodeSize *
        /// 8 bits, as if every byte cost 8 bits. Model 2 searches versions 1–40 and keeps 40 if
        /// none fits. Model 1 stops at 14, and any other Model returns 40. A nonzero Type is
        /// returned unchanged. Example: CodeSize 10 needs 80 bits, and the first column with a
        /// capacity of at least 80 decides.
        /// </summary>
        internal uint MCWSelectTypeTmp(ref QR_INFO_IN pqrIn)
        {
            uint dwTmpType;
            if (pqrIn.Type == 0)
            {
                dwTmpType = 40;
                uint dwTmpBitCnt = pqrIn.CodeSize * 8;
                for (var i = 0; i < 40; i++)
                {
                    if (pqrIn.Model == 2)
                    {
                        if (dwTmpBitCnt > _CodeWord.Get_CodeWordInstance().wCodeBitCntModel2[pqrIn.Level - 1, i])
                        {
                            continue;
                        }

                        dwTmpType = (uint)(i + 1);
                        break;
                    }

                    if (pqrIn.Model == 1)
                    {
                        if (i > 13)
                        {
                            dwTmpType = 14;
                            break;
                        }

                        if (dwTmpBitCnt <= _CodeWord.Get_CodeWordInstance().wCodeBitCntModel1[pqrIn.Level - 1, i])
                        {
                            dwTmpType = (uint)(i + 1);
                            break;
                        }
                    }
                }
            }
            else
            {
                dwTmpType = pqrIn.Type;
            }

            return dwTmpType;
        }

        /// <summary>
        /// Writes one numeric segment into pqrOut.lpbCodeWord. It first moves past 4 mode bits and
        /// 10, 12 or 14 count bits, then codes the digits: three per 10-bit group, a tail of two in
        /// 7 bits or one in 4. Only at the end does it go back to the saved start and write mode
        /// value 1 and the digit count dwCount, because the count is known only once the run stops.
        /// Bits are only ever ORed in, so any bit already set in the buffer stays set. On return
        /// the output position points just past the data and the input position points past the
        /// digits used.
        /// </summary>
        internal uint MCWMakeBitSuuji(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, ref uint pdwMaskByteCnt)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwMaskByteCnt = pdwMaskByteCnt;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwDummy_lpbCodeWord_Offset = pqrOut.Dummy_lpbCodeWord_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            byte[] lpbCodeWord = pqrOut.lpbCodeWord;
            if ((dwCodeSize == 0) || (Code == null) || (lpbCodeWord == null))
            {
                dwRetCode = 1;
            }
            else
            {
                int j;
                // Reserve the 4-bit mode field by moving the position only; the bits are filled in
                // after the data.
                for (j = 3; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                // Reserve the count field, 10, 12 or 14 bits by band, in the same way.
                int dwEisuujiBitCnt = (int)MCWCalcCharCnt(pqrIn.Type, 10, 12, 14);
                for (j = dwEisuujiBitCnt - 1; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                uint dwValue = 0;
                int nLastBitCnt = 0;
                while (dwCodeSize != 0)
                {
                    dwValue = 0;
                    // A lone last digit is coded in 4 bits. This branch is reached only when one
                    // byte remains at the start of a group.
                    if (dwCodeSize == 1)
                    {
                        if (MCWCheckSuuji(Code[dwDummy_Code_Offset]) == 0)
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }

                        dwValue += (uint)(Code[dwDummy_Code_Offset] - 48);
                        dwCount++;
                        nLastBitCnt = 4;
                        break;
                    }

                    // Two digits left: the value d1*10 + d2 goes in 7 bits. If the second byte is
                    // not a digit, only the first is kept as a 4-bit tail, and the offset moves
                    // onto the non-digit before the run reports QR_ERR_CODEWORD_INVALIDCODE.
                    if (dwCodeSize == 2)
                    {
                        if (MCWCheckSuuji(Code[dwDummy_Code_Offset]) == 0)
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }

                        if (MCWCheckSuuji(Code[dwDummy_Code_Offset + 1]) == 0)
                        {
                            dwValue += (uint)(Code[dwDummy_Code_Offset] - 48);
                            dwCodeSize--;
                            dwDummy_Code_Offset++;
                            dwCount++;
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            nLastBitCnt = 4;
                            break;
                        }

                        dwValue += (uint)(Code[dwDummy_Code_Offset] - 48) * 10;
                        dwValue += (uint)(Code[dwDummy_Code_Offset + 1] - 48);
                        dwCount += 2;
                        nLastBitCnt = 7;
                        break;
                    }

                    int i;
                    // Three or more left: build d1*100 + d2*10 + d3, so "407" gives 407 in 10
                    // bits. A non-digit at the second or third position turns the digits already
                    // read into a 4- or 7-bit tail and stops the run. At the first position
                    // nothing is pending, dwValue is 0 and nLastBitCnt stays 0.
                    for (i = 0; i < 3; i++)
                    {
                        if (MCWCheckSuuji(Code[dwDummy_Code_Offset]) == 0)
                        {
                            if (i == 1)
                            {
                                // The offset was already moved past the earlier digits of this
                                // group, so they are read again behind it.
                                dwValue = (uint)(Code[dwDummy_Code_Offset - 1] - 48);
                                nLastBitCnt = 4;
                            }
                            else if (i == 2)
                            {
                                dwValue = (uint)((Code[dwDummy_Code_Offset - 2] - 48) * 10 + (Code[dwDummy_Code_Offset - 1] - 48));
                                nLastBitCnt = 7;
                            }

                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }

                        if (i == 0)
                        {
                            dwValue += (uint)((Code[dwDummy_Code_Offset] - 48) * 100);
                        }
                        else if (i == 1)
                        {
                            dwValue += (uint)((Code[dwDummy_Code_Offset] - 48) * 10);
                        }
                        else
                        {
                            dwValue += (uint)(Code[dwDummy_Code_Offset] - 48);
                        }

                        dwCount++;
                        dwCodeSize--;
                        if (dwCodeSize > 0)
                        {
                            dwDummy_Code_Offset++;
                        }
                    }

                    if (dwRetCode != 0)
                    {
                        break;
                    }

                    // A complete group is written as 10 bits, from dwBitChangerMask index 9 down
                    // to 0, each set bit placed at the current position through dwMaskByte.
                    for (i = 9; i >= 0; i--)
                    {
                        if ((dwValue & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                        {
                            lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                        }

                        dwMaskByteCnt++;
                        if (dwMaskByteCnt > 7)
                        {
                            dwMaskByteCnt = 0;
                            dwDummy_lpbCodeWord_Offset++;
                        }
                    }
                }

                // Writes the pending tail of 4 or 7 bits. After a run of whole groups nLastBitCnt
                // is 0 and nothing is written.
                for (int i = nLastBitCnt - 1; i >= 0; i--)
                {
                    if ((dwValue & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                    {
                        lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                    }

                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }
            }

            // Go back to the start position the caller passed in (pqrOut's offset and
            // pdwMaskByteCnt, not the advanced locals) and fill the reserved header: the constant
            // 1 in the 4 mode bits, then dwCount in the count field. This happens after any stop,
            // including a run ended by a non-digit, so auto mode gets a complete header for a
            // partial run.
            byte[] lpbCodeWord_1 = pqrOut.lpbCodeWord;
            uint dwDummy_lpbCodeWord_Offset_1 = pqrOut.Dummy_lpbCodeWord_Offset;
            uint dwMaskByteCnt_1 = pdwMaskByteCnt;
            for (int j = 3; j >= 0; j--)
            {
                if ((1 & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_1[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            int EisuujiBitCnt = (int)MCWCalcCharCnt(pqrIn.Type, 10, 12, 14);
            for (int j = EisuujiBitCnt - 1; j >= 0; j--)
            {
                if ((dwCount & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_1[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            // Publish the advanced positions so the next run, or the terminator and padding in
            // MakeCodeWord, continues from here.
            pqrIn.CodeSize = dwCodeSize;
            pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            pqrOut.Dummy_lpbCodeWord_Offset = dwDummy_lpbCodeWord_Offset;
            pdwMaskByteCnt = dwMaskByteCnt;
            return dwRetCode;
        }

        /// <summary>
        /// Writes one alphanumeric segment. After reserving 4 mode bits and 9, 11 or 13 count bits,
        /// it codes each pair as first*45 + second in 11 bits and a single last character in 6
        /// bits; a character's value comes from bChangeEisuujiCode at byte - 32. The header is
        /// filled last with mode value 2 and dwCount. The run stops with
        /// QR_ERR_CODEWORD_INVALIDCODE at a byte outside the set, or in auto mode where
        /// MCWChangeMode_JIS9_4_c finds a long digit run; a half-built pair then becomes a 6-bit
        /// tail.
        /// </summary>
        internal uint MCWMakeBitEisuuji(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, uint dwSymbolType, ref uint pdwMaskByteCnt)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwMaskByteCnt = pdwMaskByteCnt;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwDummy_lpbCodeWord_Offset = pqrOut.Dummy_lpbCodeWord_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            byte[] lpbCodeWord = pqrOut.lpbCodeWord;
            if ((dwCodeSize == 0) || (Code == null) || (lpbCodeWord == null))
            {
                dwRetCode = 1;
            }
            else
            {
                int j;
                for (j = 3; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                int dwEisuujiBitCnt = (int)MCWCalcCharCnt(pqrIn.Type, 9, 11, 13);
                for (j = dwEisuujiBitCnt - 1; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                uint dwValue = 0;
                int nLastBitCnt = 0;
                // nPercentDone records that the '%' under the offset has been coded once already
                // and must be consumed on the next pass.
                int nPercentDone = 0;
                while (dwCodeSize != 0)
                {
                    dwValue = 0;

                    // Single character left: 6 bits. Under FNC1, byte 29 takes the '%' value in 6
                    // bits, and a '%' becomes two '%' values, '%'*45 + '%', in 11 bits with the
                    // count raised by 2.
                    if (dwCodeSize == 1)
                    {
                        if (MCWCheckEisuuji(Code[dwDummy_Code_Offset]) == 0)
                        {
                            if ((pqrIn.Flags != _Common.Get_CommonInstance().QR_FLAG_FNC1) || (Code[dwDummy_Code_Offset] != 29))
                            {
                                dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                                break;
                            }
                        }

                        if ((pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1) && (Code[dwDummy_Code_Offset] == 29))
                        {
                            dwValue += _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[5];
                            dwCount++;
                            nLastBitCnt = 6;
                            break;
                        }

                        if ((pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1) && (Code[dwDummy_Code_Offset] == 37))
                        {
                            dwValue += (uint)(_CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[5] * 45);
                            dwValue += _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[5];
                            dwCount += 2;
                            nLastBitCnt = 11;
                            break;
                        }

                        dwValue += _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[Code[dwDummy_Code_Offset] - 32];
                        dwCount++;
                        nLastBitCnt = 6;
                        break;
                    }

                    int i;
                    // Build one pair: first character times 45 plus second. Under QR_FLAG_FNC1,
                    // byte 29 takes the table value at index 5, the slot for '%' (37 - 32).
                    for (i = 0; i < 2; i++)
                    {
                        if (MCWCheckEisuuji(Code[dwDummy_Code_Offset]) == 0)
                        {
                            // Stop at a byte that is neither alphanumeric nor FNC1's 29. If it was
                            // the second of a pair, the first character becomes a 6-bit tail, read
                            // again behind the offset, and 29 is again mapped to the '%' value.
                            if ((pqrIn.Flags != _Common.Get_CommonInstance().QR_FLAG_FNC1) || (Code[dwDummy_Code_Offset] != 29))
                            {
                                if (i == 1)
                                {
                                    if ((pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1) && (Code[dwDummy_Code_Offset - 1] == 29))
                                    {
                                        dwValue = _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[5];
                                    }
                                    else
                                    {
                                        dwValue = _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[Code[dwDummy_Code_Offset - 1] - 32];
                                    }

                                    nLastBitCnt = 6;
                                }

                                dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                                break;
                            }
                        }

                        // In auto mode, a long digit run starting at this byte also ends the
                        // alphanumeric run, with the same tail handling.
                        if ((pqrIn.Mode == 0) && (MCWChangeMode_JIS9_4_c(ref Code, ref dwDummy_Code_Offset, dwSymbolType) != 0))
                        {
                            if (i == 1)
                            {
                                if ((pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1) && (Code[dwDummy_Code_Offset - 1] == 29))
                                {
                                    dwValue = _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[5];
                                }
                                else
                                {
                                    dwValue = _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[Code[dwDummy_Code_Offset - 1] - 32];
                                }

                                nLastBitCnt = 6;
                            }

                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }

                        if ((pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1) && (Code[dwDummy_Code_Offset] == 29))
                        {
                            if (i == 0)
                            {
                                dwValue += (uint)(_CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[5] * 45);
                            }
                            else if (i == 1)
                            {
                                dwValue += _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[5];
                            }
                        }
                        else if (i == 0)
                        {
                            dwValue += (uint)(_CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[Code[dwDummy_Code_Offset] - 32] * 45);
                        }
                        else if (i == 1)
                        {
                            dwValue += _CodeWord.Get_CodeWordInstance().bChangeEisuujiCode[Code[dwDummy_Code_Offset] - 32];
                        }

                        // FNC1 '%': the first pass counts it without moving, and nPercentDone = 1
                        // makes the next pass consume it, so one '%' yields two characters with
                        // the '%' value. Example: "%A" codes the pair ('%','%') in 11 bits and
                        // then 'A' alone in 6, with dwCount 3.
                        if ((pqrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1) && (Code[dwDummy_Code_Offset] == 37) && (nPercentDone == 0))
                        {
                            dwCount++;
                            nPercentDone = 1;
                        }
                        else
                        {
                            dwCount++;
                            dwCodeSize--;
                            if (dwCodeSize > 0)
                            {
                                dwDummy_Code_Offset++;
                            }

                            nPercentDone = 0;
                        }
                    }

                    if (dwRetCode != 0)
                    {
                        break;
                    }

                    // A complete pair is written as 11 bits, indices 10 down to 0.
                    for (i = 10; i >= 0; i--)
                    {
                        if ((dwValue & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                        {
                            lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                        }

                        dwMaskByteCnt++;
                        if (dwMaskByteCnt > 7)
                        {
                            dwMaskByteCnt = 0;
                            dwDummy_lpbCodeWord_Offset++;
                        }
                    }
                }

                // Writes the pending tail, 6 or 11 bits; it writes nothing when the data ended on
                // a full pair.
                for (int i = nLastBitCnt - 1; i >= 0; i--)
                {
                    if ((dwValue & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                    {
                        lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                    }

                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }
            }

            // Header fill at the caller's start position, as in the numeric writer: the constant 2
            // in the mode bits, then dwCount in the 9, 11 or 13 count bits.
            byte[] lpbCodeWord_1 = pqrOut.lpbCodeWord;
            byte[] lpbCodeWord_2 = lpbCodeWord_1;
            uint dwMaskByteCnt_1 = pdwMaskByteCnt;
            uint dwDummy_lpbCodeWord_Offset_1 = pqrOut.Dummy_lpbCodeWord_Offset;
            for (int j = 3; j >= 0; j--)
            {
                if ((2 & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_2[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            int EisuujiBitCnt = (int)MCWCalcCharCnt(pqrIn.Type, 9, 11, 13);
            for (int j = EisuujiBitCnt - 1; j >= 0; j--)
            {
                if ((dwCount & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_2[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            pqrIn.CodeSize = dwCodeSize;
            pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            pqrOut.Dummy_lpbCodeWord_Offset = dwDummy_lpbCodeWord_Offset;
            pdwMaskByteCnt = dwMaskByteCnt;
            return dwRetCode;
        }

        /// <summary>
        /// Writes one 8-bit segment. Each input byte is copied as 8 bits after a reserved header of
        /// 4 mode bits and 8 or 16 count bits, and the header is filled last with mode value 4 and
        /// the byte count. In auto mode the same look-aheads as in MCWCheckBitCount8bit stop the
        /// run, so the run lengths written match the ones counted for the same version.
        /// </summary>
        internal uint MCWMakeBit8bit(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, uint dwSymbolType, ref uint pdwMaskByteCnt)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwMaskByteCnt = pdwMaskByteCnt;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwDummy_lpbCodeWord_Offset = pqrOut.Dummy_lpbCodeWord_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            byte[] lpbCodeWord = pqrOut.lpbCodeWord;
            if ((dwCodeSize == 0) || (Code == null) || (lpbCodeWord == null))
            {
                dwRetCode = 1;
            }
            else
            {
                int j;
                for (j = 3; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                int BitCnt = (int)MCWCalcCharCnt(pqrIn.Type, 8, 16, 16);
                for (j = BitCnt - 1; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                while (dwCodeSize != 0)
                {
                    uint dwValue = 0;
                    // The checks come before the byte is taken, so the byte that begins a digit or
                    // alphanumeric run is left in place for the next mode.
                    if (pqrIn.Mode == 0)
                    {
                        if (MCWChangeMode_JIS9_3_b(ref Code, ref dwDummy_Code_Offset, dwSymbolType) != 0)
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }

                        if (MCWChangeMode_JIS9_3_c(ref Code, ref dwDummy_Code_Offset, dwSymbolType) != 0)
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                            break;
                        }
                    }

                    // The raw byte value is the 8-bit code; 8 bits are written per byte, indices 7
                    // down to 0.
                    dwValue += Code[dwDummy_Code_Offset];
                    dwCount++;
                    dwCodeSize--;
                    if (dwCodeSize > 0)
                    {
                        dwDummy_Code_Offset++;
                    }

                    for (int i = 7; i >= 0; i--)
                    {
                        if ((dwValue & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                        {
                            lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                        }

                        dwMaskByteCnt++;
                        if (dwMaskByteCnt > 7)
                        {
                            dwMaskByteCnt = 0;
                            dwDummy_lpbCodeWord_Offset++;
                        }
                    }
                }
            }

            // Header fill at the caller's start position: the constant 4 in the mode bits, then
            // dwCount in 8 or 16 bits.
            byte[] lpbCodeWord_1 = pqrOut.lpbCodeWord;
            byte[] lpbCodeWord_2 = lpbCodeWord_1;
            uint dwMaskByteCnt_1 = pdwMaskByteCnt;
            uint dwDummy_lpbCodeWord_Offset_1 = pqrOut.Dummy_lpbCodeWord_Offset;
            for (int j = 3; j >= 0; j--)
            {
                if ((4 & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_2[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            int BitCnt_1 = (int)MCWCalcCharCnt(pqrIn.Type, 8, 16, 16);
            for (int j = BitCnt_1 - 1; j >= 0; j--)
            {
                if ((dwCount & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_2[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            pqrIn.CodeSize = dwCodeSize;
            pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            pqrOut.Dummy_lpbCodeWord_Offset = dwDummy_lpbCodeWord_Offset;
            pdwMaskByteCnt = dwMaskByteCnt;
            return dwRetCode;
        }

        /// <summary>
        /// Writes one Kanji segment. After reserving 4 mode bits and 8, 10 or 12 count bits, it
        /// turns each two-byte character into a 13-bit value. The header is filled last with mode
        /// value 8 and the character count. A byte that fails MCWCheckKanji in a lead position
        /// stops the run with QR_ERR_CODEWORD_INVALIDCODE. Odd lengths are not checked here;
        /// MakeCodeWord relies on the counting pass to reject them first.
        /// </summary>
        internal uint MCWMakeBitKanji(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, ref uint pdwMaskByteCnt)
        {
            uint dwRetCode = 0;
            uint dwCount = 0;
            uint dwMaskByteCnt = pdwMaskByteCnt;
            uint dwDummy_lpbCodeWord_Offset = pqrOut.Dummy_lpbCodeWord_Offset;
            uint dwDummy_Code_Offset = pqrIn.Dummy_Code_Offset;
            uint dwCodeSize = pqrIn.CodeSize;
            byte[] Code = pqrIn.Code;
            byte[] lpbCodeWord = pqrOut.lpbCodeWord;
            if ((dwCodeSize == 0) || (Code == null) || (lpbCodeWord == null))
            {
                dwRetCode = 1;
            }
            else
            {
                int j;
                for (j = 3; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                int BitCnt = (int)MCWCalcCharCnt(pqrIn.Type, 8, 10, 12);
                for (j = BitCnt - 1; j >= 0; j--)
                {
                    dwMaskByteCnt++;
                    if (dwMaskByteCnt > 7)
                    {
                        dwMaskByteCnt = 0;
                        dwDummy_lpbCodeWord_Offset++;
                    }
                }

                while (dwCodeSize != 0)
                {
                    uint dwValue = 0;
                    if (MCWCheckKanji(Code[dwDummy_Code_Offset]) == 0)
                    {
                        dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE;
                        break;
                    }

                    // Compaction: join the two bytes, subtract 0x8140 (33088) when the lead is at
                    // most 159 or 0xC140 (49472) above that, then take high byte * 0xC0 + low
                    // byte. Example: 0x93 0x5F gives 0x935F - 0x8140 = 0x121F, then 0x12 * 192 +
                    // 0x1F = 3456 + 31 = 3487, written in 13 bits.
                    ushort Tmp = Code[dwDummy_Code_Offset];
                    Tmp <<= 8;
                    Tmp |= Code[dwDummy_Code_Offset + 1];
                    if (Code[dwDummy_Code_Offset] <= 159)
                    {
                        Tmp -= 33088;
                    }
                    else
                    {
                        Tmp -= 49472;
                    }

                    var TmpLow = (ushort)(Tmp & 0xFF);

                    Tmp &= 0xff00;
                    dwValue = (uint)(Tmp >> 8);
                    dwValue *= 0xC0;
                    dwValue += TmpLow;
                    dwCount++;
                    // Two bytes per character; the next lead byte is two ahead, and the offset
                    // stays on the last pair when the data ends.
                    dwCodeSize -= 2;
                    if (dwCodeSize > 0)
                    {
                        dwDummy_Code_Offset += 2;
                    }

                    for (int i = 12; i >= 0; i--)
                    {
                        if ((dwValue & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                        {
                            lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                        }

                        dwMaskByteCnt++;
                        if (dwMaskByteCnt > 7)
                        {
                            dwMaskByteCnt = 0;
                            dwDummy_lpbCodeWord_Offset++;
                        }
                    }
                }
            }

            // Header fill at the caller's start position: the constant 8 in the mode bits, then
            // the character count in 8, 10 or 12 bits.
            byte[] lpbCodeWord_1 = pqrOut.lpbCodeWord;
            byte[] lpbCodeWord_2 = lpbCodeWord_1;
            uint dwDummy_lpbCodeWord_Offset_1 = pqrOut.Dummy_lpbCodeWord_Offset;
            uint dwMaskByteCnt_1 = pdwMaskByteCnt;
            for (int j = 3; j >= 0; j--)
            {
                if ((8 & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_2[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            int BitCnt_1 = (int)MCWCalcCharCnt(pqrIn.Type, 8, 10, 12);
            for (int j = BitCnt_1 - 1; j >= 0; j--)
            {
                if ((dwCount & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[j]) != 0)
                {
                    lpbCodeWord_2[dwDummy_lpbCodeWord_Offset_1] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt_1];
                }

                dwMaskByteCnt_1++;
                if (dwMaskByteCnt_1 > 7)
                {
                    dwMaskByteCnt_1 = 0;
                    dwDummy_lpbCodeWord_Offset_1++;
                }
            }

            pqrIn.CodeSize = dwCodeSize;
            pqrIn.Dummy_Code_Offset = dwDummy_Code_Offset;
            pqrOut.Dummy_lpbCodeWord_Offset = dwDummy_lpbCodeWord_Offset;
            pdwMaskByteCnt = dwMaskByteCnt;
            return dwRetCode;
        }

        /// <summary>
        /// Runs the mode-switching machine over pqrIn when Mode is 0. Step 0 inspects the current
        /// byte, and a few ahead, to pick Kanji (1), 8-bit (2), alphanumeric (3) or numeric (4).
        /// Each of those steps calls the matching counter (dwCountOrMake 0, adding to lpdwBitCount)
        /// or writer (nonzero, using pqrOut and pdwMaskByteCnt) for one run, and pqrIn's offset and
        /// CodeSize carry the position between runs. A result of 101 means the run stopped before
        /// the end, and the next step is chosen from the byte it stopped at. Any other result,
        /// including 0 at the end of data, goes to step 5 and is returned. dwTypeTmp fixes the band
        /// for every look-ahead length.
        /// </summary>
        internal uint MCWHandlingModeAuto(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut, ref uint lpdwBitCount, ushort dwTypeTmp, ref uint pdwMaskByteCnt, uint dwCountOrMake)
        {
            uint dwRetCode = 0;
            // k is 1 while a byte should go to its narrowest mode. Step 0 clears it when a
            // look-ahead run was too short, which lets step 2 take a digit or alphanumeric byte in
            // 8-bit mode and step 3 take a digit in alphanumeric mode.
            int k = 1;
            int nCharCnt;
            int i;

            // 0: select mode, 1: kanji, 2: 8 bit, 3: alphanumeric, 4: numeric, 5: finished
            int nStep = 0;
            while (nStep != 5)
            {
                switch (nStep)
                {
                    case 0:
                        nStep = 1;
                        // A Kanji lead byte keeps nStep at 1. Otherwise a byte that is neither
                        // Kanji nor alphanumeric goes straight to 8-bit.
                        if (MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0)
                        {
                            if ((MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) && (MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0))
                            {
                                nStep = 2;
                            }
                            else if ((MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0) && (MCWCheckSuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0))
                            {
                                // Alphanumeric non-digit: look ahead 6, 7 or 8 bytes. If all are
                                // alphanumeric, the data ends first, or the byte that broke the
                                // run is a Kanji lead, use alphanumeric mode. Otherwise the run is
                                // too short, so it goes to 8-bit with k = 0.
                                nCharCnt = (int)MCWCalcCharCnt(dwTypeTmp, 6, 7, 8);
                                k = 1;
                                for (i = 0; i < nCharCnt; i++)
                                {
                                    if ((uint)i >= pqrIn.CodeSize)
                                    {
                                        break;
                                    }

                                    if (MCWCheckEisuuji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) == 0)
                                    {
                                        k = 0;
                                        break;
                                    }
                                }

                                if ((k != 0) || (MCWCheckKanji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) != 0) || (MCWCheckEisuuji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) != 0))
                                {
                                    nStep = 3;
                                }
                                else
                                {
                                    nStep = 2;
                                }
                            }
                            else if (MCWCheckSuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0)
                            {
                                // Digit first: look ahead 4, 4 or 5 digits. A shorter run ended by
                                // a byte that is neither Kanji nor alphanumeric goes to 8-bit.
                                // Otherwise a second look-ahead of 7, 8 or 9 digits decides: a
                                // full run, or one ended by a byte outside the alphanumeric set
                                // such as a Kanji lead, stays numeric. A run ended by an
                                // alphanumeric character goes to alphanumeric mode with k = 0.
                                // Example at Type 1: "12AB" breaks both look-aheads at 'A', so
                                // step 3 takes the leading digits.
                                nCharCnt = (int)MCWCalcCharCnt(dwTypeTmp, 4, 4, 5);
                                k = 1;
                                for (i = 0; i < nCharCnt; i++)
                                {
                                    if ((uint)i >= pqrIn.CodeSize)
                                    {
                                        break;
                                    }

                                    if (MCWCheckSuuji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) == 0)
                                    {
                                        k = 0;
                                        break;
                                    }
                                }

                                if ((k == 0) && (MCWCheckKanji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) == 0) && (MCWCheckEisuuji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) == 0))
                                {
                                    nStep = 2;
                                }
                                else
                                {
                                    nCharCnt = (int)MCWCalcCharCnt(dwTypeTmp, 7, 8, 9);
                                    k = 1;
                                    for (i = 0; i < nCharCnt; i++)
                                    {
                                        if ((uint)i >= pqrIn.CodeSize)
                                        {
                                            break;
                                        }

                                        if (MCWCheckSuuji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) == 0)
                                        {
                                            k = 0;
                                            break;
                                        }
                                    }

                                    if ((k != 0) || (MCWCheckSuuji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) != 0) || (MCWCheckEisuuji(pqrIn.Code[(uint)(pqrIn.Dummy_Code_Offset + i)]) == 0))
                                    {
                                        nStep = 4;
                                    }
                                    else
                                    {
                                        nStep = 3;
                                    }
                                }
                            }
                        }

                        break;

                    // Kanji step: a Kanji lead byte starts a Kanji run, and a result of 101
                    // returns to step 0 to choose again. Any other byte is passed on to step 2.
                    case 1:
                        if (MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0)
                        {
                            k = 1;
                            if (dwCountOrMake == 0)
                            {
                                dwRetCode = MCWCheckBitCountKanji(ref pqrIn, ref lpdwBitCount);
                            }
                            else
                            {
                                dwRetCode = MCWMakeBitKanji(ref pqrIn, ref pqrOut, ref pdwMaskByteCnt);
                            }

                            if (dwRetCode != 101)
                            {
                                nStep = 5;
                            }
                            else
                            {
                                nStep = 0;
                            }
                        }
                        else
                        {
                            nStep = 2;
                        }

                        break;

                    case 2:
                        // 8-bit step: taken for a byte outside both the Kanji and alphanumeric
                        // sets, or for any byte passing MCWCheck8bit when step 0 cleared k.
                        // Otherwise the byte is passed on to step 3, and from there to step 4 if
                        // needed.
                        if ((MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) && (MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) || ((MCWCheck8bit(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0) && (k == 0)))
                        {
                            k = 1;
                            if (dwCountOrMake == 0)
                            {
                                dwRetCode = MCWCheckBitCount8bit(ref pqrIn, ref lpdwBitCount, dwTypeTmp);
                            }
                            else
                            {
                                dwRetCode = MCWMakeBit8bit(ref pqrIn, ref pqrOut, dwTypeTmp, ref pdwMaskByteCnt);
                            }

                            // After a byte run stopped early: a Kanji lead goes to step 1, and a
                            // long enough digit run goes to step 4. Without a long alphanumeric
                            // run the machine returns to step 2, which forwards alphanumeric bytes
                            // onward; with one it goes to step 3.
                            if (dwRetCode != 101)
                            {
                                nStep = 5;
                            }
                            else if (MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0)
                            {
                                nStep = 1;
                            }
                            else if (MCWChangeMode_JIS9_3_b(ref pqrIn.Code, ref pqrIn.Dummy_Code_Offset, dwTypeTmp) != 0)
                            {
                                nStep = 4;
                            }
                            else if (MCWChangeMode_JIS9_3_c(ref pqrIn.Code, ref pqrIn.Dummy_Code_Offset, dwTypeTmp) == 0)
                            {
                                nStep = 2;
                            }
                            else
                            {
                                nStep = 3;
                            }
                        }
                        else
                        {
                            nStep = 3;
                        }

                        break;

                    case 3:
                        // Alphanumeric step: taken for an alphanumeric non-digit, or for a digit
                        // while k is 0; otherwise the byte is passed on to step 4.
                        if ((MCWCheckSuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) && (MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0) || ((MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0) && (k == 0)))
                        {
                            k = 1;
                            if (dwCountOrMake == 0)
                            {
                                dwRetCode = MCWCheckBitCountEisuuji(ref pqrIn, ref lpdwBitCount, dwTypeTmp);
                            }
                            else
                            {
                                dwRetCode = MCWMakeBitEisuuji(ref pqrIn, ref pqrOut, dwTypeTmp, ref pdwMaskByteCnt);
                            }

                            // After an alphanumeric run stopped early: a Kanji lead goes to step
                            // 1. A byte outside the set, or a position with no long digit run,
                            // goes to step 2, which forwards alphanumeric bytes to step 3 again. A
                            // long digit run goes to step 4.
                            if (dwRetCode != 101)
                            {
                                nStep = 5;
                            }
                            else if (MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0)
                            {
                                nStep = 1;
                            }
                            else if ((MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) && (MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) || (MCWChangeMode_JIS9_4_c(ref pqrIn.Code, ref pqrIn.Dummy_Code_Offset, dwTypeTmp) == 0))
                            {
                                nStep = 2;
                            }
                            else
                            {
                                nStep = 4;
                            }
                        }
                        else
                        {
                            nStep = 4;
                        }

                        break;

                    case 4:
                        // Numeric step: a digit starts a numeric run. A non-digit that reaches
                        // this step ends the machine with QR_ERR_CODEWORD.
                        if (MCWCheckSuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0)
                        {
                            k = 1;
                            if (dwCountOrMake == 0)
                            {
                                dwRetCode = MCWCheckBitCountSuuji(ref pqrIn, ref lpdwBitCount);
                            }
                            else
                            {
                                dwRetCode = MCWMakeBitSuuji(ref pqrIn, ref pqrOut, ref pdwMaskByteCnt);
                            }

                            // After a numeric run stopped early, a Kanji lead goes to step 1. A
                            // non-digit that is not a Kanji lead goes to step 2, which hands
                            // alphanumeric characters on to step 3.
                            if (dwRetCode != 101)
                            {
                                nStep = 5;
                            }
                            else if (MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) != 0)
                            {
                                nStep = 1;
                            }
                            else if ((MCWCheckKanji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) && (MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) || (MCWCheckEisuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0) || (MCWCheckSuuji(pqrIn.Code[pqrIn.Dummy_Code_Offset]) == 0))
                            {
                                nStep = 2;
                            }
                            else
                            {
                                nStep = 3;
                            }
                        }
                        else
                        {
                            dwRetCode = (uint)QR_ERROR.QR_ERR_CODEWORD;
                            nStep = 5;
                        }

                        break;
                }
            }

            return dwRetCode;
        }

        /// <summary>
        /// Returns 0 when a fixed Type's capacity for this Model and Level is smaller than
        /// dwBitCount, and 1 otherwise. Type 0 returns 1 because no version has been chosen yet.
        /// Any Model other than 2 is checked against the Model 1 table.
        /// </summary>
        internal int CheckBitCount(ref QR_INFO_IN pqrIn, uint dwBitCount)
        {
            int nRetCode = 1;
            if (pqrIn.Type != 0)
            {
                if (pqrIn.Model == 2)
                {
                    if (dwBitCount > _CodeWord.Get_CodeWordInstance().wCodeBitCntModel2[pqrIn.Level - 1, pqrIn.Type - 1])
                    {
                        nRetCode = 0;
                    }
                }
                else if (dwBitCount > _CodeWord.Get_CodeWordInstance().wCodeBitCntModel1[pqrIn.Level - 1, pqrIn.Type - 1])
                {
                    nRetCode = 0;
                }
            }

            return nRetCode;
        }

        /// <summary>
        /// Builds the data codewords for pqrIn into pqrOut in two phases. The count phase measures
        /// the bits for the requested Mode; auto mode also compares against coding everything as
        /// one 8-bit segment and keeps the cheaper result. It then adds 20 bits for a segment
        /// header and 4 for FNC1, and finds or checks the version. If pqrOut has no buffer or one
        /// smaller than the count, it sets dwType and dwCodeWord and returns 2 so the caller can
        /// allocate and call again. The write phase emits headers and data from the saved start
        /// state, then a terminator gap and pad bytes up to the capacity.
        /// </summary>
        internal uint MakeCodeWord(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut)
        {
            uint dwRetCode = 0;
            uint dwTmpBitCount = 0;
            uint dwMaskByteCnt = 0;
            int k = 0;
            // qrInTmp holds the state to go back to before each recount and before writing; qrIn
            // is the one the counters move.
            QR_INFO_IN qrInTmp = pqrIn;
            QR_INFO_IN qrIn = qrInTmp;
            QR_INFO_OUT qrOut = pqrOut;
            // With more than one segment, only the selected segment is coded, and qrInTmp is reset
            // to start there.
            if (qrIn.SegmentTotal != 1)
            {
                dwRetCode = MCWSelectSegment(ref qrIn);
                if (dwRetCode != 0)
                {
                    return dwRetCode;
                }

                qrInTmp = qrIn;
            }

            // Length, data and mode are kept so later passes can put them back after the counters
            // have moved or replaced qrIn.
            uint dwSymbolSize = qrIn.CodeSize;
            byte[] lpbSrcCode = qrIn.Code;
            uint dwMode = qrIn.Mode;
            uint dwTmpType;
            // Unknown version: count with Type 1 so the counters get valid band widths. k records
            // that Type must go back to 0 before the version search.
            if (qrIn.Type == 0)
            {
                qrIn.Type = (dwTmpType = 1);
                k = 1;
            }
            else
            {
                dwTmpType = qrIn.Type;
            }

            // Mode 1 is numeric, 2 alphanumeric, 3 Kanji, 4 8-bit and 0 automatic; any other value
            // fails with 1. Fixed modes pass symbol type 0 because the look-ahead it sizes is used
            // only in auto mode.
            switch (qrIn.Mode)
            {
                case 1:
                    dwRetCode = MCWCheckBitCountSuuji(ref qrIn, ref dwTmpBitCount);
                    break;
                case 2:
                    dwRetCode = MCWCheckBitCountEisuuji(ref qrIn, ref dwTmpBitCount, 0);
                    break;
                case 4:
                    dwRetCode = MCWCheckBitCount8bit(ref qrIn, ref dwTmpBitCount, 0);
                    break;
                case 3:
                    dwRetCode = MCWCheckBitCountKanji(ref qrIn, ref dwTmpBitCount);
                    break;
                // Auto: count the mixed-mode coding, then count the same input as a single 8-bit
                // segment from qrInTmp. qrOutCheck is a blank output that counting never writes
                // to.
                case 0:
                    QR_INFO_IN qrInCheck = qrInTmp;
                    uint dwTmpBitCntCheck = 0;
                    uint dwRetCodeCheck = 0;
                    qrInCheck.Mode = 4;
                    qrInCheck.Type = qrIn.Type;
                    QR_INFO_OUT qrOutCheck;
                    qrOutCheck = new QR_INFO_OUT();

                    dwRetCode = MCWHandlingModeAuto(ref qrIn, ref qrOutCheck, ref dwTmpBitCount, (ushort)dwTmpType, ref dwMaskByteCnt, 0);
                    dwRetCodeCheck = MCWCheckBitCount8bit(ref qrInCheck, ref dwTmpBitCntCheck, 0);
                    // The 8-bit coding wins when it is shorter or the mixed count failed, and
                    // dwMode becomes 4 so the write phase uses it too. Example: 5 alphanumeric
                    // bytes at Type 1 count 41 bits mixed against 40 + 8 + 4 = 52 as bytes, so
                    // mixed is kept.
                    if (dwRetCodeCheck == 0)
                    {
                        if ((dwTmpBitCount > dwTmpBitCntCheck) || (dwRetCode != 0))
                        {
                            qrIn = qrInCheck;
                            dwTmpBitCount = dwTmpBitCntCheck;
                            dwRetCode = dwRetCodeCheck;
                            dwMode = 4;
                        }
                    }

                    break;
                default:
                    dwRetCode = 1;
                    break;
            }

            if (dwRetCode == 0)
            {
                if (k == 1)
                {
                    qrIn.Type = 0;
                    k = 0;
                }

                // 20 bits for the segment header, which the write phase fills from
                // SelectSegment_MakeShijisi.
                if (qrIn.SegmentTotal != 1)
                {
                    dwTmpBitCount += 20;
                }

                // 4 bits for the FNC1 mode indicator, written ahead of the data.
                if (qrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1)
                {
                    dwTmpBitCount += 4;
                }

                // Version search: the first version whose capacity at this Level holds the count.
                if (qrIn.Type == 0)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        if (qrIn.Model == 2)
                        {
                            if (dwTmpBitCount > _CodeWord.Get_CodeWordInstance().wCodeBitCntModel2[qrIn.Level - 1, j])
                            {
                                continue;
                            }

                            qrIn.Type = (uint)(j + 1);
                            // For Model 2, a version other than the one counted with can change
                            // the count-indicator widths, so the input is recounted from the saved
                            // state with the new version. If the new total differs from the one
                            // that chose it, the search restarts at version 1 (j = -1, then j++
                            // gives 0). It settles once the version found equals the one last
                            // counted with. Example: a numeric count that first fits version 10 is
                            // recounted with a 12-bit count field, 2 bits more, and searched
                            // again.
                            if (qrIn.Type != dwTmpType)
                            {
                                dwTmpType = qrIn.Type;
                                qrIn = qrInTmp;
                                qrIn.Type = dwTmpType;
                                uint dwBitCntTmp = dwTmpBitCount;
                                dwTmpBitCount = 0;
                                dwMode = qrIn.Mode;
                                qrIn.CodeSize = dwSymbolSize;
                                qrIn.Code = lpbSrcCode;
                                switch (qrIn.Mode)
                                {
                                    case 1:
                                        dwRetCode = MCWCheckBitCountSuuji(ref qrIn, ref dwTmpBitCount);
                                        break;
                                    case 2:
                                        dwRetCode = MCWCheckBitCountEisuuji(ref qrIn, ref dwTmpBitCount, 0);
                                        break;
                                    case 4:
                                        dwRetCode = MCWCheckBitCount8bit(ref qrIn, ref dwTmpBitCount, 0);
                                        break;
                                    case 3:
                                        dwRetCode = MCWCheckBitCountKanji(ref qrIn, ref dwTmpBitCount);
                                        break;
                                    case 0:
                                        QR_INFO_IN qrInCheck = qrInTmp;
                                        uint dwTmpBitCntCheck = 0;
                                        uint dwRetCodeCheck = 0;
                                        qrInCheck.Mode = 4;

                                        // Both the auto count and the 8-bit comparison need a
                                        // nonzero Type. If either is 0 here it gets dwTmpType for
                                        // the count, and k clears it again afterwards.
                                        dwTmpType = MCWSelectTypeTmp(ref qrIn);
                                        if ((qrIn.Type == 0) || (qrInCheck.Type == 0))
                                        {
                                            qrIn.Type = dwTmpType;
                                            qrInCheck.Type = dwTmpType;
                                            k = 1;
                                        }

                                        QR_INFO_OUT qrOutCheck;
                                        qrOutCheck = new QR_INFO_OUT();
                                        dwRetCode = MCWHandlingModeAuto(ref qrIn, ref qrOutCheck, ref dwTmpBitCount, (ushort)dwTmpType, ref dwMaskByteCnt, 0);
                                        dwRetCodeCheck = MCWCheckBitCount8bit(ref qrInCheck, ref dwTmpBitCntCheck, 0);
                                        if (dwRetCodeCheck == 0)
                                        {
                                            if ((dwTmpBitCount > dwTmpBitCntCheck) || (dwRetCode != 0))
                                            {
                                                qrIn = qrInCheck;
                                                dwTmpBitCount = dwTmpBitCntCheck;
                                                dwRetCode = dwRetCodeCheck;
                                                dwMode = 4;
                                            }
                                        }

                                        if (k == 1)
                                        {
                                            qrIn.Type = 0;
                                            qrInCheck.Type = 0;
                                            k = 0;
                                        }

                                        break;
                                    default:
                                        dwRetCode = 1;
                                        break;
                                }

                                if (dwRetCode != 0)
                                {
                                    return dwRetCode;
                                }

                                if (qrIn.SegmentTotal != 1)
                                {
                                    dwTmpBitCount += 20;
                                }

                                if (qrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1)
                                {
                                    dwTmpBitCount += 4;
                                }

                                // Totals that match confirm the version; otherwise the search
                                // starts again with the new total.
                                if (dwTmpBitCount != dwBitCntTmp)
                                {
                                    j = -1;
                                    continue;
                                }

                                qrIn.Type = (uint)(j + 1);
                                break;
                            }

                            qrIn.Type = (uint)(j + 1);
                            break;
                        }

                        // Model 1 has only versions 1–14; a count that fits none of them is
                        // QR_ERR_CODEWORD_COUNTOVER. The first fit is taken without a recount.
                        if (qrIn.Model == 1)
                        {
                            if (j > 13)
                            {
                                return (uint)QR_ERROR.QR_ERR_CODEWORD_COUNTOVER;
                            }

                            if (dwTmpBitCount > _CodeWord.Get_CodeWordInstance().wCodeBitCntModel1[qrIn.Level - 1, j])
                            {
                                continue;
                            }

                            qrIn.Type = (uint)(j + 1);
                            break;
                        }

                        // Reached on the first pass when Model is neither 1 nor 2.
                        return (uint)QRERROR.INVALID_PARAMETER;
                    }

                    // None of the 40 Model 2 versions holds the count.
                    if (qrIn.Type == 0)
                    {
                        return (uint)QR_ERROR.QR_ERR_CODEWORD_COUNTOVER;
                    }
                }
                else if (qrIn.Model == 2)
                {
                    // Fixed version: the count must fit that version's capacity at this Level, or
                    // the call fails with QR_ERR_CODEWORD_COUNTOVER.
                    if (dwTmpBitCount > _CodeWord.Get_CodeWordInstance().wCodeBitCntModel2[qrIn.Level - 1, qrIn.Type - 1])
                    {
                        return (uint)QR_ERROR.QR_ERR_CODEWORD_COUNTOVER;
                    }
                }
                else if (qrIn.Model == 1)
                {
                    if (dwTmpBitCount > _CodeWord.Get_CodeWordInstance().wCodeBitCntModel1[qrIn.Level - 1, qrIn.Type - 1])
                    {
                        return (uint)QR_ERROR.QR_ERR_CODEWORD_COUNTOVER;
                    }
                }
                else
                {
                    return (uint)QRERROR.INVALID_PARAMETER;
                }

                // dwType is reported even when the call only returns a buffer size.
                pqrOut.dwType = qrIn.Type;
                // Missing or undersized buffer: dwCodeWord becomes the full capacity in bytes,
                // rounded up, and the call returns 2 without writing anything. Example: a capacity
                // of 100 bits gives 12 with 4 left over, so 13 bytes.
                if ((pqrOut.lpbCodeWord == null) || ((pqrOut.dwCodeWord * 8) < dwTmpBitCount))
                {
                    uint dwCntBit_Tmp;
                    if (qrIn.Model == 1)
                    {
                        dwCntBit_Tmp = _CodeWord.Get_CodeWordInstance().wCodeBitCntModel1[qrIn.Level - 1, qrIn.Type - 1];
                    }
                    else
                    {
                        dwCntBit_Tmp = _CodeWord.Get_CodeWordInstance().wCodeBitCntModel2[qrIn.Level - 1, qrIn.Type - 1];
                    }

                    pqrOut.dwCodeWord = dwCntBit_Tmp / 8;
                    if ((dwCntBit_Tmp % 8) != 0)
                    {
                        pqrOut.dwCodeWord++;
                    }

                    dwRetCode = 2;
                }
                else
                {
                    // Write phase: restore the segment's start, length, data and the mode chosen
                    // while counting (4 if the 8-bit alternative won), and begin at bit 0 of
                    // pqrOut's current byte offset.
                    dwTmpType = qrIn.Type;
                    qrIn = qrInTmp;
                    qrIn.Type = dwTmpType;
                    qrIn.CodeSize = dwSymbolSize;
                    qrIn.Code = lpbSrcCode;
                    qrIn.Mode = dwMode;
                    qrOut = pqrOut;
                    dwMaskByteCnt = 0;
                    uint dwCode;
                    byte[] lpbCode;
                    uint dwCodePos;
                    // Segment header: the 20-bit value from SelectSegment_MakeShijisi, built from
                    // the caller's pqrIn, written from index 19 down.
                    if (qrIn.SegmentTotal != 1)
                    {
                        dwCode = 0;
                        lpbCode = qrOut.lpbCodeWord;
                        dwCodePos = qrOut.Dummy_lpbCodeWord_Offset;
                        CodeWord2.Get_CodeWord2Instance().SelectSegment_MakeShijisi(ref pqrIn, ref dwCode);
                        int i;
                        for (i = 19; i >= 0; i--)
                        {
                            if ((dwCode & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                            {
                                lpbCode[dwCodePos] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                            }

                            dwMaskByteCnt++;
                            if (dwMaskByteCnt > 7)
                            {
                                dwMaskByteCnt = 0;
                                dwCodePos++;
                            }
                        }

                        qrOut.Dummy_lpbCodeWord_Offset = dwCodePos;
                    }

                    // FNC1 indicator: the value 5 in 4 bits, placed before any mode data.
                    if (qrIn.Flags == _Common.Get_CommonInstance().QR_FLAG_FNC1)
                    {
                        lpbCode = qrOut.lpbCodeWord;
                        dwCodePos = qrOut.Dummy_lpbCodeWord_Offset;
                        dwCode = 5;
                        int i;
                        for (i = 3; i >= 0; i--)
                        {
                            if ((dwCode & _CodeWord.Get_CodeWordInstance().dwBitChangerMask[i]) != 0)
                            {
                                lpbCode[dwCodePos] |= (byte)_CodeWord.Get_CodeWordInstance().dwMaskByte[dwMaskByteCnt];
                            }

                            dwMaskByteCnt++;
                            if (dwMaskByteCnt > 7)
                            {
                                dwMaskByteCnt = 0;
                                dwCodePos++;
                            }
                        }

                        qrOut.Dummy_lpbCodeWord_Offset = dwCodePos;
                    }

                    // Data bits in the chosen mode. Auto mode replays the mode runs through the
                    // writers with dwCountOrMake 1, using the settled version for its look-ahead;
                    // dwBitCntLast is only a placeholder argument because writing does not count.
                    switch (qrIn.Mode)
                    {
                        case 1:
                            dwRetCode = MCWMakeBitSuuji(ref qrIn, ref qrOut, ref dwMaskByteCnt);
                            break;
                        case 2:
                            dwRetCode = MCWMakeBitEisuuji(ref qrIn, ref qrOut, 0, ref dwMaskByteCnt);
                            break;
                        case 4:
                            dwRetCode = MCWMakeBit8bit(ref qrIn, ref qrOut, 0, ref dwMaskByteCnt);
                            break;
                        case 3:
                            dwRetCode = MCWMakeBitKanji(ref qrIn, ref qrOut, ref dwMaskByteCnt);
                            break;
                        case 0:
                            dwTmpType = qrIn.Type;
                            uint dwBitCntLast = 0;

                            dwRetCode = MCWHandlingModeAuto(ref qrIn, ref qrOut, ref dwBitCntLast, (ushort)dwTmpType, ref dwMaskByteCnt, 1);
                            break;
                        default:
                            dwRetCode = 1;
                            break;
                    }

                    uint dwDiff;
                    byte[] lpbCodeWord = qrOut.lpbCodeWord;
                    uint dwDummy_lpbCodeWord_Offset = qrOut.Dummy_lpbCodeWord_Offset;
                    // Bits used are the bytes advanced past pqrOut's starting offset times 8, plus
                    // the bit position. dwDiff becomes the capacity left. Example: data ending 5
                    // bytes and 1 bit in, with a capacity of 152, leaves 152 - 41 = 111.
                    dwDiff = dwDummy_lpbCodeWord_Offset - pqrOut.Dummy_lpbCodeWord_Offset;
                    dwDiff = dwDiff * 8 + dwMaskByteCnt;
                    if (qrIn.Model == 1)
                    {
                        dwDiff = _CodeWord.Get_CodeWordInstance().wCodeBitCntModel1[qrIn.Level - 1, qrIn.Type - 1] - dwDiff;
                    }
                    else
                    {
                        dwDiff = _CodeWord.Get_CodeWordInstance().wCodeBitCntModel2[qrIn.Level - 1, qrIn.Type - 1] - dwDiff;
                    }

                    // With more than 4 bits free, 4 bits are skipped and left unset as the
                    // terminator. With 4 or fewer free, the remaining gap is left as is.
                    if (dwDiff > 4)
                    {
                        dwMaskByteCnt += 4;
                        dwDiff -= 4;
                        if (dwMaskByteCnt > 7)
                        {
                            dwMaskByteCnt -= 8;
                            ++dwDummy_lpbCodeWord_Offset;
                        }
                    }

                    // Fewer than 8 free bits leaves no room for a pad byte, so writing ends here.
                    if (dwDiff < 8)
                    {
                        dwRetCode = 0;
                    }
                    else
                    {
                        // Align before padding: Model 1 pads start at bit position 4 of a byte,
                        // and Model 2 pads start at bit 0. When the position is already past that
                        // point, it moves to the next byte.
                        if (qrIn.Model == 1)
                        {
                            if (dwMaskByteCnt > 4)
                            {
                                ++dwDummy_lpbCodeWord_Offset;
                            }

                            dwMaskByteCnt = 4;
                        }
                        else if (qrIn.Model == 2)
                        {
                            if (dwMaskByteCnt != 0)
                            {
                                ++dwDummy_lpbCodeWord_Offset;
                            }

                            dwMaskByteCnt = 0;
                        }

                        // The pad count is the free bits divided by 8. Model 1 writes 236 (0xEC)
                        // and 17 (0x11) straddling two bytes from bit 4, as 0x0E then 0xC0 and as
                        // 0x01 then 0x10. Example: 107 free bits give 13 pads: 236, 17, 236, and
                        // so on.
                        dwDiff /= 8;
                        if (qrIn.Model == 1)
                        {
                            int l;
                            for (l = 0; l < dwDiff; l++)
                            {
                                if ((l % 2) == 0)
                                {
                                    lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= 0xE;
                                    lpbCodeWord[dwDummy_lpbCodeWord_Offset + 1] |= 0xC0;
                                }
                                else
                                {
                                    lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= 0x1;
                                    lpbCodeWord[dwDummy_lpbCodeWord_Offset + 1] |= 0x10;
                                }

                                ++dwDummy_lpbCodeWord_Offset;
                            }
                        }
                        else
                        {
                            // Model 2 ORs the alternating pad bytes 236 and 17 (0x11) into whole
                            // bytes, one per free byte.
                            int l;
                            for (l = 0; l < dwDiff; l++)
                            {
                                if ((l % 2) == 0)
                                {
                                    lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= 236;
                                }
                                else
                                {
                                    lpbCodeWord[dwDummy_lpbCodeWord_Offset] |= 0x11;
                                }

                                ++dwDummy_lpbCodeWord_Offset;
                            }
                        }

                        dwRetCode = 0;
                    }
                }
            }

            return dwRetCode;
        }

        /// <summary>
        /// The shared instance returned by Get_CodeWordInstance, created once when the type
        /// initializes.
        /// </summary>
        static CodeWord CodeWordInstance = new CodeWord();
    }
}
