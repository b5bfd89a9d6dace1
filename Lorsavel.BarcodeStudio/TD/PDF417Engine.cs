/*
 * Drives PDF417 symbol generation through three calls made in order. CreatePDF417 copies the
 * caller's input and macro strings into a private PDF417_INFO_IN, validates it through Check,
 * makes one output buffer per slot and runs CodeWord_PDF417 generation. OutputPDF417 then returns
 * one symbol by its 1-based position, and DestroyPDF417 clears what Create stored. The three calls
 * share state only through the handle field, which each CreatePDF417 call overwrites. One engine
 * instance is cached statically and reused, together with the cached Check, CodeWord_PDF417 and
 * _Common_PDF417 instances.
 */
using System;

namespace Lorsavel.BarcodeStudio.TD
{
	/// <summary>
	/// 【ファイル】
	/// PDF417Engine.cs
	/// 
	/// 【内容】
	/// PDF417ライブラリのエンジン部 デリゲートクラス
	/// 初期化
	/// エラー
	/// </summary>

	/// <summary>
	/// エンジン処理用クラス
	/// ・初期化
	/// ・シンボルキャラクタ生成の呼び出し
	/// ・エラー
	/// </summary>
	class PDF417Engine
	{
		//インスタンスのキャッシュ
		private static PDF417Engine PDF417EngineInstance = new PDF417Engine();
		
		// 保管用に持っておく
		private PDF417_HANDLE_INFO handle = new PDF417_HANDLE_INFO();
		
		/// <summary>
		/// The helper singletons are fetched once, when the cached engine is built, and every
		/// method here works through these same shared objects.
		/// </summary>
		private CodeWord_PDF417 codeword = CodeWord_PDF417.GetCodeWordInstance();
		private Check check = Check.GetCheckInstance();
		private _Common_PDF417 _common = _Common_PDF417.Get_CommonInstance();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private PDF417Engine()
		{
		}

		/// <summary>
		///  1.アドレスプロバイダ
		/// </summary>
		/// <returns>
		/// static privateの領域にキャッシュしたインスタンスを返す。
		/// </returns>
		internal static PDF417Engine GetPDF417EngineInstance()
		{
			// Always the same object, so its handle field is shared by every caller: a
			// CreatePDF417 from one caller replaces the symbols another caller would read through
			// OutputPDF417.
			return PDF417EngineInstance;
		}

