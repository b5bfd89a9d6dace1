/*
 * Builds the PDF417 Macro control block for one segment of a message split over several symbols.
 * The block starts with the 928 codeword, then holds the zero-padded segment index in numeric
 * compaction and the file id in byte compaction. Optional fields follow, each introduced by 923
 * and a field number; all of them except the segment count are written only into segment 0. The
 * last segment also gets a 922 terminator. Codewords are gathered in a local buffer with a bounds
 * check on every write. The first failure returns its own error code; on success the block is
 * copied into the caller's array and its sizes are recorded in the segment control info.
 */
using System;
using System.Text;

namespace Lorsavel.BarcodeStudio.TD
{
    //**********************************************************************/
    // マクロクラス定義
    //**********************************************************************/
    class Macro
    {
        /// <summary>
        /// Shared encoder object that supplies the numeric, byte and text compaction routines every
        /// field goes through.
        /// </summary>
        private CodeWord_PDF417 codeword = CodeWord_PDF417.GetCodeWordInstance();
        /// <summary>
        /// Shared object that supplies the limits read throughout this class: MAX_CODEWORD_NUM, the
        /// ARR_* widths, SECONDS_MAX and POLY.
        /// </summary>
        private _Common_PDF417 _common = _Common_PDF417.Get_CommonInstance();
        /// <summary>
        /// Read only for LEN_TIMESTAMP, the length of the timestamp byte array allocated on each
        /// encode call.
        /// </summary>
        private _CALTETIXPdf417 _necpdf417 = _CALTETIXPdf417.Get_CALTETIXPdf417Instance();

        //#########################################################
        // コンストラクタ定義
        //#########################################################
        private Macro() { }

        //#########################################################
        // インスタンス取得
        //  MacroInstance ： インスタンス格納変数
        //#########################################################
        private static Macro MacroInstance = new Macro();
        /// <summary>
        /// Returns the one instance made by the static field initializer. The constructor is
        /// private, so every caller gets this same object. The object holds no per-call state:
        /// MacroPDF417Encode works only on locals and its ref arguments.
        /// </summary>
        internal static Macro GetMacroInstance()
        {
            // The same reference is returned on every call.
            return MacroInstance;
        }

