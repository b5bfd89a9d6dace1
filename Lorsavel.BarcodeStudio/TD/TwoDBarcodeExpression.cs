/*
 * Defines the enums and plain data structs for a two-dimensional barcode encoder: QR model,
 * encoding mode, mask pattern, error-correction level, error codes, segment-size bounds, and the
 * input and output records. No methods are declared here, so these types only carry values between
 * code that uses them.
 */
#pragma warning disable 1591
using System;

namespace Lorsavel.BarcodeStudio.TD
{
    #region enum

    public enum QR_MODEL
    {
        QR_MODEL_1 = 1,
        QR_MODEL_2 = 2,
        QR_MODEL_M = 3,
    }

    public enum QR_MODE
    {
        QR_MODE_AUTO = 0,
        QR_LEVEL_NUM = 1,
        QR_LEVEL_ALPHNUM = 2,
        QR_LEVEL_KANJI = 3,
        QR_LEVEL_8BIT = 4,
    }

    public enum QR_MASK
    {
        /// <summary>
        /// Auto uses 0xff, outside 0 to 7, so it cannot clash with a real pattern. Each pattern
        /// name spells its value in binary, as in QR_MASK_101 = 5.
        /// </summary>
        QR_MASK_AUTO = 0xff,
        QR_MASK_000 = 0,
        QR_MASK_001 = 1,
        QR_MASK_010 = 2,
        QR_MASK_011 = 3,
        QR_MASK_100 = 4,
        QR_MASK_101 = 5,
        QR_MASK_110 = 6,
        QR_MASK_111 = 7,
    }

    public enum QR_LEVEL
    {
        QR_LEVEL_L = 1,
        /// <summary>
        /// Only L has an explicit value, so M, Q and H take 2, 3 and 4 by implicit increment.
        /// </summary>
        QR_LEVEL_M,
        QR_LEVEL_Q,
        QR_LEVEL_H,
    }

    enum QR_ERROR
    {
        QR_ERR_SUCCESS = 0,
        QR_ERR_INVALID_PARAMETER = 1,
        QR_ERR_INSUFFICIENT_BUFFER = 2,
        QR_ERR_INVALID_MEMORY = 3,
        /// <summary>
        /// The hundreds digit gives the category. For example, 101 to 103 belong under
        /// QR_ERR_CODEWORD = 100, so dividing a detailed code by 100 gives its category base.
        /// </summary>
        QR_ERR_CODEWORD = 100,
        QR_ERR_RSCODE = 200,
        QR_ERR_MAPDATA = 300,
        QR_ERR_MASK = 400,
        QR_ERR_QRFORMAT = 500,
        QR_ERR_QRTYPE = 600,
        QR_ERR_CODEWORD_INVALIDCODE = 101,
        QR_ERR_CODEWORD_COUNTOVER = 102,
        QR_ERR_CODEWORD_COUNTLOW = 103,
        QR_ERR_MAPDATA_ERROR = 301,
        QR_ERR_MASK_PARAMETER = 401,
        QR_ERR_MASK_PTN = 402,
        QR_ERR_MASK_MSIZE = 403,
        QR_ERR_QRFORMAT_LEVEL = 501,
        QR_ERR_QRFORMAT_MASK = 502,
        QR_ERR_QRFORMAT_MODEL = 503,
    }


    enum SEGMENT_SIZE
    {
        SIZE_MIN = 1,
        SIZE_MAX = 99999,
    }

    enum QRTYPE_RT
    {
        QRTYPE_RT_ROW = 3,
        QRTYPE_RT_COL = 6,
    }
    #endregion

    #region struct

    struct QR_INFO_SEGMENT
    {
        /// <summary>
        /// Both fields are UInt16, so each holds 0 to 65535.
        /// </summary>
        internal UInt16 Offset;
        internal UInt16 Size;
    }

    struct QR_INFO_IN
    {
        public uint Flags;
        public uint Model;
        public uint Level;
        public uint Type;
        public uint Mode;
        public uint Mask;

        public uint Segment;
        public uint SegmentTotal;

        public Byte[] Code;

        public UInt32 Dummy_Code_Offset;

        public uint CodeSize;
    }

    struct QR_INFO_OUT
    {
        public uint dwType;
        public uint dwMask;

        public Byte[] lpbCodeWord;
        public uint dwCodeWord;

        public Byte[] lpbRsCode;
        public uint dwRsCode;

        /// <summary>
        /// This is a jagged array, so each row is a separate array that may be null or differ in
        /// length.
        /// </summary>
        public Byte[][] lpbQrSquare;
        public uint dwQrSquare;

        public UInt32 Dummy_lpbCodeWord_Offset;
    }

    #endregion

    enum TEXTCODES_INDEXT
    {
        ROW = 98,
        COLUMNS = 3
    }

    enum TEXT_SUB_MODE
    {
        /// <summary>
        /// Each value is the char's code, so ALPHA is 65 and PUNCT is 68.
        /// </summary>
        ALPHA = 'A',
        LOWER = 'B',
        MIXED = 'C',
        PUNCT = 'D'
    }

    enum TO_SUB
    {
        SUB_PL = 25,
        /// <summary>
        /// Several names share a value (27, 28 and 29). Enum.ToString on such a value may return
        /// any of those names, so the name cannot be recovered from the number.
        /// </summary>
        SUB_LL = 27,
        SUB_AS = 27,
        SUB_ML = 28,
        SUB_MIXED_AL = 28,
        SUB_PS = 29,
        SUB_PUNCT_AL = 29
    }
}
#pragma warning restore 1591