		/// <summary>
		/// PDF417のシンボルキャラクタを生成
		/// 
		/// 呼び出し順に記載してあります。
		/// 1. 引数のチェック
		/// 2. 入力データ，マクロ情報の保存(エラーが発生した場合，保存データを開放して終了)
		/// 3. 入力データのセグメント選択モード，分割数の設定(エラーが発生した場合，保存データを開放して終了)
		/// 4. 入力モードの確認(エラーが発生した場合，保存データを開放して終了)
		/// 5. 出力データ用メモリの確保(エラーが発生した場合，保存データをすべて開放して終了)
		/// 6. PDF417コードを生成(エラーが発生した場合，保存データとメモリを開放して終了)
		/// </summary>
		/// <param name="pdf417infoin">
		///  入力情報
		/// </param>
		/// <param name="index">
		///  生成したシンボルの数
		/// </param>
		/// <returns>
		///  エラー処理
		/// </returns>
		internal PDF417ERROR CreatePDF417(PDF417_INFO_IN pdf417infoin, ref int index)
		{
			int nCnt = 0;		// for文ループ用カウンタ
			int nRet = 0;		// 戻り値用一時格納エリア
			// Holds the raw result of PDF417_MakeCodeWord before check.ReturnErrorType turns it
			// into the value this method returns.
			int nret = 0;		// エラー処理1時格納エリア
			int nBuffSize = 0;	// 出力用メモリのサイズ
			int i = 0;		// for文ループ用カウンタ
			int k = 0;		// for文ループ用カウンタ
			PDF417_INFO_OUT[] pInfoOut, pptmpout;
			
			//// (1)************************************
			PDF417_INFO_IN pIn = new PDF417_INFO_IN();
			
			//	1)メモリの確保(入力データへ)
			pIn.InputData = new byte[pdf417infoin.InputSize];
			
			//	2)メモリの確保成功
			if (pIn.InputData == null)
			{
				return (PDF417ERROR.INVALID_MEMORY);	
			}
			
			//	3)データをコピー
			pIn.MacroInfoIn.SegmentCount = 1;
			// CopyPDF417InfoIn copies into pIn.InputData, so that array must already be InputSize
			// bytes long, which is why it is made first. On success the copy leaves with macro Use
			// false and SegmentCount 1.
			nRet = CopyPDF417InfoIn(ref pIn, ref pdf417infoin);
			
			//	4)コピーの成功
			if (nRet != 0)
			{
				codeword.PDF417_Free_Memory(pIn.InputData);
				// A non-zero result here is either -3 or CHECKPARAM_DATANULL, cast straight to
				// PDF417ERROR. The macro copy was already cleared inside CopyPDF417InfoIn.
				return ((PDF417ERROR) nRet);
			}

			//// (2)************************************
			//	入力データ，入力モード，入力データサイズ，マクロ情報，モードフラグ，シンボルアスペクト比，エラー訂正レベルの確認を行う。(指定項目に誤りがあれば，その旨を返す。)
			//	1)エラーチェック
			nRet = check.CheckParam(ref pIn);
			// CheckParam gets the private copy by ref, so any change it makes lands in pIn and its
			// new arrays, not in the caller's pdf417infoin.
			if (nRet != 0)
			{
				codeword.PDF417_Free_Memory(pIn.InputData);
				FreeCopyOfMacroInfo(pIn.MacroInfoIn);
				return ((PDF417ERROR) nRet);
			}

			// (3)************************************
			//	入力データがどのセグメントへ分割可能か選択し，分割数(マクロ情報指定時のみ)を設定する。
			switch(pIn.InputMode)
			{
				// Modes 0x02 and 0x03 first have the whole input checked by Check_Num_Mode or
				// Check_Text_Mode. On success they jump to the shared 0x01/0x04 path; on failure
				// they release the copy and report CREATE_INPUTMODE.
				case 0x02:
					//	1)入力データのチェック
					nRet = check.Check_Num_Mode(ref pIn.InputData, pIn.InputSize);
					//	2)入力データのチェックの成功
					if (nRet == 0)
					{
                        goto case (0x01);
					}
					//	メモリを開放
					codeword.PDF417_Free_Memory(pIn.InputData);
					FreeCopyOfMacroInfo(pIn.MacroInfoIn);


					//	3)メモリの開放とnullの代入
					pIn.InputData = null;
					return (PDF417ERROR.CREATE_INPUTMODE);
				
				case 0x03:
					//	1)入力データのチェック
					int indat = 0;
					nRet = check.Check_Text_Mode(ref pIn.InputData, ref indat, pIn.InputSize);

					//	2)エラーで無い場合
					if (nRet == 0)
					{
						goto case (0x01);
					}

					//	無いときはここでメモリを開放
					codeword.PDF417_Free_Memory(pIn.InputData);
					FreeCopyOfMacroInfo(pIn.MacroInfoIn);
					//	3)メモリの開放とnullの代入
					pIn.InputData = null;
					return (PDF417ERROR.CREATE_INPUTMODE);
				
				//	上記以外の入力モードだったらここへ飛ぶ
                default:
                    codeword.PDF417_Free_Memory(pIn.InputData);
                    FreeCopyOfMacroInfo(pIn.MacroInfoIn);

                    pIn.InputData = null;
	                return (PDF417ERROR.CREATE_INPUTMODE);
			
					//	MODE_NUMとMODE_BINはcaseで分類するのが難しいため同じ処理を実施
                case 0x01:
                case 0x04:
                    //	1)マクロ情報あり？
                    if (pIn.MacroInfoIn.Use)
                    {
                        // The slot count becomes the array length, the value handed back through
                        // index, and the upper bound OutputPDF417 accepts. CopyPDF417InfoIn leaves
                        // Use false, so unless CheckParam sets it, the count comes from
                        // MACRO_UNUSE_SEGMENTCOUNT.
                        nCnt = pIn.MacroInfoIn.SegmentCount;
                    }

                    //	2)記録されてたらそれをいれ，記録されてなかったら初期値をいれる
                    else
                    {
                        nCnt = _common.MACRO_UNUSE_SEGMENTCOUNT;
                    }

                    //	3)メモリを確保
                    pInfoOut = new PDF417_INFO_OUT[nCnt];
                    //	4)メモリを確保失敗→この時点で今までの分解放して終了
                    if (pInfoOut == null)
                    {
                        codeword.PDF417_Free_Memory(pIn.InputData);
                        FreeCopyOfMacroInfo(pIn.MacroInfoIn);
                        return (PDF417ERROR.INVALID_MEMORY);
                    }
                    pptmpout = pInfoOut;


                    //　((4)出力データ用のメモリの確保)************************************
                    //	
                    if (pIn.Rows != _common.MODE_AUTO && pIn.Columns != _common.MODE_AUTO)
                    {
                        // Fixed rows and columns give an exact size. Each row holds START_CHA_LEN
                        // + STOP_CHA_LEN, plus (Columns + LEFTDESCRIPTOR + RIGHTDESCRIPTOR) ×
                        // CODEWORD_BIT_LEN, and the total is scaled by DIMENSION_4X. For example,
                        // Rows 10 and Columns 4 give 10 × (START_CHA_LEN + STOP_CHA_LEN + (4 +
                        // LEFTDESCRIPTOR + RIGHTDESCRIPTOR) × CODEWORD_BIT_LEN) × DIMENSION_4X
                        // bytes.
                        nBuffSize = pIn.Rows * ((_common.START_CHA_LEN + _common.STOP_CHA_LEN) + (pIn.Columns + _common.LEFTDESCRIPTOR + _common.RIGHTDESCRIPTOR) * _common.CODEWORD_BIT_LEN) * _common.DIMENSION_4X;
                    }
                    else
                    {
                        // When either dimension is MODE_AUTO, the final shape is not known yet, so
                        // every buffer is sized to the SYMBOL_DATA_BUFFER_MAX_SIZE upper bound.
                        nBuffSize = _common.SYMBOL_DATA_BUFFER_MAX_SIZE * _common.DIMENSION_4X;
                    }
                    //	
                    for (i = 0; i < nCnt; i++)
                    {
                        // k advances with i, so slot i gets its own nBuffSize-byte buffer and
                        // records that size in OutputSize. A failure part way through clears only
                        // the i buffers already made.
                        pInfoOut[k].OutputData = new byte[nBuffSize];
                        if (pInfoOut[k].OutputData == null)
                        {
                            codeword.PDF417_Free_Memory(pIn.InputData);
                            PDF417_INFO_OUT_Free_Memory(pInfoOut, i);
                            FreeCopyOfMacroInfo(pIn.MacroInfoIn);
                            return (PDF417ERROR.INVALID_MEMORY);
                        }
                        pInfoOut[k].OutputSize = (uint)nBuffSize;
                        k++;
                    }

                    //　((5)保存データ)************************************
                    //	入力データ，出力データ，記録数を保存
                    PDF417_HANDLE_INFO tmpHangle = new PDF417_HANDLE_INFO();
                    PDF417_INFO_IN	 tmpIn = new PDF417_INFO_IN();
                    //	入力データを取り出す
                    tmpIn = pIn;
                    // The handle is stored before generation runs, so OutputPDF417 and
                    // DestroyPDF417 work on these same input and output arrays. Index tells the
                    // caller that positions 1 to nCnt are valid.
                    tmpHangle.PDF417InfoIn = tmpIn;
                    //	出力データも取り出す
                    tmpHangle.PDF417InfoOut = pInfoOut;
                    //	記録した数をここで記録
                    tmpHangle.NumOfInfoOut = nCnt;		
                    //	記録しておいたものを書き戻す。
                    this.handle = tmpHangle;
                    //	Indexへ保存
                    index = nCnt;
                    //　((6)エラー処理)************************************
                    nret = codeword.PDF417_MakeCodeWord(ref tmpHangle.PDF417InfoIn, ref tmpHangle.PDF417InfoOut);
                    // ReturnErrorType maps the generator's raw result to the code returned here; 0
                    // counts as success.
                    nRet = check.ReturnErrorType(ref nret);
                    //	エラーで都合が悪い場合
                    if (nRet != 0)
                    {
                        // On failure all nCnt output buffers and the input copy are cleared. The
                        // handle stored above still refers to these emptied arrays, so
                        // OutputPDF417 should not be called after a failed Create.
                        codeword.PDF417_Free_Memory(pIn.InputData);
                        PDF417_INFO_OUT_Free_Memory(pInfoOut, nCnt);
                        FreeCopyOfMacroInfo(tmpIn.MacroInfoIn);
                        return (PDF417ERROR)nRet;
                    }
                    break;
			}
			//正常終了 PDF417_SUCCESS
			return (PDF417ERROR.SUCCESS);
		}
		
		
		/// <summary>
		/// 2.PDF417のシンボルキャラクタ生成関数
		/// </summary>
		/// <param name="index">
		/// インデックス
		/// </param>
		/// <param name="pdf417infoout">
		/// 出力情報
		/// </param>
		/// <returns>
		/// １．CreatePDF417により確保された入力データ，出力データ，制御情報を記録する。
		/// ２．指定されたインデックスより，出力データ，出力データサイズ，マクロ情報出力を返す。
		/// </returns>
		internal PDF417ERROR OutputPDF417(int index, ref PDF417_INFO_OUT pdf417infoout)
		{
			PDF417_HANDLE_INFO tmpHandle = new PDF417_HANDLE_INFO();	// パス用
			PDF417_INFO_OUT[] InfoOut = null;	// ローカル用
			uint i = 0;				// シンボルキャラクタの数
			int p = 0;				// ライブラリ内で使う作業用

			int x = 0;				// ライブラリ内で使う作業用
			int nCnt = 0;			// ライブラリ内で使う作業用

			// パスを作る
			tmpHandle = this.handle;

			// パスに必要な情報を作る
			pdf417infoout.MacroInfoOut = new PDF417_MACRO_INFO_OUT();

			// マクロ情報の受け取り（コピー）
			pdf417infoout.MacroInfoOut.Position = index;
			//対象シンボル番号を取得
			p = pdf417infoout.MacroInfoOut.Position;

			// エラーチェック
			if (p > tmpHandle.NumOfInfoOut || p < 1)
			{
				// Positions are 1-based. With NumOfInfoOut 3, index 1 to 3 pass, while 0 or 4 end
				// here with OUTPUT_DIVISION.
				return (PDF417ERROR.OUTPUT_DIVISION);
			}

			//シンボルの大きさを記録
			i = (uint)(tmpHandle.PDF417InfoOut[x + p - 1].Width * tmpHandle.PDF417InfoOut[x + p - 1].Height);

			// シンボル情報の受け取り（コピー）
			InfoOut = tmpHandle.PDF417InfoOut;
			// x stays 0, so nCnt becomes p - 1, the zero-based slot; index 2 reads slot 1.
			nCnt += p -1;

			int care = x;
			// 出力データを記録
			pdf417infoout = InfoOut[nCnt];
			x = care;

			// コピー
			System.Array.Copy(InfoOut[nCnt].OutputData, pdf417infoout.OutputData, i);
			// OutputSize is replaced by Width × Height of the chosen symbol, which is also the
			// byte count copied just above. For example, a width of 10 and a height of 20 give
			// 200, not the nBuffSize set in CreatePDF417.
			pdf417infoout.OutputSize = i;
			//正常終了
			return (PDF417ERROR.SUCCESS);
		}
		
