using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// Code128 の開始コードです。Auto は内容から開始コードとコードセットの切替を選びます。
	/// </summary>
	public enum Code128StartCodes
	{
		Auto,
		A,
		B,
		C,
	}

	/// <summary>
	/// Code128 の基底クラスです。サブクラスは strEncodedCode に符号化する文字列を作り、
	/// symbolArray を確保してから OutSymbol を呼びます。strEncodedCode carries full-width markers:
	/// １～４ FNC1～FNC4, Ｓ SHIFT, Ａ Ｂ Ｃ a code-set change, Ｄ the DEL character.
	/// symbolArray holds one byte a module (1 bar, 0 space); intModules of them are used.
	/// </summary>
	public abstract class Code128Base : Barcode
	{
		protected StringBuilder strEncodedCode;
		protected Code128StartCodes startCode;
		protected char cESCChar = '#';
		protected int intModules;
		private bool bAdjustBar;
		private int intBarCorrectionW;
		private int intBarCorrectionB;

		private const string ESCCharTable = "!\"#$%&'*+,-./:;<=>?@[\\]^_`{|}~";
		private const string Markers = "１２３４ＳＡＢＣＤ";
		private const int FNC1 = 102, FNC2 = 97, FNC3 = 96, SHIFT = 98, CODEC = 99, START = 103, STOP = 106;

		/// <summary>
		/// Bar and space widths in modules of the symbol values 0 to 106 (106 is the stop).
		/// </summary>
		private static readonly string[] Patterns = (
			"212222 222122 222221 121223 121322 131222 122213 122312 132212 221213 " +
			"221312 231212 112232 122132 122231 113222 123122 123221 223211 221132 " +
			"221231 213212 223112 312131 311222 321122 321221 312212 322112 322211 " +
			"212123 212321 232121 111323 131123 131321 112313 132113 132311 211313 " +
			"231113 231311 112133 112331 132131 113123 113321 133121 313121 211331 " +
			"231131 213113 213311 213131 311123 311321 331121 312113 312311 332111 " +
			"314111 221411 431111 111224 111422 121124 121421 141122 141221 112214 " +
			"112412 122114 122411 142112 142211 241211 221114 413111 241112 134111 " +
			"111242 121142 121241 114212 124112 124211 411212 421112 421211 212141 " +
			"214121 412121 111143 111341 131141 114113 114311 411113 411311 113141 " +
			"114131 311141 411131 211412 211214 211232 2331112").Split(' ');

		#region プロパティ
		/// <summary>
		/// Code128バーコードでの開始コードを設定／取得します。
		/// </summary>
		public Code128StartCodes StartCode
		{
			get { return startCode; }
			set
			{
				if (!Enum.IsDefined(typeof(Code128StartCodes), value))
				{
					throw new InvalidEnumArgumentException("StartCode", (int)value, typeof(Code128StartCodes));
				}
				if (startCode != value)
				{
					bEncode = false;
					startCode = value;
				}
			}
		}

		/// <summary>
		/// エスケープシーケンス中で使用するエスケープキャラクタを設定／取得します。
		/// </summary>
		public char ESCChar
		{
			get { return cESCChar; }
			set
			{
				if (ESCCharTable.IndexOf(value) == -1)
				{
					throw new ArgumentOutOfRangeException("ESCChar", value, "設定可能キャラクタ : " + ESCCharTable);
				}
				if (cESCChar != value)
				{
					bEncode = false;
					cESCChar = value;
				}
			}
		}

		/// <summary>
		/// バーの太さの補正を行うかを設定／取得します。
		/// </summary>
		public bool IsAdjustBar
		{
			get { return bAdjustBar; }
			set { bAdjustBar = value; }
		}

		/// <summary>
		/// 補正を行う時にスペースを太くするドット数です。範囲 : -2～2
		/// </summary>
		public int BarCorrectionW
		{
			get { return intBarCorrectionW; }
			set { intBarCorrectionW = (int)CheckRange(value, -2, 2, "BarCorrectionW"); }
		}

		/// <summary>
		/// 補正を行う時にバーを太くするドット数です。範囲 : -2～2
		/// </summary>
		public int BarCorrectionB
		{
			get { return intBarCorrectionB; }
			set { intBarCorrectionB = (int)CheckRange(value, -2, 2, "BarCorrectionB"); }
		}


		/// <summary>
		/// Code128 で表せるのは ASCII の文字のみです。
		/// </summary>
		protected override bool IsValidCode(string value)
		{
			foreach (char c in value)
			{
				if (c > 127)
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region 符号化
		/// <summary>
		/// Turns a code into strEncodedCode: an escape character followed by 1 to 4, S, A, B, C or D
		/// becomes its marker, a doubled escape character one escape character, anything else
		/// stays as written. Returns the text to print, without the markers.
		/// </summary>
		protected string EscapeConversion(string code)
		{
			StringBuilder printed = new StringBuilder(code.Length);
			for (int i = 0; i < code.Length; i++)
			{
				int marker = i + 1 < code.Length && code[i] == cESCChar ? "1234SABCD".IndexOf(code[i + 1]) : -1;
				if (marker >= 0)
				{
					strEncodedCode.Append(Markers[marker]);
					i++;
					continue;
				}
				strEncodedCode.Append(code[i]);
				printed.Append(code[i]);
				if (i + 1 < code.Length && code[i] == cESCChar && code[i + 1] == cESCChar)
				{
					i++;
				}
			}
			return printed.ToString();
		}

		/// <summary>
		/// Encodes strEncodedCode into symbolArray: the start character, the data with the code-set
		/// changes it needs, the modulo-103 check character and the stop.
		/// </summary>
		protected override bool OutSymbol()
		{
			string text = strEncodedCode.ToString();
			System.Collections.Generic.List<int> values = new System.Collections.Generic.List<int>();
			int i = 0;
			while (i < text.Length && text[i] == '１')
			{
				i++;
			}
			char set = startCode == Code128StartCodes.Auto ? ChooseSet(text, i, 'B') : startCode.ToString()[0];
			i = 0;
			// A code-set marker in front of the data chooses the start character.
			if (text.Length > 0 && "ＡＢＣ".IndexOf(text[0]) >= 0)
			{
				set = (char)(text[0] - 'Ａ' + 'A');
				i = 1;
			}
			values.Add(START + set - 'A');
			for (; i < text.Length; i++)
			{
				char c = text[i];
				int marker = Markers.IndexOf(c);
				if (marker >= 4 && marker <= 7)
				{
					if (marker == 4)
					{
						// SHIFT: the next character comes from the other of sets A and B.
						char other = set == 'A' ? 'B' : 'A';
						if (i + 1 < text.Length && Markers.IndexOf(text[i + 1]) < 0 && Value(other, text[i + 1]) >= 0)
						{
							set = SwitchTo(values, set, set == 'C' ? 'B' : set);
							values.Add(SHIFT);
							values.Add(Value(set == 'A' ? 'B' : 'A', text[++i]));
						}
						continue;
					}
					set = SwitchTo(values, set, (char)(c - 'Ａ' + 'A'));
					continue;
				}
				if (marker >= 0 && marker <= 3)
				{
					if (marker > 0 && set == 'C')
					{
						set = SwitchTo(values, set, 'B');
					}
					values.Add(marker == 0 ? FNC1 : marker == 1 ? FNC2 : marker == 2 ? FNC3 : (set == 'A' ? 101 : 100));
					continue;
				}
				if (c == 'Ｄ')
				{
					c = (char)127;
				}
				if (set == 'C' && IsDigitPair(text, i))
				{
					values.Add((text[i] - '0') * 10 + text[i + 1] - '0');
					i++;
					continue;
				}
				if (startCode == Code128StartCodes.Auto && set != 'C' && ChooseSet(text, i, set) == 'C')
				{
					set = SwitchTo(values, set, 'C');
					i--;
					continue;
				}
				if (set == 'C' || Value(set, c) < 0)
				{
					set = SwitchTo(values, set, Value('B', c) >= 0 ? 'B' : 'A');
				}
				values.Add(Value(set, c));
			}
			int check = values[0];
			for (int k = 1; k < values.Count; k++)
			{
				check += k * values[k];
			}
			values.Add(check % 103);
			values.Add(STOP);

			intModules = 0;
			foreach (int value in values)
			{
				string pattern = Patterns[value];
				for (int k = 0; k < pattern.Length; k++)
				{
					for (int m = pattern[k] - '0'; m > 0; m--)
					{
						symbolArray[intModules++] = (byte)(k % 2 == 0 ? 1 : 0);
					}
				}
			}
			strHRCCode = new StringBuilder(text);
			bEncode = true;
			return true;
		}

		private static bool IsDigitPair(string text, int i)
		{
			return i + 1 < text.Length && text[i] >= '0' && text[i] <= '9' && text[i + 1] >= '0' && text[i + 1] <= '9';
		}

		/// <summary>
		/// Set C for a run of four or more digits (two when they end the data; an odd run first
		/// takes one digit in the current set), else set B, or A for a control character.
		/// </summary>
		private static char ChooseSet(string text, int i, char current)
		{
			int digits = 0;
			while (i + digits < text.Length && text[i + digits] >= '0' && text[i + digits] <= '9')
			{
				digits++;
			}
			bool end = i + digits == text.Length || (text[i + digits] == '１' && i + digits + 1 == text.Length);
			if ((digits >= 4 || (digits >= 2 && end)) && digits % 2 == 0)
			{
				return 'C';
			}
			if (digits > 0 || i >= text.Length)
			{
				return current == 'C' ? 'B' : current;
			}
			return text[i] < 32 ? 'A' : 'B';
		}

		private static char SwitchTo(System.Collections.Generic.List<int> values, char from, char to)
		{
			if (from != to)
			{
				values.Add(to == 'A' ? 101 : to == 'B' ? 100 : CODEC);
			}
			return to;
		}

		/// <summary>
		/// The symbol value of c in set A or B, or -1 when the set lacks it.
		/// </summary>
		private static int Value(char set, char c)
		{
			if (c >= 32 && c <= 95)
			{
				return c - 32;
			}
			if (set == 'A')
			{
				return c < 32 ? c + 64 : -1;
			}
			return c >= 96 && c <= 127 ? c - 32 : -1;
		}
		#endregion

		#region 描画
		/// <summary>
		/// The width of a run of n modules, with the bar correction when it is on.
		/// </summary>
		private float RunWidth(int n, bool bar)
		{
			float width = n * fltBarWidthConverted;
			if (bAdjustBar)
			{
				width += (float)ConvertUnit(bar ? intBarCorrectionB : intBarCorrectionW, GraphicsUnit.Pixel, pageUnitConverted);
			}
			return width;
		}

		/// <summary>
		/// Walks the runs of bars and spaces; fills the bars when a brush is given. Returns the
		/// width of the bars.
		/// </summary>
		private float Runs(Graphics g, Brush brush)
		{
			float x = fltQuietZoneConverted;
			for (int i = 0; i < intModules;)
			{
				int n = 1;
				while (i + n < intModules && symbolArray[i + n] == symbolArray[i])
				{
					n++;
				}
				float width = RunWidth(n, symbolArray[i] == 1);
				if (brush != null && symbolArray[i] == 1)
				{
					RotationFillRectangle(g, brush, x, 0, width, fltBarHeightConverted);
				}
				x += width;
				i += n;
			}
			return x - fltQuietZoneConverted;
		}

		/// <summary>
		/// バーを描画します。目視文字はサブクラスが描画します。
		/// </summary>
		protected override bool DrawSymbol(Graphics g)
		{
			using (SolidBrush brush = new SolidBrush(barColor))
			{
				Runs(g, brush);
			}
			return true;
		}

		protected override SizeF CalcBarcodeSize()
		{
			// Defaults: a 0.33 mm module, a 10 mm bar height and a 10-module quiet zone.
			ConvertSettings(0.33f, 10f, 10);
			return SetBarcodeSize(SymbolWidth(), fltBarHeightConverted);
		}

		/// <summary>
		/// The width of the bars and the two quiet zones.
		/// </summary>
		protected float SymbolWidth()
		{
			return Runs(null, null) + fltQuietZoneConverted * 2;
		}
		#endregion
	}
}
