/*
 * Holds the Reed-Solomon data for the QR engine in one shared instance. It contains the Model 2
 * block-division table, empty Model 1 counterparts, GF(256) log and antilog tables, and generator
 * polynomials stored as exponents. The constructor fills the field tables before the generators,
 * because the generator build multiplies through them; the block table comes from its initializer.
 * Model 2 entries are read as pRSBD_MDL2[level row, type - 1], with rows L, M, Q, H and 40
 * columns.
 */
namespace Lorsavel.BarcodeStudio.TD
{
    //**********************************************************************/
    // リードソロモン符号用のテーブル
    //**********************************************************************/
    class _RSCode
    {
        // ブロック分割 [誤り訂正レベル L,M,Q,H][型番 1～40]
        internal readonly RSBLOCKDEVIDE[,] pRSBD_MDL2 = {
			{
				new RSBLOCKDEVIDE(1, 26, 19, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 44, 34, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 70, 55, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 100, 80, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 134, 108, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 86, 68, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 98, 78, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 121, 97, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 146, 116, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 86, 68, 2, 87, 69),
				new RSBLOCKDEVIDE(4, 101, 81, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 116, 92, 2, 117, 93),
				new RSBLOCKDEVIDE(4, 133, 107, 0, 0, 0),
				new RSBLOCKDEVIDE(3, 145, 115, 1, 146, 116),
				new RSBLOCKDEVIDE(5, 109, 87, 1, 110, 88),
				new RSBLOCKDEVIDE(5, 122, 98, 1, 123, 99),
				new RSBLOCKDEVIDE(1, 135, 107, 5, 136, 108),
				new RSBLOCKDEVIDE(5, 150, 120, 1, 151, 121),
				new RSBLOCKDEVIDE(3, 141, 113, 4, 142, 114),
				new RSBLOCKDEVIDE(3, 135, 107, 5, 136, 108),
				new RSBLOCKDEVIDE(4, 144, 116, 4, 145, 117),
				new RSBLOCKDEVIDE(2, 139, 111, 7, 140, 112),
				new RSBLOCKDEVIDE(4, 151, 121, 5, 152, 122),
				new RSBLOCKDEVIDE(6, 147, 117, 4, 148, 118),
				new RSBLOCKDEVIDE(8, 132, 106, 4, 133, 107),
				new RSBLOCKDEVIDE(10, 142, 114, 2, 143, 115),
				new RSBLOCKDEVIDE(8, 152, 122, 4, 153, 123),
				new RSBLOCKDEVIDE(3, 147, 117, 10, 148, 118),
				new RSBLOCKDEVIDE(7, 146, 116, 7, 147, 117),
				new RSBLOCKDEVIDE(5, 145, 115, 10, 146, 116),
				new RSBLOCKDEVIDE(13, 145, 115, 3, 146, 116),
				new RSBLOCKDEVIDE(17, 145, 115, 0, 0, 0),
				new RSBLOCKDEVIDE(17, 145, 115, 1, 146, 116),
				new RSBLOCKDEVIDE(13, 145, 115, 6, 146, 116),
				new RSBLOCKDEVIDE(12, 151, 121, 7, 152, 122),
				new RSBLOCKDEVIDE(6, 151, 121, 14, 152, 122),
				new RSBLOCKDEVIDE(17, 152, 122, 4, 153, 123),
				new RSBLOCKDEVIDE(4, 152, 122, 18, 153, 123),
				new RSBLOCKDEVIDE(20, 147, 117, 4, 148, 118),
				new RSBLOCKDEVIDE(19, 148, 118, 6, 149, 119),
			},
			{
				new RSBLOCKDEVIDE(1, 26, 16, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 44, 28, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 70, 44, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 50, 32, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 67, 43, 0, 0, 0),
				new RSBLOCKDEVIDE(4, 43, 27, 0, 0, 0),
				new RSBLOCKDEVIDE(4, 49, 31, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 60, 38, 2, 61, 39),
				new RSBLOCKDEVIDE(3, 58, 36, 2, 59, 37),
				new RSBLOCKDEVIDE(4, 69, 43, 1, 70, 44),
				new RSBLOCKDEVIDE(1, 80, 50, 4, 81, 51),
				new RSBLOCKDEVIDE(6, 58, 36, 2, 59, 37),
				new RSBLOCKDEVIDE(8, 59, 37, 1, 60, 38),
				new RSBLOCKDEVIDE(4, 64, 40, 5, 65, 41),
				new RSBLOCKDEVIDE(5, 65, 41, 5, 66, 42),
				new RSBLOCKDEVIDE(7, 73, 45, 3, 74, 46),
				new RSBLOCKDEVIDE(10, 74, 46, 1, 75, 47),
				new RSBLOCKDEVIDE(9, 69, 43, 4, 70, 44),
				new RSBLOCKDEVIDE(3, 70, 44, 11, 71, 45),
				new RSBLOCKDEVIDE(3, 67, 41, 13, 68, 42),
				new RSBLOCKDEVIDE(17, 68, 42, 0, 0, 0),
				new RSBLOCKDEVIDE(17, 74, 46, 0, 0, 0),
				new RSBLOCKDEVIDE(4, 75, 47, 14, 76, 48),
				new RSBLOCKDEVIDE(6, 73, 45, 14, 74, 46),
				new RSBLOCKDEVIDE(8, 75, 47, 13, 76, 48),
				new RSBLOCKDEVIDE(19, 74, 46, 4, 75, 47),
				new RSBLOCKDEVIDE(22, 73, 45, 3, 74, 46),
				new RSBLOCKDEVIDE(3, 73, 45, 23, 74, 46),
				new RSBLOCKDEVIDE(21, 73, 45, 7, 74, 46),
				new RSBLOCKDEVIDE(19, 75, 47, 10, 76, 48),
				new RSBLOCKDEVIDE(2, 74, 46, 29, 75, 47),
				new RSBLOCKDEVIDE(10, 74, 46, 23, 75, 47),
				new RSBLOCKDEVIDE(14, 74, 46, 21, 75, 47),
				new RSBLOCKDEVIDE(14, 74, 46, 23, 75, 47),
				new RSBLOCKDEVIDE(12, 75, 47, 26, 76, 48),
				new RSBLOCKDEVIDE(6, 75, 47, 34, 76, 48),
				new RSBLOCKDEVIDE(29, 74, 46, 14, 75, 47),
				new RSBLOCKDEVIDE(13, 74, 46, 32, 75, 47),
				new RSBLOCKDEVIDE(40, 75, 47, 7, 76, 48),
				new RSBLOCKDEVIDE(18, 75, 47, 31, 76, 48),
			},
			{
				new RSBLOCKDEVIDE(1, 26, 13, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 44, 22, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 35, 17, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 50, 24, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 33, 15, 2, 34, 16),
				new RSBLOCKDEVIDE(4, 43, 19, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 32, 14, 4, 33, 15),
				new RSBLOCKDEVIDE(4, 40, 18, 2, 41, 19),
				new RSBLOCKDEVIDE(4, 36, 16, 4, 37, 17),
				new RSBLOCKDEVIDE(6, 43, 19, 2, 44, 20),
				new RSBLOCKDEVIDE(4, 50, 22, 4, 51, 23),
				new RSBLOCKDEVIDE(4, 46, 20, 6, 47, 21),
				new RSBLOCKDEVIDE(8, 44, 20, 4, 45, 21),
				new RSBLOCKDEVIDE(11, 36, 16, 5, 37, 17),
				new RSBLOCKDEVIDE(5, 54, 24, 7, 55, 25),
				new RSBLOCKDEVIDE(15, 43, 19, 2, 44, 20),
				new RSBLOCKDEVIDE(1, 50, 22, 15, 51, 23),
				new RSBLOCKDEVIDE(17, 50, 22, 1, 51, 23),
				new RSBLOCKDEVIDE(17, 47, 21, 4, 48, 22),
				new RSBLOCKDEVIDE(15, 54, 24, 5, 55, 25),
				new RSBLOCKDEVIDE(17, 50, 22, 6, 51, 23),
				new RSBLOCKDEVIDE(7, 54, 24, 16, 55, 25),
				new RSBLOCKDEVIDE(11, 54, 24, 14, 55, 25),
				new RSBLOCKDEVIDE(11, 54, 24, 16, 55, 25),
				new RSBLOCKDEVIDE(7, 54, 24, 22, 55, 25),
				new RSBLOCKDEVIDE(28, 50, 22, 6, 51, 23),
				new RSBLOCKDEVIDE(8, 53, 23, 26, 54, 24),
				new RSBLOCKDEVIDE(4, 54, 24, 31, 55, 25),
				new RSBLOCKDEVIDE(1, 53, 23, 37, 54, 24),
				new RSBLOCKDEVIDE(15, 54, 24, 25, 55, 25),
				new RSBLOCKDEVIDE(42, 54, 24, 1, 55, 25),
				new RSBLOCKDEVIDE(10, 54, 24, 35, 55, 25),
				new RSBLOCKDEVIDE(29, 54, 24, 19, 55, 25),
				new RSBLOCKDEVIDE(44, 54, 24, 7, 55, 25),
				new RSBLOCKDEVIDE(39, 54, 24, 14, 55, 25),
				new RSBLOCKDEVIDE(46, 54, 24, 10, 55, 25),
				new RSBLOCKDEVIDE(49, 54, 24, 10, 55, 25),
				new RSBLOCKDEVIDE(48, 54, 24, 14, 55, 25),
				new RSBLOCKDEVIDE(43, 54, 24, 22, 55, 25),
				new RSBLOCKDEVIDE(34, 54, 24, 34, 55, 25),
			},
			{
				new RSBLOCKDEVIDE(1, 26, 9, 0, 0, 0),
				new RSBLOCKDEVIDE(1, 44, 16, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 35, 13, 0, 0, 0),
				new RSBLOCKDEVIDE(4, 25, 9, 0, 0, 0),
				new RSBLOCKDEVIDE(2, 33, 11, 2, 34, 12),
				new RSBLOCKDEVIDE(4, 43, 15, 0, 0, 0),
				new RSBLOCKDEVIDE(4, 39, 13, 1, 40, 14),
				new RSBLOCKDEVIDE(4, 40, 14, 2, 41, 15),
				new RSBLOCKDEVIDE(4, 36, 12, 4, 37, 13),
				new RSBLOCKDEVIDE(6, 43, 15, 2, 44, 16),
				new RSBLOCKDEVIDE(3, 36, 12, 8, 37, 13),
				new RSBLOCKDEVIDE(7, 42, 14, 4, 43, 15),
				new RSBLOCKDEVIDE(12, 33, 11, 4, 34, 12),
				new RSBLOCKDEVIDE(11, 36, 12, 5, 37, 13),
				new RSBLOCKDEVIDE(11, 36, 12, 7, 37, 13),
				new RSBLOCKDEVIDE(3, 45, 15, 13, 46, 16),
				new RSBLOCKDEVIDE(2, 42, 14, 17, 43, 15),
				new RSBLOCKDEVIDE(2, 42, 14, 19, 43, 15),
				new RSBLOCKDEVIDE(9, 39, 13, 16, 40, 14),
				new RSBLOCKDEVIDE(15, 43, 15, 10, 44, 16),
				new RSBLOCKDEVIDE(19, 46, 16, 6, 47, 17),
				new RSBLOCKDEVIDE(34, 37, 13, 0, 0, 0),
				new RSBLOCKDEVIDE(16, 45, 15, 14, 46, 16),
				new RSBLOCKDEVIDE(30, 46, 16, 2, 47, 17),
				new RSBLOCKDEVIDE(22, 45, 15, 13, 46, 16),
				new RSBLOCKDEVIDE(33, 46, 16, 4, 47, 17),
				new RSBLOCKDEVIDE(12, 45, 15, 28, 46, 16),
				new RSBLOCKDEVIDE(11, 45, 15, 31, 46, 16),
				new RSBLOCKDEVIDE(19, 45, 15, 26, 46, 16),
				new RSBLOCKDEVIDE(23, 45, 15, 25, 46, 16),
				new RSBLOCKDEVIDE(23, 45, 15, 28, 46, 16),
				new RSBLOCKDEVIDE(19, 45, 15, 35, 46, 16),
				new RSBLOCKDEVIDE(11, 45, 15, 46, 46, 16),
				new RSBLOCKDEVIDE(59, 46, 16, 1, 47, 17),
				new RSBLOCKDEVIDE(22, 45, 15, 41, 46, 16),
				new RSBLOCKDEVIDE(2, 45, 15, 64, 46, 16),
				new RSBLOCKDEVIDE(24, 45, 15, 46, 46, 16),
				new RSBLOCKDEVIDE(42, 45, 15, 32, 46, 16),
				new RSBLOCKDEVIDE(10, 45, 15, 67, 46, 16),
				new RSBLOCKDEVIDE(20, 45, 15, 61, 46, 16),
			},
        };

