/*
 * Writes the 18 type information bits into a model 2 symbol's module grid, as two copies.
 * AddQRTypeInf finds each copy's area by scanning for cells holding 5, then fills a 3-by-6 block
 * and a 6-by-3 block from the bit pattern that _QRType keeps for the current type. Only one shared
 * instance exists, reached through Get_QRTypeInstance, because the constructor is private.
 */
namespace Lorsavel.BarcodeStudio.TD
{
    //**********************************************************************/
    // QRクラス定義(インフォメーション領域に関するもの)
    //**********************************************************************/
    class QRType
    {
        //##############################################################
        // 定数定義
        //##############################################################
        internal readonly uint QR_ERR_QRTYPE_NOTFOUNDPLACE = 1000;

        //##############################################################
        // コンストラクタ定義
        //##############################################################
        private QRType() { }

        //##############################################################
        // インスタンス取得
        //  QRTypeInstance  : インスタンス格納変数
        //##############################################################
        private static QRType QRTypeInstance = new QRType();
        /// <summary>
        /// Every caller gets the same object, created once when the class is first used.
        /// </summary>
        internal static QRType Get_QRTypeInstance()
        {
            return QRTypeInstance;
        }

        //#########################################################
        // タイプ情報追加処理
        //  pqrIn       ： 入力情報
        //  pqrOut      ： 出力情報
        //  戻り値      ：0以外は異常終了    
        //#########################################################
        internal uint AddQRTypeInf(ref QR_INFO_IN pqrIn, ref QR_INFO_OUT pqrOut)
        {
            uint SIDE;						// ｼﾝﾎﾞﾙの1辺のﾓｼﾞ数
            uint type_lu;					// ﾀｲﾌﾟ情報領域左下X座標
            uint type_ru;					// ﾀｲﾌﾟ情報領域右上Y座標

            uint x, y;						// 作業用変数
            uint count;                     // 作業用変数

            // 対象のﾓﾃﾞﾙで無いなら終わる
            if (pqrIn.Model != 2u)
            {
                // Other models get no type information area, so this counts as success and leaves
                // the grid untouched.
                return 0u;
            }
            // ﾃﾞｰﾀ種別の確認
            if (pqrOut.dwType < 7u || pqrOut.dwType > 40u)
            {
                // Types outside 7 to 40 also return success without writing anything.
                return 0u;
            }

            // 1辺のﾓｼﾞ数を求める
            SIDE = _Common.Get_CommonInstance().TypeToSide(pqrOut.dwType);

            // ﾀｲﾌﾟ情報領域の左下の位置を求める
            for (x = 0; x < SIDE; x++)
            {
                // The first index of lpbQrSquare is the X coordinate, so this walks along row 0
                // looking for the first module marked 5.
                if (pqrOut.lpbQrSquare[x][0] == 5)
                {
                    break;
                }
            }
            // 5が無い
            if (x == SIDE)
            {
                // Nothing has been written yet when this error returns.
                return QR_ERR_QRTYPE_NOTFOUNDPLACE;
            }
            // ﾀｲﾌﾟ情報領域のX座標をｾｯﾄ
            type_lu = x;

            // ﾀｲﾌﾟ情報領域指定値をｾｯﾄ
            count = 0;
            for (y = 0; y < 6u; y++)
            {
                for (x = 0; x < 3u; x++)
                {
                    // The bit number is count = y*3+x, so X runs fastest. For example, x=2, y=1
                    // gives bit 5 of the pattern.
                    pqrOut.lpbQrSquare[type_lu + x][y] = (byte)(((_QRType.Get_QRTypeInstance().dwQrTypeBits[pqrOut.dwType] & (1 << (int)count)) >> (int)count));
                    count++;
                }
            }

            // ﾀｲﾌﾟ情報領域の右上の位置を求める
            for (y = 0; y < SIDE; y++)
            {
                if (pqrOut.lpbQrSquare[0][y] == 5)
                {
                    break;
                }
            }
            // 5が無い
            if (y == SIDE)
            {
                // The first block has already been written when this error returns, so the grid is
                // left partly filled.
                return QR_ERR_QRTYPE_NOTFOUNDPLACE;
            }
            // ﾀｲﾌﾟ情報領域のY座標をｾｯﾄ
            type_ru = y;

            // ﾀｲﾌﾟ情報領域指定値をｾｯﾄ
            count = 0;
            for (x = 0; x < 6u; x++)
            {
                for (y = 0; y < 3u; y++)
                {
                    // Here count = x*3+y, so each bit lands at the transposed position of the
                    // first block. For example, x=1, y=2 gives bit 5 again.
                    pqrOut.lpbQrSquare[x][type_ru + y] = (byte)(((_QRType.Get_QRTypeInstance().dwQrTypeBits[pqrOut.dwType] & (1 << (int)count)) >> (int)count));
                    count++;
                }
            }

            return 0u;
        } // end of QRType.AddQRTypeInf
    }
}
