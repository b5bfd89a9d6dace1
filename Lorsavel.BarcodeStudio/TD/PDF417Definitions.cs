using System;
using System.Drawing;

namespace Lorsavel.BarcodeStudio.TD
{
	#region enumeration

	/*
	入力方式
	*/
	internal enum INPUT_MODE
	{
		AUTO   = 1,	/* Auto */
		NUMBER = 2,	/* Number */
		CHAR   = 3,	/* Char */
		BINARY = 4	/* Binary */
	};

	/// <summary>
	/// Public mirror of INPUT_MODE. The numbers must stay equal to INPUT_MODE, because
	/// PDF417_INFO_IN carries the mode as a plain int.
	/// </summary>
	public enum PDF417_INPUT_MODE
	{
		AUTO = 1,	/* Auto */
		NUMBER = 2,	/* Number */
		CHAR = 3,	/* Char */
		BINARY = 4	/* Binary */
	};

	/// <summary>
	/// Public mirror of PROCESS_MODE. COMPACT takes 2 implicitly, so inserting a member before it
	/// would shift the value stored in PDF417_INFO_IN.ProcessMode.
	/// </summary>
	public enum PDF417_PROCESS_MODE
	{
		STANDARD = 1,		/* Normal */
		COMPACT			/* Compact */
	};

	/// <summary>
	/// COMPACT is implicitly 2. Keep the order and values equal to PDF417_PROCESS_MODE.
	/// </summary>
	internal enum PROCESS_MODE
	{
		STANDARD = 1,		/* Normal */
		COMPACT			/* Compact */
	};

	/*
	エンコード
	*/
	internal enum ENCODE_NUMERIC
	{
		CODEWORD_SIZE	= 15,	/* Codeword Group Size  (15) */
		GROUP_SIZE	= 44	/* Numeral Group Size   (44) */
	};

	/// <summary>
	/// Input data size limits keyed by error-correction level. Only levels 2 to 5 have an entry
	/// here.
	/// </summary>
	internal enum DATASIZE_MAX
	{
		ERRLEVEL2	= 40,	/* When the Error Correct Level is 2.   */
		ERRLEVEL3	= 160,	/* When the Error Correct Level is 3.   */
		ERRLEVEL4	= 320,	/* When the Error Correct Level is 4.   */
		ERRLEVEL5	= 863	/* When the Error Correct Level is 5.   */
	};

	/* 
	関数バイト定義
	*/
	internal enum FUNC_BYTE
	{									/* ver0.2 mod 対応関数バイトの追加 */
		MODE_6		= 924,	/* コードワードが続く限りのバイト圧縮(全範囲) */
		MODE_5		= 901,	/* コードワード数が6の倍数のバイト圧縮(全範囲) */
		MODE_1		= 913	/* 特定規則でのシフトバイト(0-255) */
	};

	/*
	関数マクロ定義
	*/
	internal enum FUNC_MACRO
	{
		CONTROL_START		= 928,	/* Macro control character. (固定) */
		SEGMENT_END		= 922,	/* Macro Pdf417 Terminator (7-813) */ /* ver0.2 mod マクロ終結文字の変更 */
		OPTIONAL		= 923	/* Optional blocks for TYPE B.　 (7-813) */
	};

	/*
	30進数定義
	*/
	internal enum BASE30DATA
	{
		SPACE		= 26,
		CR		= 11,
		COLON		= 14,
		MINUS		= 16,
		SLASH		= 19,
		STAR		= 22
	};


	/*
	連想データ項目用 
	*/
	internal enum OPTIONAL
	{
		FILENAME		= 0,
		SEGMENTCOUNT		= 1,
		TIMESTAMP		= 2,
		SENDER			= 3,
		ADDRESSEE		= 4,
		FILESIZE		= 5,
		CHECKSUM		= 6
	};

	/*
	オートエンコード用モード
	*/
	internal enum AUTO_SUB_MODE
	{
		TEXT	= 1,
		NUMERIC = 2,
		BYTE05  = 3,
		BYTE06  = 4
	};

	/*
	エラーレベル
	*/
	internal enum ERRORLEVEL
	{
		ERRORLEVEL0 = 0,
		ERRORLEVEL1 = 1,
		ERRORLEVEL2 = 2,
		ERRORLEVEL3 = 3,
		ERRORLEVEL4 = 4,   
		ERRORLEVEL5 = 5,
		ERRORLEVEL6 = 6,
		ERRORLEVEL7 = 7,
		ERRORLEVEL8 = 8
	};