        // モデル1 (エンジンが受け付けないため空)
        internal readonly RSBLOCKDEVIDE[,] pRSBD_MDL1 = new RSBLOCKDEVIDE[4, 14];
        /// <summary>
        /// The constructor fills this with fifteen arrays of five zeros; pRSBD_MDL1 likewise keeps
        /// only default entries.
        /// </summary>
        internal readonly uint[][] NumOfModel1Remains = new uint[15][];

        // GF(256) (x^8+x^4+x^3+x^2+1) の対数表と真数表
        internal readonly byte[] bMarkToPower = new byte[256];
        /// <summary>
        /// bPowerToMark[e] is α^e for e from 0 to 254, and bMarkToPower is its inverse.
        /// bMarkToPower[0] and bPowerToMark[255] are never set and stay 0, which is why Multiply
        /// tests for zero before it looks up logarithms.
        /// </summary>
        internal readonly byte[] bPowerToMark = new byte[256];

        // 誤り訂正コードワード数 n の生成多項式 (α の指数、最高次から)
        internal readonly byte[][] pRSPArray = new byte[31][];

        /// <summary>
        /// Runs once, when the static instance is created, after the instance field initializers,
        /// the block table included, have run.
        /// </summary>
        private _RSCode()
        {
            int value = 1;
            // Starting from α^0 = 1, each step doubles the value and reduces it. e stops at 254
            // because α^255 returns to 1.
            for (int e = 0; e < 255; e++)
            {
                bPowerToMark[e] = (byte)value;
                bMarkToPower[value] = (byte)e;
                value <<= 1;
                // Once the value passes eight bits, XOR with 0x11D clears bit 8 and applies the
                // field polynomial. For example, α^7 = 128 doubles to 256, and 256 ^ 0x11D = 29 is
                // α^8.
                if (value > 0xFF)
                {
                    value ^= 0x11D;
                }
            }
            // g(x) = (x - α^0)(x - α^1)...(x - α^(n-1)), kept as values while it is built.
            byte[] g = { 1 };
            // pRSPArray[n] receives the product of n factors, for n from 0 to 30. Entry 0 is the
            // constant 1, stored as {0}.
            for (int n = 0; n < pRSPArray.Length; n++)
            {
                pRSPArray[n] = new byte[g.Length];
                for (int i = 0; i < g.Length; i++)
                {
                    // Coefficients are stored as exponents of α, with index 0 as the highest
                    // power. 0xFF marks a zero coefficient, which has no logarithm. For n = 2, g =
                    // {1, 3, 2} is stored as {0, 25, 1}.
                    pRSPArray[n][i] = g[i] == 0 ? (byte)0xFF : bMarkToPower[g[i]];
                }
                // This multiplies g by (x + α^n); over GF(2^8) subtraction is XOR. g times x keeps
                // each coefficient at index i, and g times α^n adds its products at index i + 1.
                byte[] next = new byte[g.Length + 1];
                for (int i = 0; i < g.Length; i++)
                {
                    next[i] ^= g[i];
                    // From g = {1, 1} at n = 1, next becomes {1, 1^2, 2} = {1, 3, 2}, which is
                    // (x+1)(x+α).
                    next[i + 1] ^= Multiply(g[i], bPowerToMark[n]);
                }
                // g is now one coefficient longer than the entry just stored, and the next pass
                // stores it as entry n + 1. The product built after n = 30 is never stored.
                g = next;
            }
            for (int i = 0; i < NumOfModel1Remains.Length; i++)
            {
                NumOfModel1Remains[i] = new uint[5];
            }
        }

        private byte Multiply(byte a, byte b)
        {
            // Adds logarithms modulo 255. For 2 * 3 the sum is 1 + 25 = 26, giving α^26 = 6. A
            // zero operand returns 0 without touching bMarkToPower[0].
            return a == 0 || b == 0 ? (byte)0 : bPowerToMark[(bMarkToPower[a] + bMarkToPower[b]) % 255];
        }

        /// <summary>
        /// Created during type initialization, so every caller of Get_RSCodeInstance shares the one
        /// set of tables the constructor fills.
        /// </summary>
        private static _RSCode RSCodeInstance = new _RSCode();
        internal static _RSCode Get_RSCodeInstance()
        {
            return RSCodeInstance;
        }
    }
}