		/// <summary>
		/// 3.PDF417のシンボルキャラクタ処理で生成されたメモリの開放
		/// </summary>
		/// <param name="index">
		/// シンボルキャラクタの数
		/// </param>
		internal void DestroyPDF417(int index)
		{
			// パスを抜き出して
			PDF417_HANDLE_INFO tmpHandle = this.handle;
			//入力情報を取り出す
			PDF417_INFO_IN pIn = tmpHandle.PDF417InfoIn;
			// 確保したメモリを開放する（レイヤー数を確保）
			int nCnt = pIn.MacroInfoIn.SegmentCount;
			//入力データを開放
			codeword.PDF417_Free_Memory(pIn.InputData);

			// The number of output slots cleared comes from the stored input's
			// MacroInfoIn.SegmentCount. The index argument is only written to NumOfInfoOut
			// afterwards.
			FreeCopyOfMacroInfo(pIn.MacroInfoIn);
			// 出力データを開放
			PDF417_INFO_OUT_Free_Memory(tmpHandle.PDF417InfoOut, nCnt);
			// 記録数を更新
			tmpHandle.NumOfInfoOut = index;
		}
		#region メソッド
		/// <summary>
		/// シンボルキャラクタメモリ開放
		/// </summary>
		/// <param name="pdf417infoout"></param>
		/// <param name="nCnt"></param>
		internal void PDF417_INFO_OUT_Free_Memory(PDF417_INFO_OUT[] pdf417infoout, int nCnt)
		{
			int i = 0;			// for文ループ用カウンタ
			int k = 0;			// for文ループ用カウンタ
			PDF417_INFO_OUT[] pInfoOut = null;

			pInfoOut = pdf417infoout;
			// Clears OutputData on the first nCnt entries only; later entries keep their buffers.
			// An nCnt larger than the array length throws IndexOutOfRangeException.
			for(i = 0; i < nCnt; i++)
			{
				if(pInfoOut[k].OutputData != null)
				{
					pInfoOut[k].OutputData = null;
				}
    			k++;
			}

			if(pdf417infoout != null)
			{
				pdf417infoout = null;
			}
			pInfoOut = null;
		}