	/*
	エラー情報(エラーコードに流用)
	*/
	internal enum PDF417ERROR
	{
		SUCCESS		= 0,   /* OK */ /* ver0.2 modd エラーが無い。 */
		INDEX		= -1,  /* index overflow */
		CREATE_INPUTMODE = -2,   /* ver0.2 add */

		INVALID_MEMORY	= -3,	   /* 不正メモリ */
		OUTPUT_DIVISION = -5,      /* 詳細データ出力不可 */
		INSUFFICIENT_SYMBOLSIZE	= -6,	/* シンボルサイズの不足 */

		/// <summary>
		/// Detailed codeword failures use the -101 to -142 values in the sub-enums that follow.
		/// </summary>
		CODEWORD = -100,    /* CodeWordの作成失敗 */
		CONVERTOBS = -200,    /* BMPデータの作成失敗 */
		ERROR_CORRECTION_CODEWORD = -300,  /* Error Correction Codeの失敗 */
        /// <summary>
        /// The detailed macro failures are in PDF417ERROR_MACRO as -401 to -442.
        /// </summary>
        MACRO = -400,   /* マクロ制御コードの作成失敗 */ 

	/* パラメータチェック用 */
		INPUTPOINTNULL = -500,   /* InInfoのポインタがNull */
		CHECKPARAM_DATANULL = -501,  /* 入力データなし */
		CHECKPARAM_PROCESSMODE = -504,
		CHECKPARAM_INPUTMODE = -505, /* 入力モードエラー */ /* ver0.2 add */
		CHECKPARAM_ROWSERROR = -506,    /* 行数エラー */
		CHECKPARAM_COLUMNSERROR = -507, /* 列数エラー */
		CHECKPARAM_ERRORLEVEL = -508,	/* エラーレベルのエラー */
		CHECKPARAM_ASPECTRATIO = -509,  /* ｱｽﾍﾟｸﾄのエラー */
		CHECKPARAM_FILEID = -510,    /* FileIDエラー */
		CHECKPARAM_SEGMENTCOUNT = -511,  /* SegmentCountエラー */
		CHECKPARAM_TIMESTAMP = -512, /* TimeStampエラー */
		CHECKPARAM_FILENAME = -513,  /* FileNameエラー */
		CHECKPARAM_SENDER = -514,    /* Senderエラー */
		CHECKPARAM_ADDRESSEE = -515, /* Addresseeエラー */
		/// <summary>
		/// Reported when the input data plus the macro information exceeds the symbol capacity.
		/// </summary>
		CHECKPARAM_MAX_SIZE = -516  /* Maximum size of data exceeded.  入力データ 921(maximum) にマクロ情報を含めて1817を超えた場合 */
	}; 


	/* エラー情報（マクロ以下の２桁部分) */
	internal enum PDF417ERROR_MACRO
	{
		MACRO_SEGMENT_INDEX_ENCODE = -401,  /* Error occurred Segment index encoding . */
		MACRO_FILEID_ENCODE = -402,  /* Error occurred FileID encoding . */
		MACRO_FILE_NAME_ENCODE = -403,    /* Error occurred FileName encoding .  */
		MACRO_SEGMENT_COUNT_ENCODE = -404,   /* Error occurred Segment count encoding */
		MACRO_TIME_STAMP_ENCODE = -405,  /* Error occurred TimeStamp encoding .  */
		MACRO_SENDER_ENCODE = -406,  /* Error occurred Sender encoding . */
		MACRO_ADDRESSEE_ENCODE = -407,   /* Error occurred Addressee encoding .  */
		MACRO_FILESIZE_ENCODE = -408,    /* Error occurred FileSize encoding .   */
		MACRO_STRNCAT = -409,			 /* Error occurred Strings Join. */
		MACRO_CHECKSUM_UPDATACODE = -410,    /*  Error occurred UpdaCRC. */ /* ver 0.2 add  */
		MACRO_CHECKSUM_AUGMENT = -411,   /*  Error occurred Augmentation Message. */ /* ver 0.2 add  */
		MACRO_CHECKSUM_COMPUTE = -412,   /*  Error occurred Compute Checksum. */ 	/* ver 0.2 add  */
		MACRO_CHECKSUM_ENCODE = -413,	 /*  チェックサム用エンコードの失敗 */ /* ver 0.2 add  */