        //#########################################################
        // PDF417マクロエンコード
        //  pInfoIn             : 入力情報
        //  pSegmentControlInfo : セグメント制御情報
        //  pnControlBlock      : 制御ブロック
        //  戻り値              ：0以外は異常終了    
        //#########################################################
        internal int MacroPDF417Encode( ref PDF417_INFO_IN pInfoIn,
                                        ref PDF417_SEGMENT_CONTROL_INFO pSegmentControlInfo,
                                        ref int[] pnControlBlock)
        {
            // Seed for the CRC register; ComputeChecksum shifts every input byte into this value,
            // so the seed must be all ones before the first call.
            uint usCRCcode = 65535u;
            // Serves both as the next write position in nCodeWordBuf and as the final codeword
            // count, so the 928 start codeword lands at index 0.
            int nCodeWordNum = 0;			                        // 現在のｺｰﾄﾞﾜｰﾄﾞ数
            // Receives the encoder's status after each call. Any nonzero value is replaced by a
            // field-specific error code, and the encoder's own code is not passed on.
            int nRetCode = 0;                                       // リターンコード
            int nTempNum = 0;				                        // 

            // Reused for every field, so each copy loop must read only the first nTempNum entries
            // the latest encoder call produced.
            int[] nTempBuf = null;                                  // テンポラリバッファ
            // Sized to MAX_CODEWORD_NUM, and every write into it is checked against that size
            // first.
            int[] nCodeWordBuf = null;                              // コードワードバッファ

            // Unix epoch base used to turn a local time into a count of seconds.
            DateTime dtime_1970 = new DateTime(1970, 1, 1);
            // Starts at DateTime's default value, the first moment of year 1. The parse branch
            // builds the input date by adding offsets to it.
            DateTime dtime_input = default(DateTime);
            // Captured once, so every AUTO timestamp field comes from the same instant.
            DateTime dtime = DateTime.Now;

            int temp_segment = 0;
            // Holds the decimal form of whichever number is being encoded: the segment index, the
            // segment count, the file size or the CRC.
            string temp_char_segment = "";
            // Collects the zero padding and then the segment index digits. It must start empty
            // because the padding guard measures its length.
            string temp_char_count = "";
            // Same role as temp_char_count, but for the segment count field.
            string temp_char_segcount = "";
            // Seconds since 1970 for the timestamp field, taken either from the clock or from the
            // parsed string.
            int temp_timestamp = 0;
            string temp_str_timestamp = "";
            // Decimal text of temp_timestamp, only set once the value has passed the SECONDS_MAX
            // check.
            string temp_char_timestamp = "";
            string year = "";
            string month = "";
            string day = "";
            string hour = "";
            string minute = "";
            string second = "";

            // inputdataのバイト数
            int nInputsize = 0;

            // Date parts from the local clock in the AUTO branch, or from the parsed string
            // otherwise.
            int nCreateYear = 0;
            int nCreateMonth = 0;
            int nCreateDay = 0;
            int nCreateHour = 0;
            int nCreateMinute = 0;
            int nCreateSecond = 0;

            // ﾃﾝﾎﾟﾗﾘﾊﾞｯﾌｧの初期化
            nCodeWordBuf = new int[_common.MAX_CODEWORD_NUM];
            // Each encoder call refills this scratch buffer; nTempNum says how many of its entries
            // are valid after that call.
            nTempBuf = new int[_common.MAX_CODEWORD_NUM];

            // マクロ制御情報の初期化
            pSegmentControlInfo.TimeStamp = new byte[_necpdf417.LEN_TIMESTAMP];

            // ｺﾝﾄﾛｰﾙﾌﾞﾛｯｸの確認
            if (pnControlBlock == null) return (int)PDF417ERROR_MACRO.MACRO_ININFO_PNCONTROLBLOCK_NULL;

            // マクロ情報の確認
            if (pInfoIn.MacroInfoIn.Use == false) return (int)PDF417ERROR_MACRO.MACRO_ININFO_USE;

            // マクロスタート
            nCodeWordBuf[nCodeWordNum++] = 928;

            // ０以上の場合
            if (pSegmentControlInfo.PDFMacroSegment >= 0 && pSegmentControlInfo.PDFMacroSegment <= 99998)
            {
                // セグメントID
                temp_segment = pSegmentControlInfo.PDFMacroSegment;
                // The range test above rules out a negative index, so this string holds only
                // digits, at most five of them for 99998.
                temp_char_segment = temp_segment.ToString();
                // Left-pads the index with zeros to ARR_SEGMENT_ID_MAX-1 digits. For example, with
                // a width of 5, segment 42 becomes "00042".
                for (int i = temp_char_segment.Length; i < _common.ARR_SEGMENT_ID_MAX - 1; i++)
                {
                    // Refuses to grow the padded string past ARR_SEGMENT_ID_MAX-1 characters. The
                    // loop adds exactly enough zeros to reach that width, so this test guards the
                    // bound and does not change the normal path.
                    if (_common.ARR_SEGMENT_ID_MAX - temp_char_count.Length - 1 < "0".Length) return (int)PDF417ERROR_MACRO.MACRO_STRNCAT;
                    temp_char_count += "0";
                }
                // If the number has more digits than the padded width allows, the method returns
                // -409 before anything is encoded.
                if (_common.ARR_SEGMENT_ID_MAX - temp_char_count.Length - 1 < temp_char_segment.Length) return (int)PDF417ERROR_MACRO.MACRO_STRNCAT;
                // With a width of five, index 7 becomes "0000" plus "7", giving "00007", so the
                // field always has a fixed digit count.
                temp_char_count += temp_char_segment;
                byte[] b_temp_char_count = Encoding.ASCII.GetBytes(temp_char_count);
                // Numeric compaction of exactly ARR_SEGMENT_ID_MAX-1 digits. nInputsize is passed
                // by ref to every encoder call in this method and is never reset between them.
                nRetCode = codeword.PDF417_Encode_Numeric(ref b_temp_char_count,
                                                            ref nInputsize,
                                                            _common.ARR_SEGMENT_ID_MAX - 1,
                                                            ref nTempBuf,
                                                            _common.MAX_CODEWORD_NUM,
                                                            ref nTempNum);												// リターンコード
                // The encoder's own status is dropped, and the caller sees only that the segment
                // index failed to encode.
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_SEGMENT_INDEX_ENCODE;			// エンコードエラー

                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    // Checked before each write, so a full buffer stops the method with an error
                    // instead of indexing past MAX_CODEWORD_NUM.
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        return (int)PDF417ERROR_MACRO.MACRO_SEGMENT_INDEX_OVERFLOW;
                    }
                }
            }
            else
            {
                // A negative index, or one above 99998, is rejected before any field is written.
                // 99998 is one below the largest segment count allowed, which fits the terminator
                // test index+1 == SegmentCount.
                return (int)PDF417ERROR_MACRO.MACRO_SEGMENTCONTROL_INFO_SEGMENT_INDEX;
            }