		/// <summary>
		/// 要求・入力データ情報格納
		/// 両者のインスタンスへの参照を防止
		/// </summary>
		/// <param name="pdfiiLibInfoIn">コピー先</param>
		/// <param name="pdf417infoin">コピー元</param>
		/// <returns>エラー</returns>
		internal int CopyPDF417InfoIn(ref PDF417_INFO_IN pdfiiLibInfoIn, ref PDF417_INFO_IN pdf417infoin)
		{
			//マクロ情報のインスタンスを作る
			PDF417_MACRO_INFO_IN pMacroIn = new PDF417_MACRO_INFO_IN();

			// Builds a fresh macro object. Each non-null string is copied with string.Copy so the
			// copy holds its own string instances, and a null source field stays null.
			pMacroIn.Use = pdf417infoin.MacroInfoIn.Use;

			if (pdf417infoin.MacroInfoIn.FileID != null)
			{
				pMacroIn.FileID = "";
				if (pMacroIn.FileID == null)
				{

					FreeCopyOfMacroInfo(pMacroIn);
					return (-3);
				}
				//パラメータを貰う
				pMacroIn.FileID = string.Copy(pdf417infoin.MacroInfoIn.FileID);
			}

			if (pdf417infoin.MacroInfoIn.FileName != null)
			{
				pMacroIn.FileName = "";
				if (pMacroIn.FileName == null)
				{

					FreeCopyOfMacroInfo(pMacroIn);
					return (-3);
				}
				//パラメータを貰う
				pMacroIn.FileName = string.Copy(pdf417infoin.MacroInfoIn.FileName);
			}

			//↓数値なのでそのまま
			pMacroIn.SegmentCount = pdf417infoin.MacroInfoIn.SegmentCount;
			pMacroIn.SegmentCountFlag = pdf417infoin.MacroInfoIn.SegmentCountFlag;

			if (pdf417infoin.MacroInfoIn.TimeStamp != null)
			{
				pMacroIn.TimeStamp = "";
				if (pMacroIn.TimeStamp == null)
				{

					FreeCopyOfMacroInfo(pMacroIn);
					return (-3);
				}
				//パラメータを貰う
				pMacroIn.TimeStamp = string.Copy(pdf417infoin.MacroInfoIn.TimeStamp);
			}

			
			if (pdf417infoin.MacroInfoIn.Sender != null)
			{
				pMacroIn.Sender = "";
				if (pMacroIn.Sender == null)
				{

					FreeCopyOfMacroInfo(pMacroIn);
					return (-3);
				}
				//パラメータを貰う
				pMacroIn.Sender = string.Copy(pdf417infoin.MacroInfoIn.Sender);
			}

			if (pdf417infoin.MacroInfoIn.Addressee != null)
			{
				pMacroIn.Addressee = "";
				if (pMacroIn.Addressee == null)
				{

					FreeCopyOfMacroInfo(pMacroIn);
					return (-3);
				}
				//パラメータを貰う
				pMacroIn.Addressee = string.Copy(pdf417infoin.MacroInfoIn.Addressee);
			}

			//数値なのでそのまま
			pMacroIn.FileSize = pdf417infoin.MacroInfoIn.FileSize;
			pMacroIn.CheckSum = pdf417infoin.MacroInfoIn.CheckSum;

			// InputSize bytes go into the destination array the caller already made. A null source
			// array ends with CHECKPARAM_DATANULL after the macro copy is cleared. An InputSize
			// longer than either array makes Array.Copy throw.
			if (pdf417infoin.InputData != null)
			{
				//配列をメモリへコピー
				System.Array.Copy(pdf417infoin.InputData, pdfiiLibInfoIn.InputData, pdf417infoin.InputSize);
			}
			else
			{
				FreeCopyOfMacroInfo(pMacroIn);
				return (int)PDF417ERROR.CHECKPARAM_DATANULL;
			}

			//値をコピー先に記録する
			pdfiiLibInfoIn.InputSize = pdf417infoin.InputSize;
			// The scalar settings are copied only after the data copy has succeeded.
			pdfiiLibInfoIn.ProcessMode = pdf417infoin.ProcessMode;
			pdfiiLibInfoIn.InputMode = pdf417infoin.InputMode;
			pdfiiLibInfoIn.Rows = pdf417infoin.Rows;
			pdfiiLibInfoIn.Columns = pdf417infoin.Columns;
			pdfiiLibInfoIn.SymbolAspectRatio = pdf417infoin.SymbolAspectRatio;
			pdfiiLibInfoIn.ErrorCorrectLevel = pdf417infoin.ErrorCorrectLevel;


			//ここでマクロ情報をコピー先に記録
			pdfiiLibInfoIn.MacroInfoIn = pMacroIn;

			//マクロ情報は使わない
			pdfiiLibInfoIn.MacroInfoIn.Use = false;

			// Whatever macro flags the caller passed, the copy leaves with Use false and a single
			// segment. The mode switch in CreatePDF417 reads these values when it sizes pInfoOut.
			pdfiiLibInfoIn.MacroInfoIn.SegmentCount = 1; //デフォルトで1。

			return (0);//OK
		}

