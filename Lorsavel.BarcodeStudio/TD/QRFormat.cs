/*
 * Builds the 15-bit QR format word from the error-correction level and mask pattern. It writes the
 * word twice around the finder areas, plus one fixed dark module. AddQRFormatInfo validates its
 * inputs and runs after masking, while Mask calls PutFormat directly on trial grids. Modules are
 * written as 3 for dark and 2 for light, so masking leaves them alone.
 */
namespace Lorsavel.BarcodeStudio.TD
{
    //**********************************************************************/
    // QRクラス定義(形式情報に関するもの)
    //**********************************************************************/
    class QRFormat
    {
        internal const uint QR_ERR_QRFORMAT_LEVEL = 501;
        internal const uint QR_ERR_QRFORMAT_MASK = 502;
        internal const uint QR_ERR_QRFORMAT_MODEL = 503;

        // 誤り訂正レベル L,M,Q,H の指示子
        private static readonly uint[] LevelBits = { 1, 0, 3, 2 };

        private QRFormat() { }

        private static QRFormat QRFormatInstance = new QRFormat();
        internal static QRFormat Get_QRFormatInstance()
        {
            return QRFormatInstance;
        }

        //#########################################################
        // 形式情報追加処理 (マスク処理の後)
        //  pqrIn       ： 入力情報
        //  pqrOut      ： 出力情報 (dwMask にマスクパターン)
        //  戻り値      ：0以外は異常終了
        //#########################################################
        internal uint AddQRFormatInfo(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut)
        {
            if (pqrIn.Model != 2u)
            {
                return QR_ERR_QRFORMAT_MODEL;
            }
            if (pqrIn.Level < 1 || pqrIn.Level > 4)
            {
                return QR_ERR_QRFORMAT_LEVEL;
            }
            if (pqrOut.dwMask > 7)
            {
                return QR_ERR_QRFORMAT_MASK;
            }
            PutFormat(pqrOut.lpbQrSquare, pqrIn.Level, pqrOut.dwMask);
            return 0;
        }

        //#########################################################
        // 形式情報を2か所に書き込む (暗は 3、明は 2)
        //  square      ： モジュール [x][y]
        //#########################################################
        internal void PutFormat(byte[][] square, uint level, uint mask)
        {
            int side = square.Length;
            // Levels 1 to 4 index LevelBits; any other level falls outside the array. Level 2 with
            // mask 5 gives data = (0 << 3) | 5 = 5.
            uint data = (LevelBits[level - 1] << 3) | mask;
            // BCH(15,5): the remainder by x^10+x^8+x^5+x^4+x^2+x+1, then the mask 101010000010010.
            uint rem = data << 10;
            // This is long division over bits 14 down to 10. For data 5, rem = 0x1400 has bit 12
            // set; XOR with 0x537<<2 leaves 0xDC, and no bit from 14 to 10 remains set.
            for (int bit = 14; bit >= 10; bit--)
            {
                if ((rem & (1u << bit)) != 0)
                {
                    rem ^= 0x537u << (bit - 10);
                }
            }
            // Continuing the example, (0x1400 | 0xDC) ^ 0x5412 gives the word 0x40CE.
            uint word = ((data << 10) | rem) ^ 0x5412;
            for (int k = 0; k < 15; k++)
            {
                // Bits of the word are placed least significant first.
                byte module = (byte)((word >> k & 1) != 0 ? 3 : 2);
                // First copy around the top-left finder.
                if (k < 6)
                {
                    square[8][k] = module;
                }
                else if (k < 8)
                {
                    // Bits 6 and 7 step over y = 6 and land at y = 7 and 8.
                    square[8][k + 1] = module;
                }
                else if (k == 8)
                {
                    square[7][8] = module;
                }
                else
                {
                    // Bits 9 to 14 go to x = 5 down to x = 0, along y = 8.
                    square[14 - k][8] = module;
                }
                // Second copy under the top-right and beside the bottom-left finders.
                if (k < 8)
                {
                    // Bits 0 to 7 of the second copy run from x = side-1 down to side-8; bits 8 to
                    // 14 then fill y = side-7 to side-1.
                    square[side - 1 - k][8] = module;
                }
                else
                {
                    square[8][side - 15 + k] = module;
                }
            }
            // This module is always dark, at x 8 and y side-8. For a 21-module side that is
            // [8][13].
            square[8][side - 8] = 3;
        }
    }
}