            // ファイルID
            if (pInfoIn.MacroInfoIn.FileID != null)
            {
                // The id is encoded in byte mode, so each character of the ASCII conversion
                // becomes one input byte.
                byte[] b_temp_char_count = Encoding.ASCII.GetBytes(pInfoIn.MacroInfoIn.FileID);
                // Encoding.ASCII writes one byte per character and replaces non-ASCII characters
                // with '?', so the FileID.Length passed here matches the byte array length.
                nRetCode = codeword.PDF417_Encode_Byte(ref b_temp_char_count,
                                                        ref nInputsize,
                                                        pInfoIn.MacroInfoIn.FileID.Length,
                                                        ref nTempBuf,
                                                        _common.MAX_CODEWORD_NUM,
                                                        ref nTempNum);												// リターンコード
                // On this and every later error return, the control block is left untouched, but
                // Optional and TimeStamp may already have been changed.
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_FILEID_ENCODE;			// エンコードエラー
                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        // A file id too long for the remaining space fails here. The codewords
                        // already gathered are discarded, because the copy to pnControlBlock
                        // happens only at the end.
                        return (int)PDF417ERROR_MACRO.MACRO_FILEID_OVERFLOW;
                    }
                }
            }
            else
            {
                // The file id is required for every segment; a null id stops encoding after the
                // segment index.
                return (int)PDF417ERROR_MACRO.MACRO_INFO_FILEID;
            }

            // ファイル名
            if (pSegmentControlInfo.PDFMacroSegment == 0 &&
                 pInfoIn.MacroInfoIn.FileName != null)
            {
                // A file name is written only into segment 0; later segments carry just the index,
                // the file id and any segment count field.
                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    // 923 marks the start of an optional field, and the next codeword picks which
                    // field it is: 0 file name, 1 segment count, 2 timestamp, 3 sender, 4
                    // addressee, 5 file size, 6 checksum.
                    nCodeWordBuf[nCodeWordNum++] = 923;
                }
                else
                {
                    // Optional is only ever added to in this method and never reset, so its value
                    // on return depends on what the caller stored in it before the call.
                    return (int)PDF417ERROR_MACRO.MACRO_923_OVERFLOW;
                }
                // Optional counts every codeword after the file id: the 923 marker, the field
                // number and the encoded payload.
                pSegmentControlInfo.Optional += 1;

                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    // Field number 0 selects the file name.
                    nCodeWordBuf[nCodeWordNum++] = 0;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_000_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                // FILENAME文字列作成
                byte[] b_pInfoIn_MacroInfoIn_FileName = Encoding.ASCII.GetBytes(pInfoIn.MacroInfoIn.FileName);
                // The file name goes through text compaction, unlike the file id, which uses byte
                // compaction.
                nRetCode = codeword.PDF417_Encode_Text(ref b_pInfoIn_MacroInfoIn_FileName,
                                                        ref nInputsize,
                                                        pInfoIn.MacroInfoIn.FileName.Length,
                                                        ref nTempBuf,
                                                        _common.MAX_CODEWORD_NUM,
                                                        ref nTempNum);											// リターンコード

                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_FILE_NAME_ENCODE;			// エンコードエラー

                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        return (int)PDF417ERROR_MACRO.MACRO_FILE_NAME_OVERFLOW;
                    }
                }
                // Adds only the payload codewords here; the marker and field number were counted
                // one at a time above.
                pSegmentControlInfo.Optional += nTempNum;
            }

            // セグメントカウント
            if (pInfoIn.MacroInfoIn.SegmentCountFlag)
            {
                // When the flag is set, the count must lie between 1 and 99999; zero or a larger
                // value stops encoding with an error.
                if (pInfoIn.MacroInfoIn.SegmentCount >= 1 && pInfoIn.MacroInfoIn.SegmentCount <= 99999)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        // Unlike the other optional fields, the segment count is written into
                        // every segment, not only segment 0.
                        nCodeWordBuf[nCodeWordNum++] = 923;
                    }
                    else
                    {
                        return (int)PDF417ERROR_MACRO.MACRO_923_OVERFLOW;
                    }
                    pSegmentControlInfo.Optional += 1;

                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        // Field number 1 selects the segment count.
                        nCodeWordBuf[nCodeWordNum++] = 1;
                    }
                    else
                    {
                        return (int)PDF417ERROR_MACRO.MACRO_001_OVERFLOW;
                    }
                    pSegmentControlInfo.Optional += 1;

                    // SEGMENTCOUNT文字列作成
                    temp_char_segment = pInfoIn.MacroInfoIn.SegmentCount.ToString();
                    // Padded to ARR_SEGMENT_COUNT_MAX-1 digits in the same way as the segment
                    // index.
                    for (int i = temp_char_segment.Length; i < _common.ARR_SEGMENT_COUNT_MAX - 1; i++)
                    {
                        if (_common.ARR_SEGMENT_COUNT_MAX - temp_char_segcount.Length - 1 < "0".Length) return (int)PDF417ERROR_MACRO.MACRO_STRNCAT;
                        // Adds one zero per missing digit. With a width of five and a count of 12,
                        // the loop runs three times, giving "000" and then "00012".
                        temp_char_segcount += "0";
                    }
                    // Fails if the digits would not fit the remaining width; after the padding
                    // loop they always fit exactly.
                    if (_common.ARR_SEGMENT_COUNT_MAX - temp_char_segcount.Length - 1 < temp_char_segment.Length) return (int)PDF417ERROR_MACRO.MACRO_STRNCAT;
                    temp_char_segcount += temp_char_segment;
                    byte[] b_temp_char_count = Encoding.ASCII.GetBytes(temp_char_segcount);
                    // Encoded at the fixed width ARR_SEGMENT_COUNT_MAX-1, so every segment's count
                    // field has the same size.
                    nRetCode = codeword.PDF417_Encode_Numeric(ref b_temp_char_count,
                                                                ref nInputsize,
                                                                _common.ARR_SEGMENT_COUNT_MAX - 1,
                                                                ref nTempBuf,
                                                                _common.MAX_CODEWORD_NUM,
                                                                ref nTempNum);													// リターンコード
                    if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_SEGMENT_COUNT_ENCODE;        // エンコードエラー

                    // コードワードにコピー
                    for (int i = 0; i < nTempNum; i++)
                    {
                        if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                        {
                            nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                        }
                        else
                        {
                            return (int)PDF417ERROR_MACRO.MACRO_SEGMENT_COUNT_OVERFLOW;
                        }
                    }
                    // Counts the encoded digits of the segment count toward the optional block
                    // size.
                    pSegmentControlInfo.Optional += nTempNum;
                }
                else
                {
                    // Reached only when SegmentCountFlag is set and the count is out of range.
                    // With the flag clear, this field is skipped.
                    return (int)PDF417ERROR_MACRO.MACRO_INFO_SEGMENT_COUNT;
                }
            }

            // タイムスタンプ
            if (pSegmentControlInfo.PDFMacroSegment == 0 &&
                 pInfoIn.MacroInfoIn.TimeStamp != null)
            {
                // Any non-null TimeStamp string turns this field on, but only for segment 0.
                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    nCodeWordBuf[nCodeWordNum++] = 923;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_923_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    // Field number 2 selects the timestamp.
                    nCodeWordBuf[nCodeWordNum++] = 2;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_002_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                // タイムスタンプ作成
                if (string.Compare(pInfoIn.MacroInfoIn.TimeStamp, "AUTO", false) == 0)
                {			// ｵｰﾄ
                    // 2038問題対応
                    TimeSpan span = dtime.ToUniversalTime() - dtime_1970;
                    // Seconds since 1970 in UTC. The value is truncated to int, and values above
                    // SECONDS_MAX are rejected further down.
                    temp_timestamp = (int)span.TotalSeconds;

                    // The date parts come from local time, while the seconds value above comes
                    // from the same instant converted to UTC.
                    nCreateYear = dtime.Year;
                    nCreateMonth = dtime.Month;
                    nCreateDay = dtime.Day;
                    nCreateHour = dtime.Hour;
                    nCreateMinute = dtime.Minute;
                    nCreateSecond = dtime.Second;

                    // ToString gives no leading zero, so month 3 is "3". The branches below add
                    // the zero by hand.
                    year = nCreateYear.ToString();
                    month = nCreateMonth.ToString();
                    day = nCreateDay.ToString();
                    hour = nCreateHour.ToString();
                    minute = nCreateMinute.ToString();
                    second = nCreateSecond.ToString();

                    // This assumes a four-digit year. Each later field is zero-padded to two
                    // digits, so 3 o'clock is written as "03".
                    pSegmentControlInfo.TimeStamp[0] = (byte)year[0];
                    pSegmentControlInfo.TimeStamp[1] = (byte)year[1];
                    pSegmentControlInfo.TimeStamp[2] = (byte)year[2];
                    pSegmentControlInfo.TimeStamp[3] = (byte)year[3];
                    pSegmentControlInfo.TimeStamp[4] = (byte)':';
                    // Month 3 writes '0' then '3' into positions 5 and 6; month 11 writes '1' and
                    // '1'. The other fields follow the same pattern at their own offsets.
                    if (nCreateMonth < 10)
                    {
                        pSegmentControlInfo.TimeStamp[5] = (byte)'0';
                        pSegmentControlInfo.TimeStamp[6] = (byte)month[0];
                    }
                    else
                    {
                        pSegmentControlInfo.TimeStamp[5] = (byte)month[0];
                        pSegmentControlInfo.TimeStamp[6] = (byte)month[1];
                    }
                    // The finished array has the form YYYY:MM:DD:hh:mm:ss, filling positions 0 to
                    // 18, so LEN_TIMESTAMP must be at least 19.
                    pSegmentControlInfo.TimeStamp[7] = (byte)':';
                    if (nCreateDay < 10)
                    {
                        pSegmentControlInfo.TimeStamp[8] = (byte)'0';
                        pSegmentControlInfo.TimeStamp[9] = (byte)day[0];
                    }
                    else
                    {
                        pSegmentControlInfo.TimeStamp[8] = (byte)day[0];
                        pSegmentControlInfo.TimeStamp[9] = (byte)day[1];
                    }
                    pSegmentControlInfo.TimeStamp[10] = (byte)':';
                    if (nCreateHour < 10)
                    {
                        pSegmentControlInfo.TimeStamp[11] = (byte)'0';
                        pSegmentControlInfo.TimeStamp[12] = (byte)hour[0];
                    }
                    else
                    {
                        pSegmentControlInfo.TimeStamp[11] = (byte)hour[0];
                        pSegmentControlInfo.TimeStamp[12] = (byte)hour[1];
                    }
                    pSegmentControlInfo.TimeStamp[13] = (byte)':';
                    if (nCreateMinute < 10)
                    {
                        pSegmentControlInfo.TimeStamp[14] = (byte)'0';
                        pSegmentControlInfo.TimeStamp[15] = (byte)minute[0];
                    }
                    else
                    {
                        pSegmentControlInfo.TimeStamp[14] = (byte)minute[0];
                        pSegmentControlInfo.TimeStamp[15] = (byte)minute[1];
                    }
                    pSegmentControlInfo.TimeStamp[16] = (byte)':';
                    if (nCreateSecond < 10)
                    {
                        pSegmentControlInfo.TimeStamp[17] = (byte)'0';
                        pSegmentControlInfo.TimeStamp[18] = (byte)second[0];
                    }
                    else
                    {
                        pSegmentControlInfo.TimeStamp[17] = (byte)second[0];
                        // Only this branch fills pSegmentControlInfo.TimeStamp. After a parsed
                        // timestamp, the array stays as it was allocated at the start of the
                        // method.
                        pSegmentControlInfo.TimeStamp[18] = (byte)second[1];
                    }
                }
                else
                {
                    // Input is read by fixed offsets as "YYYY?MM?DD?hh?mm?ss"; the separator
                    // characters are never checked. The string needs at least 19 characters, and
                    // each slice must parse as an integer or Convert throws.
                    temp_str_timestamp = String.Concat(pInfoIn.MacroInfoIn.TimeStamp[0],
                                                        pInfoIn.MacroInfoIn.TimeStamp[1],
                                                        pInfoIn.MacroInfoIn.TimeStamp[2],
                                                        pInfoIn.MacroInfoIn.TimeStamp[3]);
                    // Positions 4, 7, 10, 13 and 16 are skipped, because they hold separators
                    // between the two-digit fields.
                    year = String.Concat(pInfoIn.MacroInfoIn.TimeStamp[5],
                                            pInfoIn.MacroInfoIn.TimeStamp[6]);
                    month = String.Concat(pInfoIn.MacroInfoIn.TimeStamp[8],
                                            pInfoIn.MacroInfoIn.TimeStamp[9]);
                    day = String.Concat(pInfoIn.MacroInfoIn.TimeStamp[11],
                                            pInfoIn.MacroInfoIn.TimeStamp[12]);
                    hour = String.Concat(pInfoIn.MacroInfoIn.TimeStamp[14],
                                            pInfoIn.MacroInfoIn.TimeStamp[15]);
                    minute = String.Concat(pInfoIn.MacroInfoIn.TimeStamp[17],
                                            pInfoIn.MacroInfoIn.TimeStamp[18]);
                    // These names hold the fields shifted by one: the string in year is the month,
                    // month is the day, and so on. The assignments below keep that mapping.
                    nCreateYear = Convert.ToInt32(temp_str_timestamp);
                    nCreateMonth = Convert.ToInt32(year);
                    nCreateDay = Convert.ToInt32(month);
                    nCreateHour = Convert.ToInt32(day);
                    nCreateMinute = Convert.ToInt32(hour);
                    nCreateSecond = Convert.ToInt32(minute);
                    // 2038問題対応
                    dtime_input = dtime_input.AddYears(nCreateYear - 1);
                    dtime_input = dtime_input.AddMonths(nCreateMonth - 1);
                    // These adds carry over instead of failing. A day value of 31 in a 30-day
                    // month moves into the next month, and a minute value of 75 adds an hour and
                    // fifteen minutes.
                    dtime_input = dtime_input.AddDays(nCreateDay - 1);
                    dtime_input = dtime_input.AddHours(nCreateHour);
                    dtime_input = dtime_input.AddMinutes(nCreateMinute);
                    dtime_input = dtime_input.AddSeconds(nCreateSecond);
                    // The input is treated as local time and converted to UTC before counting
                    // seconds from 1970.
                    TimeSpan span2038 = dtime_input.ToUniversalTime() - DateTime.Parse("1970/01/01");
                    // The cast truncates fractional seconds toward zero.
                    temp_timestamp = (int)span2038.TotalSeconds;
                }
                // Timestamps past SECONDS_MAX fail with -441 instead of producing an out-of-range
                // value.
                if (temp_timestamp <= _common.SECONDS_MAX)
                {
                    // Written with no padding, so the digit count depends on the value.
                    temp_char_timestamp = temp_timestamp.ToString();
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_SECONDS_OVERFLOW;
                }

                // TIMESTAMP文字列作成
                byte[] b_temp_str_timestamp = Encoding.ASCII.GetBytes(temp_char_timestamp);
                // The seconds count goes through numeric compaction, like the segment fields.
                nRetCode = codeword.PDF417_Encode_Numeric(ref b_temp_str_timestamp,
                                                            ref nInputsize,
                                                            _common.ARR_TIME_STAMP_MAX - 1,
                                                            ref nTempBuf,
                                                            _common.MAX_CODEWORD_NUM,
                                                            ref nTempNum);												// リターンコード
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_TIME_STAMP_ENCODE;			// エンコードエラー

                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        // As with the other fields, a full buffer stops the method; the marker and
                        // field number are already counted in Optional at that point.
                        return (int)PDF417ERROR_MACRO.MACRO_TIME_STAMP_OVERFLOW;
                    }
                }
                // オプションブロックサイズ設定
                pSegmentControlInfo.Optional += nTempNum;
            }

            // センダー
            if (pSegmentControlInfo.PDFMacroSegment == 0 &&
                 pInfoIn.MacroInfoIn.Sender != null)
            {
                // The sender field follows the same pattern as the file name, with field number 3.
                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    nCodeWordBuf[nCodeWordNum++] = 923;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_923_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    // Field number 3 selects the sender.
                    nCodeWordBuf[nCodeWordNum++] = 3;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_003_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                // SENDER文字列作成
                byte[] b_pInfoIn_MacroInfoIn_Sender = Encoding.ASCII.GetBytes(pInfoIn.MacroInfoIn.Sender);
                // Text compaction of the ASCII bytes, using the string's character count as the
                // length.
                nRetCode = codeword.PDF417_Encode_Text(ref b_pInfoIn_MacroInfoIn_Sender,
                                                        ref nInputsize,
                                                        pInfoIn.MacroInfoIn.Sender.Length,
                                                        ref nTempBuf,
                                                        _common.MAX_CODEWORD_NUM,
                                                        ref nTempNum);												// リターンコード
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_SENDER_ENCODE;			// エンコードエラー

                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        // Running out of space while copying the sender payload ends the method
                        // with this field's own overflow code.
                        return (int)PDF417ERROR_MACRO.MACRO_SENDER_OVERFLOW;
                    }
                }
                // オプションブロックサイズ設定
                pSegmentControlInfo.Optional += nTempNum;
            }

            // アドレッサー
            if (pSegmentControlInfo.PDFMacroSegment == 0 &&
                 pInfoIn.MacroInfoIn.Addressee != null)
            {
                // The addressee field uses field number 4 and is written only into segment 0.
                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    nCodeWordBuf[nCodeWordNum++] = 923;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_923_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    // Field number 4 selects the addressee.
                    nCodeWordBuf[nCodeWordNum++] = 4;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_004_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                // ADDRESSEE文字列作成
                byte[] b_pInfoIn_MacroInfoIn_Addressee = Encoding.ASCII.GetBytes(pInfoIn.MacroInfoIn.Addressee);
                // Same text compaction call as for the sender, applied to the addressee bytes.
                nRetCode = codeword.PDF417_Encode_Text(ref b_pInfoIn_MacroInfoIn_Addressee,
                                                        ref nInputsize,
                                                        pInfoIn.MacroInfoIn.Addressee.Length,
                                                        ref nTempBuf,
                                                        _common.MAX_CODEWORD_NUM,
                                                        ref nTempNum);												// リターンコード
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_ADDRESSEE_ENCODE;			// エンコードエラー

                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        // This field's own overflow code, so the caller can tell which field ran
                        // out of space.
                        return (int)PDF417ERROR_MACRO.MACRO_ADDRESSEE_OVERFLOW;
                    }
                }
                // オプションブロックサイズ設定
                pSegmentControlInfo.Optional += nTempNum;
            }

            // ファイルサイズ
            if (pSegmentControlInfo.PDFMacroSegment == 0 &&
                 pInfoIn.MacroInfoIn.FileSize)
            {
                // FileSize is a flag. The value written is InputSize, the size of the whole input,
                // not the size of this segment.
                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    nCodeWordBuf[nCodeWordNum++] = 923;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_923_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    // Field number 5 selects the file size.
                    nCodeWordBuf[nCodeWordNum++] = 5;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_005_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                // FILESIZE文字列を作成
                temp_char_segment = pInfoIn.InputSize.ToString();
                byte[] b_temp_char_segment = Encoding.ASCII.GetBytes(temp_char_segment);
                // Unlike the index and count fields, the file size is not padded and is encoded at
                // its own decimal length.
                nRetCode = codeword.PDF417_Encode_Numeric(ref b_temp_char_segment,
                                                            ref nInputsize,
                                                            temp_char_segment.Length,
                                                            ref nTempBuf,
                                                            _common.MAX_CODEWORD_NUM,
                                                            ref nTempNum);												// リターンコード
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_FILESIZE_ENCODE;			// エンコードエラー

                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        // The file size payload could not fit in the buffer.
                        return (int)PDF417ERROR_MACRO.MACRO_FILESIZE_OVERFLOW;
                    }
                }
                // オプションブロックサイズ設定
                pSegmentControlInfo.Optional += nTempNum;
            }

            // チェックサム
            if (pSegmentControlInfo.PDFMacroSegment == 0 &&
                 pInfoIn.MacroInfoIn.CheckSum)
            {
                // The checksum covers the whole input and is written only into segment 0.
                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    nCodeWordBuf[nCodeWordNum++] = 923;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_923_OVERFLOW;
                }
                pSegmentControlInfo.Optional += 1;

                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    // Field number 6 selects the checksum.
                    nCodeWordBuf[nCodeWordNum++] = 6;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_006_OVERFLOW;
                }

                pSegmentControlInfo.Optional += 1;

                // チェックサム作成
                nRetCode = ComputeChecksum(ref pInfoIn.InputData, (int)pInfoIn.InputSize, ref usCRCcode);
                // ComputeChecksum reads the first InputSize bytes of InputData into usCRCcode.
                // That register holds its initial seed at this point, because this is the only
                // place in the method that updates it.
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_CHECKSUM_COMPUTE;	// チェックサムエラー

                // チェックサム文字列作成
                temp_char_segment = ((int)usCRCcode).ToString();
                // The register is written as decimal text and numeric-compacted at its own length;
                // a register value of 4660 becomes the four digits "4660".
                byte[] b_temp_char_segment = Encoding.ASCII.GetBytes(temp_char_segment);
                nRetCode = codeword.PDF417_Encode_Numeric(ref b_temp_char_segment,
                                                            ref nInputsize,
                                                            temp_char_segment.Length,
                                                            ref nTempBuf,
                                                            _common.MAX_CODEWORD_NUM,
                                                            ref nTempNum);												// リターンコード
                if (nRetCode != 0) return (int)PDF417ERROR_MACRO.MACRO_CHECKSUM_ENCODE;		// エンコードエラー

                // コードワードにコピー
                for (int i = 0; i < nTempNum; i++)
                {
                    if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                    {
                        nCodeWordBuf[nCodeWordNum++] = nTempBuf[i];
                    }
                    else
                    {
                        // The checksum payload did not fit. CheckSum in the control info is not
                        // updated on this path.
                        return (int)PDF417ERROR_MACRO.MACRO_CHECKSUM_OVERFLOW;
                    }
                }
                // オプションブロックサイズ設定
                pSegmentControlInfo.Optional += nTempNum;
                // The CRC is also handed back to the caller through the segment control info.
                pSegmentControlInfo.CheckSum = (int)usCRCcode;
            }

            // マクロ・ターミネータ
            if (pSegmentControlInfo.PDFMacroSegment + 1 == pInfoIn.MacroInfoIn.SegmentCount)
            {
                // A terminator is added only to the last segment: with SegmentCount 3, index 2
                // gives 2+1 == 3 and gets 922. SegmentCount is read here even when
                // SegmentCountFlag is false.
                if (nCodeWordNum < _common.MAX_CODEWORD_NUM)
                {
                    nCodeWordBuf[nCodeWordNum++] = 922;
                }
                else
                {
                    return (int)PDF417ERROR_MACRO.MACRO_922_OVERFLOW;
                }
            }

            // コピー
            if (nCodeWordNum <= _common.MAX_CODEWORD_NUM)
            {
                // Only the used codewords are copied. The caller's array must hold at least
                // nCodeWordNum entries, or Array.Copy throws.
                Array.Copy(nCodeWordBuf, pnControlBlock, nCodeWordNum);
                // マクロブロックサイズ設定
                pSegmentControlInfo.MacroSize = nCodeWordNum;
            }
            else
            {
                // MacroSize is recorded on this path too, before the error is returned.
                pSegmentControlInfo.MacroSize = nCodeWordNum;
                return (int)PDF417ERROR_MACRO.MACRO_INSUFFICIENT_BUFFER;
            }

            // Zero means success. MacroSize then counts every codeword placed in the block, from
            // the 928 start to any 922 terminator.
            return 0;
        }

        //#########################################################
        // チェックサム算出処理
        //  pucInputData    ： 入力データ
        //  nInputSize      ： 入力データサイズ
        //  pusCRCcode      ： ＣＲＣコード
        //  戻り値          ：0以外は異常終了
        //#########################################################
        internal int ComputeChecksum(ref byte[] pucInputData, int nInputSize, ref uint pusCRCcode)
        {
            // Passes every byte through UpdateCode, then augments the register once, so the result
            // depends on calling the two in that order.
            int Index = 0;

            // Reads the first nInputSize bytes; the array must be at least that long.
            for (Index = 0; Index < nInputSize; Index++)
            {
                // Each byte is widened to uint for UpdateCode, which reads only its low eight bits
                // through the bit mask.
                int nReturnCd = UpdateCode(pucInputData[Index], ref pusCRCcode);
                if (nReturnCd != 0)
                {
                    return (int)PDF417ERROR_MACRO.MACRO_CHECKSUM_UPDATACODE;
                }
            }

            // Runs once, after the last data byte, and never between bytes.
            int ret = AugmentForCRC(ref pusCRCcode);
            if (ret != 0)
            {
                return (int)PDF417ERROR_MACRO.MACRO_CHECKSUM_AUGMENT;
            }

            // On success, pusCRCcode holds the finished checksum, and the caller reads it from
            // there.
            return 0;
        }

        //#########################################################
        // アルゴリズム更新処理
        //  ucInputData ： 入力データ
        //  pusCRCcode  ： ＣＲＣコード
        //  戻り値      ：0は正常, 1以降は異常終了
        //#########################################################
        internal int UpdateCode(uint ucInputData, ref uint pusCRCcode)
        {
            uint Flag = 0u; // フラグ
            // Starts at the top bit of the byte and moves right, so bits enter the register from
            // most significant to least.
            uint inputBitMask = 128u;
            int bit = 0; // ビット

            // Shifts the byte into the register most significant bit first. The bit that drops out
            // of position 15 decides whether POLY is XORed in.
            for (bit = 0; bit < 8; bit++)
            {
                // Bit 15 is saved before the shift pushes it out of the low sixteen bits.
                if ((pusCRCcode & 0x8000) != 0) Flag = 1u;
                else Flag = 0u;

                // The shift carries bit 15 into bit 16, and POLY (0x11021) has that bit too, so the
                // XOR clears it again and the register keeps to 16 bits.
                pusCRCcode = pusCRCcode << 1;
                // After the shift, bit 0 is free and takes the current input bit. From register 0
                // with input byte 0x01, seven zero bits give 0, and the last bit gives 0x0001 with
                // no XOR.
                if ((ucInputData & inputBitMask) != 0) pusCRCcode = pusCRCcode + 1;

                // The XOR with POLY happens only when the saved top bit was 1. A register that
                // never reaches bit 15 just shifts.
                if (Flag != 0) pusCRCcode = pusCRCcode ^ _common.POLY;
                // Moves to the next lower input bit. After eight steps the mask is zero and the
                // loop ends.
                inputBitMask >>= 1;
            }

            // Always returns 0 in the code shown.
            return 0;
        }

        //#########################################################
        // アルゴリズム更新処理
        //  pusCRCcode  ： ＣＲＣコード
        //  戻り値      ：0以外は異常終了
        //#########################################################
        internal int AugmentForCRC(ref uint pusCRCcode)
        {
            // Same shift-and-XOR step as UpdateCode, but with no input bit added, so each pass
            // feeds in a zero.
            uint Flag = 0u; // フラグ
            int bit = 0; // ビット

            // Feeds sixteen zero bits through the register so that the last data byte fully
            // affects the result.
            for (bit = 0; bit < 16; bit++)
            {
                // Saves bit 15 before the shift, as UpdateCode does.
                if ((pusCRCcode & 0x8000) != 0) Flag = 1u;
                else Flag = 0u;

                // Register 0x0001 reaches 0x8000 after fifteen shifts; the sixteenth shift then
                // has its flag set, so POLY is XORed in on that last step.
                pusCRCcode = pusCRCcode << 1;
                if (Flag != 0) pusCRCcode = pusCRCcode ^ _common.POLY;
            }

            // Always returns 0 in the code shown.
            return 0;
        }

    }
}