		/// <summary>
		/// マクロ情報のコピーを開放
		/// nullの代入を行う
		/// </summary>
		/// <param name="pPdfiiLibMacroInfoIn">マクロ情報</param>
		internal void FreeCopyOfMacroInfo(PDF417_MACRO_INFO_IN pPdfiiLibMacroInfoIn)
		{
			//代入されてたらnullに開放
			if (pPdfiiLibMacroInfoIn.FileID != null)
			{
				// Each of the five string fields is set to null only when it holds a value. Use,
				// SegmentCount and the numeric fields keep their values.
				pPdfiiLibMacroInfoIn.FileID = null;
			}

			//代入されてたらnullに開放
			if (pPdfiiLibMacroInfoIn.FileName != null)
			{
				pPdfiiLibMacroInfoIn.FileName = null;
			}

			//代入されてたらnullに開放
			if (pPdfiiLibMacroInfoIn.TimeStamp != null)
			{
				pPdfiiLibMacroInfoIn.TimeStamp = null;
			}

			//代入されてたらnullに開放

			if (pPdfiiLibMacroInfoIn.Sender != null)
			{
				pPdfiiLibMacroInfoIn.Sender = null;
			}

			//代入されてたらnullに開放
			if (pPdfiiLibMacroInfoIn.Addressee != null)
			{
				pPdfiiLibMacroInfoIn.Addressee = null;
			}
		}
		#endregion
	}
}
