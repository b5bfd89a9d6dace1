/*
 * Applies the QR data mask to a finished module grid. It uses either the pattern the caller fixes
 * or, in automatic mode, the one of eight with the lowest penalty. Automatic selection works on
 * copies and writes format information into each copy through QRFormat, so the score includes it.
 * Only then is the real grid masked, without format information. Grids are indexed [x][y]; values
 * 0 and 1 are data modules, while 2 and 3 are function modules that masking never changes.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
    //**********************************************************************/
    // QRクラス定義(マスク処理に関するもの)
    //**********************************************************************/
    class Mask
    {
        internal const uint QR_ERR_MASK_PARAMETER = 401;
        private const uint MASK_AUTO = 0xFF;

        private Mask() { }

        private static Mask MaskInstance = new Mask();
        internal static Mask Get_MaskInstance()
        {
            return MaskInstance;
        }

        //#########################################################
        // マスク処理
        //  pqrIn       ： 入力情報 (Mask が 0～7 なら固定、0xFF なら自動選択)
        //  pqrOut      ： 出力情報 (dwMask に選んだマスクパターン)
        //  戻り値      ：0以外は異常終了
        //#########################################################
        internal uint MakeMaskedSymbol(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut)
        {
            byte[][] square = pqrOut.lpbQrSquare;
            uint mask = pqrIn.Mask;
            if (mask == MASK_AUTO)
            {
                // Each pattern is scored with its format information in place; the lowest
                // penalty wins.
                int best = int.MaxValue;
                // Each trial gets a fresh row-by-row copy, so the real grid stays unmasked until
                // the choice is made. The strict less-than keeps the lowest-numbered pattern when
                // scores tie.
                for (uint m = 0; m < 8; m++)
                {
                    byte[][] trial = new byte[square.Length][];
                    for (int x = 0; x < square.Length; x++)
                    {
                        trial[x] = (byte[])square[x].Clone();
                    }
                    Apply(trial, m);
                    QRFormat.Get_QRFormatInstance().PutFormat(trial, pqrIn.Level, m);
                    int score = Penalty(trial);
                    if (score < best)
                    {
                        best = score;
                        mask = m;
                    }
                }
            }
            else if (mask > 7)
            {
                // Only 0 to 7 and the automatic value are accepted. On this error the grid and
                // dwMask are left as they were.
                return QR_ERR_MASK_PARAMETER;
            }
            Apply(square, mask);
            // In automatic mode this records the chosen pattern, so the later format step writes
            // the same mask number that was applied.
            pqrOut.dwMask = mask;
            return 0;
        }

        //#########################################################
        // マスクの条件 (i は行、j は列)
        //#########################################################
        private static bool Condition(uint mask, int i, int j)
        {
            switch (mask)
            {
                case 0: return (i + j) % 2 == 0;
                case 1: return i % 2 == 0;
                case 2: return j % 3 == 0;
                case 3: return (i + j) % 3 == 0;
                case 4: return (i / 2 + j / 3) % 2 == 0;
                case 5: return (i * j) % 2 + (i * j) % 3 == 0;
                case 6: return ((i * j) % 2 + (i * j) % 3) % 2 == 0;
                default: return ((i + j) % 2 + (i * j) % 3) % 2 == 0;
            }
        }

        // データモジュール (0 と 1) だけを反転する。square は [x][y]
        private static void Apply(byte[][] square, uint mask)
        {
            for (int x = 0; x < square.Length; x++)
            {
                for (int y = 0; y < square.Length; y++)
                {
                    // Condition takes row then column, so y is passed first. Values 2 and 3 fail
                    // the test, so function modules are kept intact.
                    if (square[x][y] <= 1 && Condition(mask, y, x))
                    {
                        square[x][y] ^= 1;
                    }
                }
            }
        }

        //#########################################################
        // 失点の計算 (1 と 3 が暗)
        //#########################################################
        private static int Penalty(byte[][] square)
        {
            int side = square.Length;
            int score = 0, dark = 0;
            // Data dark (1) and function dark (3) both count as dark.
            Func<int, int, bool> at = (x, y) => square[x][y] == 1 || square[x][y] == 3;
            for (int n = 0; n < side; n++)
            {
                // Index n is scored twice: once as the line along x at fixed y, and once along y
                // at fixed x.
                score += LinePenalty(k => at(k, n), side) + LinePenalty(k => at(n, k), side);
            }
            // The dark count feeds the balance term. On a 21-module side with 250 dark of 441,
            // 250*20/441 truncates to 11, so the final step adds |11-10|*10 = 10.
            for (int x = 0; x < side; x++)
            {
                for (int y = 0; y < side; y++)
                {
                    if (at(x, y))
                    {
                        dark++;
                    }
                    // N2: a 2x2 block of one colour.
                    if (x + 1 < side && y + 1 < side && at(x, y) == at(x + 1, y) && at(x, y) == at(x, y + 1) && at(x, y) == at(x + 1, y + 1))
                    {
                        // Overlapping blocks each count, so a 3x3 area of one colour adds 4*3 =
                        // 12.
                        score += 3;
                    }
                }
            }
            // N4: 10 for each 5 % the dark share is away from 50 %.
            score += Math.Abs(dark * 20 / (side * side) - 10) * 10;
            return score;
        }

        // N1: runs of five or more of one colour; N3: 1:1:3:1:1 with four light modules beside it.
        private static int LinePenalty(Func<int, bool> at, int side)
        {
            int score = 0, run = 1;
            // k runs one past the last index so that the final run is scored too. A run of 7 adds
            // 3+2 = 5.
            for (int k = 1; k <= side; k++)
            {
                if (k < side && at(k) == at(k - 1))
                {
                    run++;
                    continue;
                }
                if (run >= 5)
                {
                    score += 3 + run - 5;
                }
                run = 1;
            }
            // Positions outside the line count as light, so a pattern that touches the edge can
            // still match.
            Func<int, bool> light = k => k < 0 || k >= side || !at(k);
            for (int k = 0; k + 7 <= side; k++)
            {
                // Looks for dark, light, three dark, light, dark, with four light modules either
                // before or after it. Each match adds 40.
                if (at(k) && light(k + 1) && at(k + 2) && at(k + 3) && at(k + 4) && light(k + 5) && at(k + 6) &&
                    ((light(k - 1) && light(k - 2) && light(k - 3) && light(k - 4)) ||
                     (light(k + 7) && light(k + 8) && light(k + 9) && light(k + 10))))
                {
                    score += 40;
                }
            }
            return score;
        }
    }
}