		/// <summary>
		/// May be a partial result in which some optional macro fields were not appended.
		/// </summary>
		MACRO_INSUFFICIENT_BUFFER = -414,    /* マクロ用バッファ不足による連想情報が付加されない可能性あり */
		MACRO_SEGMENTCONTROL_INFO_SEGMENT_INDEX = -415, /* Error occurred Segment index encoding . */
		MACRO_INFO_FILEID = -416,  /* Error occurred FileID encoding . */
		MACRO_INFO_SEGMENT_COUNT = -417, /* Error occurred Segment count encoding.  */
		MACRO_INFO_TIME_STAMP = -418,  /* Error occurred TimeStamp encoding.  */

		MACRO_ININFO_PINFOIN_NULL = -419,    /* InInfo is NULL */
		MACRO_MACRO_ININFO_SEGMENTCONTROL_NULL = -420,   /* SegmentControl is NULL. */
		MACRO_ININFO_PNCONTROLBLOCK_NULL = -421, /* pnControlblock is NULL. */

		MACRO_SEGMENT_INDEX_OVERFLOW = -423,  /* 入力が制限を超えているため. */
		MACRO_FILEID_OVERFLOW = -424,    /* 入力が制限を超えているため. */
		MACRO_FILE_NAME_OVERFLOW = -425, /* 入力が制限を超えているため. */
		MACRO_SEGMENT_COUNT_OVERFLOW = -426,    /* 入力が制限を超えているため. */
		MACRO_TIME_STAMP_OVERFLOW = -427,    /* 入力が制限を超えているため. */
		MACRO_SENDER_OVERFLOW = -428,    /* 入力が制限を超えているため. */
		MACRO_ADDRESSEE_OVERFLOW = -429, /* 入力が制限を超えているため. */
		MACRO_FILESIZE_OVERFLOW = -430,  /* 入力が制限を超えているため. */
		MACRO_922_OVERFLOW = -431,   /* 入力が制限を超えているため. */
		MACRO_CHECKSUM_OVERFLOW = -432,  /* 入力が制限を超えているため. */
		MACRO_923_OVERFLOW = -433,   /* 入力が制限を超えているため. */

		MACRO_000_OVERFLOW = -434,   /* 入力が制限を超えているため. */
		MACRO_001_OVERFLOW = -435,   /* 入力が制限を超えているため. */
		MACRO_002_OVERFLOW = -436,   /* 入力が制限を超えているため. */
		MACRO_003_OVERFLOW = -437,   /* 入力が制限を超えているため. */
		MACRO_004_OVERFLOW = -438,   /* 入力が制限を超えているため. */
		MACRO_005_OVERFLOW = -439,   /* 入力が制限を超えているため. */
		MACRO_006_OVERFLOW = -440,   /* 入力が制限を超えているため. */

		/// <summary>
		/// The TimeStamp seconds value is out of range.
		/// </summary>
		MACRO_SECONDS_OVERFLOW = -441,   /* TimeStampにおいてSecondが2分の1を超えているため。 */
		MACRO_ININFO_USE = -442      /* ININFO->Use が0、 */
	};


	/* エラー情報（エンコードバイト以下の２桁部分) */
	internal enum PDF417ERROR_ENCODEBYTE
	{
		POINTNULL = -111,  /* ポイントNULLにより失敗 */
		OUTDATANULL = -112, /* 出力データNULLにより失敗 */
		MEMORY_NULL = -113, /* メモリーNULLにより失敗 */
		OUTBUFFERNULL = -114,  /* pnOutBuffer NULL */
		OUTBUFFERSIZE = -115,  /* pnSize NULL */
		CODEWORDNULL = -116,   /* CodewordNULL。 */
		/// <summary>
		/// Shares -142 with PDF417ERROR_MAKEWORD.MACRO_SEGMENT_SIZE, so the value alone does not
		/// identify which stage produced it.
		/// </summary>
		DATASIZE = -142    /* データ数制限エラー */ /* ver0.2 add  */
	};

