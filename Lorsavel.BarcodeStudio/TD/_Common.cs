/*
 * Shared QR constants: return codes, header bit sizes, internal mode numbers and the module values
 * that masking and format placement rely on. TypeToSide converts a type number into the side
 * length of the grid.
 */
namespace Lorsavel.BarcodeStudio.TD
{
    //**********************************************************************/
    // QRエンジン共通の定数と関数
    //**********************************************************************/
    class _Common
    {
        // 関数の戻り値
        internal const uint QR_RET_SUCCESS = 0;
        internal const uint QR_RET_ERROR = 1;
        internal const uint QR_RET_OK = 2;
        internal const uint QR_FALSE = 0;

        // ビット数 (構造的連接ヘッダ: モード4 + 位置4 + 総数4 + パリティ8)
        internal const uint QR_BITSIZE_STRUCTURE_HEADER = 20;
        internal const uint QR_BITSIZE_MODE = 4;

        // 型番 0 は自動
        internal const uint QR_TYPE_AUTO = 0;

        // 内部のモード番号 (QR_MODE と同じ値)
        internal const uint QR_MODE_AUTO = 0;
        /// <summary>
        /// QR_MODE_STRUCTURE below also equals 3, but it is a mode indicator rather than one of
        /// these internal numbers, so it coincides with QR_MODE_KANJI only in value.
        /// </summary>
        internal const uint QR_MODE_SUUJI = 1;
        internal const uint QR_MODE_EISUUJI = 2;
        internal const uint QR_MODE_KANJI = 3;
        internal const uint QR_MODE_BIN = 4;
        // 構造的連接のモード指示子 0011
        internal const uint QR_MODE_STRUCTURE = 3;

        // QR_INFO_IN.Flags の FNC1 ビット
        internal readonly uint QR_FLAG_FNC1 = 0x01;

        /// <summary>
        /// The constructor is private, so the only instance is the one Get_CommonInstance returns.
        /// QR_FLAG_FNC1 is an instance field and can be read only through it.
        /// </summary>
        private _Common() { }

        private static _Common CommonInstance = new _Common();
        internal static _Common Get_CommonInstance()
        {
            return CommonInstance;
        }

        //#########################################################
        // 型番から1辺のモジュール数を求める
        //#########################################################
        internal uint TypeToSide(uint type)
        {
            // Each type step adds four modules to 17. Type 1 gives 21, type 40 gives 177, and 0
            // gives 17.
            return 17 + 4 * type;
        }
    }

    //**********************************************************************/
    // 分割の定数
    //**********************************************************************/
    static class _Define
    {
        internal const int QR_SEGMENT_MAX = 16;
        internal const int QR_NUMERIC_SEGMENT_MIN = 3;
        internal const int QR_ALPHANUMERIC_SEGMENT_MIN = 2;
    }

    //**********************************************************************/
    // 分割のエラーコード
    //**********************************************************************/
    static class _Err
    {
        // 指定の型番に入らない
        internal const uint QR_ERR_TOO_SMALL = 102;
        // 文字数より分割数が多い
        internal const uint QR_ERR_TOO_LARGE = 103;
    }

    enum QRERROR : uint
    {
        SUCCESS = 0,
        INVALID_PARAMETER = 1,
        CODEWORD_LENGTH_RESET = 2,
        NO_ALLOCATE_MEMORY = 3,
    }

    enum RSCODE : uint
    {
        SUCCESS = 0,
        NO_ALLOCATE_MEMORY = 3,
    }

    // モジュールの値: 2 は明の機能モジュール、3 は暗の機能モジュール
    enum QRINDICATE : byte
    {
        /// <summary>
        /// Mask.Apply flips only values 0 and 1, and Penalty counts 1 and 3 as dark. QRFormat
        /// writes 2 and 3 so that masking passes over them.
        /// </summary>
        QR_ON = 0x00,
        QR_OFF = 0x01,
        QR_FORMAT_ON = 0x02,
        QR_TYPE_ON = 0x03,
    }

    enum QR_TYPE : uint
    {
        TYPE_AUTO = 0,
    }
}
