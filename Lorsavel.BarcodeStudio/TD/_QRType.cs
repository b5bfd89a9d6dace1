/*
 * Precomputes the 18-bit type information words for types 7 to 40 in a table indexed by type
 * number. Entries 0 to 6 stay 0.
 */
namespace Lorsavel.BarcodeStudio.TD
{
    //**********************************************************************/
    // 型番情報のテーブル
    //**********************************************************************/
    class _QRType
    {
        // 型番 7～40 の型番情報 (型番 << 12 と BCH(18,6) の剰余)
        internal readonly uint[] dwQrTypeBits = new uint[41];

        private _QRType()
        {
            for (uint type = 7; type <= 40; type++)
            {
                uint rem = type << 12;
                for (int bit = 17; bit >= 12; bit--)
                {
                    if ((rem & (1u << bit)) != 0)
                    {
                        // For type 7, 0x7000 has bit 14 set. XOR with 0x1F25<<2 leaves 0xC94, so
                        // the stored entry is 0x7C94.
                        rem ^= 0x1F25u << (bit - 12);
                    }
                }
                dwQrTypeBits[type] = (type << 12) | rem;
            }
        }

        private static _QRType QRTypeInstance = new _QRType();
        internal static _QRType Get_QRTypeInstance()
        {
            return QRTypeInstance;
        }
    }
}