	/* エラー情報（エンコードオート以下の２桁部分) */
	internal enum PDF417ERROR_AUTO
	{
		PARAM = -117,   /* パラメータが不正である */
		BUF_FLOW = -118, /* バッファがオーバーフロー */
		BUF_NULL = -119, /* pchBufがNull */
		CALL_NUMERIC = -120,  /* エンコード数字呼び出しでエラー */
		CALL_TEXT = -121,   /* エンコードテキスト呼び出しでエラー*/
		CALL_BYTE = -122    /* エンコードバイト呼び出しでエラー */
	};

	/* エラー情報（コードワード作成部分) */
	internal enum PDF417ERROR_MAKEWORD
	{
		MEMORY_FLOW = -123,  /* メモリオーバーフロー */
		MEMORY_NULL = -124,  /* メモリがNull */
		ROW_COLUMN_NUM = -125,   /* ロウカラムともに不正 */
		ROW_NUM = -126,  /* ロウ不正 */
		COLUMN_NUM = -127,   /* カラム不正 */
		SEGMENTCOUNT = -128, /* SegmentCountエラー */
		INPUTMODE = -129,    /* InputModeエラー */
		ERRCORRECT_LEV = -130,   /* エラー訂正レベルエラー */
		ENCODE_DATA_BUF_NULL = -131, /* エンコードデータバッファがNull */
		ENCODE_DATA_SIZE_NULL = -132,    /* エンコードデータサイズがNull */
		MACRO_DATA_BUF_NULL = -133,  /* マクロデータバッファがNull */
		MACRO_DATA_SIZE_NULL = -134, /* マクロデータサイズがNull */
		SYMBOL_DATA_BUF_NULL = -135,/* シンボルデータバッファがNull */
		DATA_NULL = -136,    /* データがNull */
		ERROR_LEVEL = -137,  /* 不正なエラーレベル */
		MACRO_SEGMENT_SIZE = -142    /* maximum size of macro 921  マニュアルの28ページ下部の注意書き１。 */
	};

	/* エラー情報（チェック部分) */
	internal enum PDF417ERROR_CHECK
	{
		NUM_DATA_NULL = -138,    /* 数字エンコードの制限を超えているため( ver0.2 で追加 )） */ /* ver0.2 modd */
		NUM_MODE = -139, /* モードには数字は指定できない */
		TEXT_DATA_NULL = -140,   /* テキストデータがNull */
		TEXT_MODE = -141    /* モードにはテキストが指定できない */
	};

	/* エラー情報(数字エンコード以下の２桁部分) */
	internal enum PDF417ERROR_ENCODENUMERIC
	{
		INPUTPOINTNULL = -101,   /* InputPointがNull */
		DATASIZE = -102, /* データ数が制限を超えているため */
		OUTBUFFERNULL = -103,    /* OutBufferNull */
		OUTBUFFERSIZE = -104,    /* OutBufferSizeNULL */
		CODEWORDSIZENULL = -105, /* CodeWordがNull */
		INVALIDMEMORY = -106,    /* 不正なメモリー */
		POINTNULL = -107 /* ポイントNull */
	};


	/* エラー情報(テキストエンコード以下の２桁部分) */
	internal enum PDF417ERROR_ENCODETEXT
	{
		MEMORY_NULL = -108,  /* メモリNull */
		DATA_NULL = -109,    /* データNull */
		CHAR_FIND = -110 /* 記号がみつからない(記号はS0, S1を記号番号としている場合) */
	};

	/* 正常、異常の判定 */
	internal enum QRTYPE_LB
	{
		QRTYPE_LB_COL = 3,
		QRTYPE_LB_ROW = 6
	};


	/* バーの有効無効判定値 */
	internal enum PDF417_BAR
	{
		SPACE = 0,
		BLACK = 1
	};


	/* エラー訂正レベルフィールドパターン */
	internal enum QRMASK_N
	{
		QRMASK_N1 = 3,
		QRMASK_N2 = 3,
		QRMASK_N3 = 40,
		QRMASK_N4 = 10
	};


	/* QRMASK用 データー */
	internal enum QRMASK_DATA
	{
		QRMASK_DATA_WHITE = 0,
		QRMASK_DATA_BLACK = 1
	};

	/* フォーマット情報 */
	internal enum QRFMT_LEVEL
	{
		QRFMT_LEVEL_H = 0,
		QRFMT_LEVEL_L = 1
	};


	/* 百分率用 */
	internal enum QRMASK_P
	{
		QRMASK_PERCENT = 100,
		QRMASK_PERCENT_HALF = 50
	};

	/* パターン名 */
	/* フォーマット情報 */
	internal enum QRFMT_MASK
	{
		QRFMT_MASK_H = 2,
		QRFMT_MASK_M = 3,
		QRFMT_MASK_L = 4
	};
	#endregion

	#region struct

	/*
	** 入力情報構造体
	*/
	internal struct PDF417_INFO_IN			
	{
		public byte[]		InputData;	
		public int			ProcessMode;
		public int			InputMode;
		public int			Rows;
		public int			Columns;
		public float		SymbolAspectRatio;
		public int			ErrorCorrectLevel;
		public uint			InputSize;
		public PDF417_MACRO_INFO_IN	MacroInfoIn;
	};

	/*
	** 出力情報構造体
	*/
	internal struct PDF417_INFO_OUT		
	{
		public byte[] OutputData;		/* ver0.2 add */
		public int		Rows;
		public int		Columns;
		public int		ErrorCorrectLevel;
		public int		Width;
		public int		Height;
		public uint		OutputSize;
		public	PDF417_MACRO_INFO_OUT	MacroInfoOut;
	};

	/*
	** シンボル連想情報構造体
	*/
	internal struct PDF417_MACRO_INFO_IN	
	{
		public bool Use;             /* 設定有無ﾌﾗｸﾞ。 TRUE.設定あり, FALSE.設定なし */
		public string FileID;		/* FileID */
		public string FileName;		/* [in] ファイル名 */
		public int		SegmentCount;   /* Segment Count */
		/// <summary>
		/// SegmentCount is only written when this flag is set.
		/// </summary>
		public bool SegmentCountFlag;/* Segment Count使用フラグ */
		public string TimeStamp;		/* TimeStamp */
		public string Sender;		/* Sender */
		public string Addressee;		/* Addressee */
		/// <summary>
		/// FileSize and CheckSum are flags that request the field. Their values are computed into
		/// PDF417_MACRO_INFO_OUT.
		/// </summary>
		public bool FileSize;        /* FileSize */
		public bool CheckSum;        /* CheckSum */
	};

	/*
	** 出力シンボル連想情報構造体
	*/
	internal struct PDF417_MACRO_INFO_OUT		
	{
		public bool Use;             /* 設定有無フラグ。 TRUE.設定あり, FALSE.設定なし */
		public int		Position;         /* 位置 */
		public int		SegmentCount;   /* Segment Count */
		public bool SegmentCountFlag;/* Segment Count使用フラグ */
		/// <summary>
		/// Holds the timestamp as 8 bytes rather than an integer.
		/// </summary>
		public byte[]	TimeStamp;      /* TimeStamp */ /* ver0.2 mod long型に変更して下位32bitとして利用 ⇒ ver0.4 TimeStampを8バイト分格納できるように変更 */
		public uint 	FileSize;       /* FileSize */
		public int		CheckSum;		/* CheckSum */
	}

	/*
	** セグメント情報構造体
	*/
	internal struct PDF417_SEGMENT_CONTROL_INFO
	{
		public int		PDFMacroSegment;	/* セグメント番号 */
		public int		MacroSize;      /* マクロサイズ */
		public byte[]   TimeStamp;		/* タイムスタンプ */
		public int		CheckSum;		/* チェックサム */
		/// <summary>
		/// Records the most recent optional field number, so that padding can follow it.
		/// </summary>
		public int		Optional;		/* Optional,Base30等、直近使用する Optional 番号用パディングコード */ /* ver 0.2 add */
	};

	/*
	* E制御構造体
	*/
	internal struct PDF417_HANDLE_INFO
	{
		public PDF417_INFO_IN	PDF417InfoIn;   /* E情報 */
		public PDF417_INFO_OUT[] PDF417InfoOut;		/* 生成データ情報及び、メモリ領域情報 */
		/// <summary>
		/// Number of valid entries in PDF417InfoOut. This can be fewer than the array length.
		/// </summary>
		public int NumOfInfoOut;

	};


	#endregion
}
