/*
 * Wraps an encoding engine to produce PDF417 barcodes as a Barcode subclass. Public properties
 * write into one input info object and clear the encode flags whenever a value actually changes.
 * OutSymbol then re-encodes only when bPDF417Encode is false, caching the module matrix in
 * symbolArray. CalcBarcodeSize turns the matrix's module width and height into a drawing size in
 * the chosen unit. DrawSymbol paints one square per dark module, offset by the quiet zone.
 */
namespace Lorsavel.BarcodeStudio.TD {
	using System;
	using System.Text;
	using System.Drawing;
	using System.ComponentModel;
	using Lorsavel.BarcodeStudio;

	public class PDF417 : Barcode {
		// Convert初期値用
		private const int   DEFAULT_QUIETZONE_SCALE = 2;
		private const float DEFAULT_MODULE_SIZE = 0.254F;
		// INFO_IN値
		private const int MIN_SEGMENT = 1;
		private const int MAX_SEGMENT = 99999;
		private const int MIN_ROWS = 3;
		private const int MAX_ROWS = 90;
		private const int MIN_COLUMNS = 1;
		private const int MAX_COLUMNS = 30;
		private const float MIN_ASPECTRATIO = 0.1f;
		private const float MAX_ASPECTRATIO = 10.0f;
		private const int MIN_ERRORLEVEL = -1;
		private const int MAX_ERRORLEVEL = 8;

		/// <summary>
		/// Handle returned by CreatePDF417 and passed back to OutputPDF417 to fetch that symbol's
		/// output.
		/// </summary>
		private int index;
		/// <summary>
		/// Cache flag: while true, OutSymbol returns at once without encoding. Every setter that
		/// changes an input clears it.
		/// </summary>
		private bool bPDF417Encode = false;
		
		private PDF417_INFO_IN pdf417infoin = new PDF417_INFO_IN();
		private PDF417_INFO_OUT pdf417infoout = new PDF417_INFO_OUT();
		private byte[] binaryCode = new byte[0];

		private PDF417Engine pdf417engine = PDF417Engine.GetPDF417EngineInstance();

		/// <summary>
		/// The flag is still false when OutSymbol runs here, so the default data is really encoded
		/// before both flags are set.
		/// </summary>
		public PDF417() {
			pdf417infoin = new PDF417_INFO_IN();

			strCode = "http://www.barcode-vendor.example/barcodestudio/";

			pdf417infoin.InputData = UnicodeStringToJISByteArray(strCode);
			pdf417infoin.ErrorCorrectLevel = MIN_ERRORLEVEL;
			pdf417infoin.InputMode = 1;
			pdf417infoin.ProcessMode = 1;
			pdf417infoin.Rows = -1;
			pdf417infoin.Columns = -1;
			pdf417infoin.SymbolAspectRatio = 0.5f;
			pdf417infoin.MacroInfoIn.Use = false;

			OutSymbol();
			bEncode = true;
			bPDF417Encode = true;
		}

		/// <summary>
		/// Shallow copy: the input and output info objects, byte arrays and engine reference are
		/// shared with the original.
		/// </summary>
		public override object Clone() {
			PDF417 clone = (PDF417)this.MemberwiseClone();

			return clone;
		}

		/// <summary>
		/// Text goes to the engine as Shift_JIS bytes, so Code and the InputSize derived from it
		/// count bytes, not chars.
		/// </summary>
		protected byte[] UnicodeStringToJISByteArray(string code) {
			Encoding enc = Encoding.GetEncoding("Shift_JIS");
			byte[] convertArray;

			convertArray =  enc.GetBytes(code);

			return convertArray;
		}

		protected override System.Drawing.SizeF CalcBarcodeSize() {
			if(bDrawPixelUnit) {
				pageUnitConverted = GraphicsUnit.Pixel;
			} else if(pageUnit == GraphicsUnit.Pixel) {
				pageUnitConverted = GraphicsUnit.Millimeter;
			} else {
				pageUnitConverted = pageUnit;
			}

			// A zero bar width means the default 0.254 mm module. Height always equals width, so
			// modules are square.
			if(fltBarWidth == 0.0F) {
				fltBarWidthConverted =(float) ConvertUnit((decimal)DEFAULT_MODULE_SIZE, GraphicsUnit.Millimeter, pageUnitConverted);
			} else {
				fltBarWidthConverted=(float) ConvertUnit((decimal)fltBarWidth, pageUnit, pageUnitConverted);
			}
			fltBarHeightConverted=fltBarWidthConverted;
			// A zero quiet zone defaults to two modules. Example with the defaults and a
			// 100-module-wide symbol: width = 0.254 * 100 + 0.508 * 2 = 26.416 mm.
			if(fltQuietZone == 0.0F) {
				fltQuietZoneConverted = fltBarWidthConverted * DEFAULT_QUIETZONE_SCALE;
			} else {
				fltQuietZoneConverted = (float)ConvertUnit((decimal)fltQuietZone, pageUnit, pageUnitConverted);
			}
		
			sizeBarcode.Width = fltBarWidthConverted * pdf417infoout.Width + fltQuietZoneConverted * 2.0F;
			sizeBarcode.Height = fltBarHeightConverted * pdf417infoout.Height + fltQuietZoneConverted * 2.0F;
			// Pixel sizes are rounded to the nearest whole pixel by adding 0.5 and truncating, so
			// 26.4 becomes 26 and 26.5 becomes 27.
			if( pageUnitConverted == GraphicsUnit.Pixel ) {
				sizeBarcode.Width = (int)( sizeBarcode.Width + 0.5 );
				sizeBarcode.Height = (int)( sizeBarcode.Height + 0.5 );
			}

			return sizeBarcode;
		}

		protected override bool OutSymbol() {
			try {
				// Input is unchanged since the last encode, so the cached symbolArray and
				// errorFlag stand.
				if(bPDF417Encode) {
					return true;
				}
				// The byte count is taken from the current data on each encode, so Code and
				// BinaryCode never have to set it.
				pdf417infoin.InputSize = (uint)pdf417infoin.InputData.Length;
				PDF417ERROR ret = pdf417engine.CreatePDF417(pdf417infoin, ref index);
				if(ret == 0) {
					ret = pdf417engine.OutputPDF417(index, ref pdf417infoout);
				}
				if(ret == 0) {
					symbolArray = pdf417infoout.OutputData;
				}

				// Set even when encoding fails, so the same failure is reported without retrying
				// until an input changes.
				bPDF417Encode = true;
				// Engine codes map to BS_Error: symbol too small becomes CODELENGTH, input-mode
				// failure CODECHAR, size check MAX_SIZE, anything else OTHER.
				if( ret == 0 ) {
					errorFlag = BS_Error.NOTHING;
				} else if( ret == PDF417ERROR.INSUFFICIENT_SYMBOLSIZE ) {
					errorFlag = BS_Error.CODELENGTH;
				} else if( ret == PDF417ERROR.CREATE_INPUTMODE ) {
					errorFlag = BS_Error.CODECHAR;
				} else if( ret == PDF417ERROR.CHECKPARAM_MAX_SIZE ) {
					errorFlag = BS_Error.MAX_SIZE;
				} else {
					errorFlag = BS_Error.OTHER;
				}
			}
			finally {
			}
			return errorFlag == BS_Error.NOTHING;
		}

		protected override bool DrawSymbol(Graphics g) {
			SolidBrush fgBrush = new SolidBrush(barColor);
			float x;
			float y;
			x = fltQuietZoneConverted;
			y = fltQuietZoneConverted;
			int i=0;
			// symbolArray is row-major, pdf417infoout.Width bytes per row, and any non-zero byte
			// is a dark module. With Width 3, the third byte resets i and moves y down one module.
			foreach(byte c in symbolArray) {
				i++;
				if(c!=0) {
					RotationFillRectangle(g,fgBrush, x,y, fltBarWidthConverted, fltBarWidthConverted);
				}
				if(i>=pdf417infoout.Width) {
					i=0;
					y = y + fltBarWidthConverted;
					x = fltQuietZoneConverted;
				} else {
					x = x +fltBarWidthConverted;
				}
			}
			fgBrush.Dispose();
			fgBrush = null;
			return true;
		}

		public override string Code {
			get {
				return strCode;
			}
			set {
				// When otamesi() returns false, the assignment is dropped silently.
				if(!otamesi()) {
					return;
				}
				if(value==null) {
					ArgumentNullException e = new ArgumentNullException("Code");
					e.Source = this.GetType().ToString() + ".Code";
					throw(e);
				}
				// Assigning an equal string keeps the cache. A new string also empties binaryCode,
				// so the text becomes the encoded source.
				if(!strCode.Equals(value)) {
					bEncode = false;
					bPDF417Encode = false;
					strCode = value;
					pdf417infoin.InputData = UnicodeStringToJISByteArray(strCode);
					binaryCode = new byte[0];
				}
			}
		}

		public byte[] BinaryCode {
			get {
				return binaryCode;
			}
			set {
				if(value==null) {
					ArgumentNullException e = new ArgumentNullException("BinaryCode");
					e.Source = this.GetType().ToString() + ".BinaryCode";
					throw(e);
				}
				// An empty array is ignored, and the comparison is by content. The caller's array
				// itself becomes the engine input, replacing the Code bytes, while strCode keeps
				// its old text.
				if(value.Length!=0 && !BarcodeStudioUtiles.CompareByteArray(ref this.binaryCode, ref value)) {
					bEncode = false;
					bPDF417Encode = false;
					this.binaryCode = value;
					pdf417infoin.InputData = value;
				}
			}
		}

		public PDF417_PROCESS_MODE ProcessMode {
			get {
				return (PDF417_PROCESS_MODE)pdf417infoin.ProcessMode;
			}
			set {
				// The value is checked against the defined enum members through the TypeDescriptor
				// converter.
				if(!(TypeDescriptor.GetConverter(typeof(PDF417_PROCESS_MODE)).IsValid(value))) {
					InvalidEnumArgumentException e =
						new InvalidEnumArgumentException("ProcessMode", (int)value, value.GetType());
					e.Source = this.GetType().ToString() + ".ProcessMode";
					throw(e);
				}
				if(pdf417infoin.ProcessMode != (uint)value) {
					bEncode = false;
					bPDF417Encode = false;
					pdf417infoin.ProcessMode = (int)value;
				}
			}
		}

		public PDF417_INPUT_MODE InputMode {
			get {
				return (PDF417_INPUT_MODE)pdf417infoin.InputMode;
			}
			set {
				if(!(TypeDescriptor.GetConverter(typeof(PDF417_INPUT_MODE)).IsValid(value))) {
					InvalidEnumArgumentException e =
						new InvalidEnumArgumentException("InputMode", (int)value, value.GetType());
					e.Source = this.GetType().ToString() + ".InputMode";
					throw(e);
				}
				if(pdf417infoin.InputMode != (uint)value) {
					bEncode = false;
					bPDF417Encode = false;
					pdf417infoin.InputMode = (int)value;
				}
			}
		}

		public int ErrorCorrectLevel {
			get {
				return pdf417infoin.ErrorCorrectLevel;
			}
			set {
				// Accepted range is -1 through 8. The constructor starts at -1.
				if( (MIN_ERRORLEVEL > value) || (value > MAX_ERRORLEVEL)) {
					ArgumentOutOfRangeException e =
						new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".ErrorCorrectLevel"
						+ "\r\n範囲 : " + MIN_ERRORLEVEL + "～" + MAX_ERRORLEVEL);
					e.Source = this.GetType().ToString() + ".ErrorCorrectLevel";
					throw(e);
				}
				if(pdf417infoin.ErrorCorrectLevel != value) {
					bEncode = false;
					bPDF417Encode = false;
					pdf417infoin.ErrorCorrectLevel = value;
				}
			}
		}

		public float SymbolAspectRatio {
			get {
				return pdf417infoin.SymbolAspectRatio;
			}
			set {
				// Accepted range is 0.1 through 10. The constructor uses 0.5.
				if( (MIN_ASPECTRATIO > value) || (value > MAX_ASPECTRATIO)) {
					ArgumentOutOfRangeException e =
						new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".SymbolAspectRatio"
						+ "\r\n範囲 : 0.1～10");
					e.Source = this.GetType().ToString() + ".SymbolAspectRatio";
					throw(e);
				}
				if(pdf417infoin.SymbolAspectRatio != value) {
					bEncode = false;
					bPDF417Encode = false;
					pdf417infoin.SymbolAspectRatio = value;
				}
			}
		}

		public int Rows {
			get {
				return pdf417infoin.Rows;
			}
			set {
				// -1 is accepted outside the 3 to 90 range. The constructor starts Rows at -1.
				if (value != -1)
				{
					if ((MIN_ROWS > value) || (value > MAX_ROWS)) {
						ArgumentOutOfRangeException e =
							new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Rows"
							+ "\r\n範囲 : -1, " + MIN_ROWS + "～" + MAX_ROWS);
						e.Source = this.GetType().ToString() + ".Rows";
						throw(e);
					}
				}
				if(pdf417infoin.Rows != value) {
					bEncode = false;
					bPDF417Encode = false;
					pdf417infoin.Rows = value;
				}
			}
		}

		public int Columns {
			get {
				return pdf417infoin.Columns;
			}
			set {
				// -1 is accepted besides 1 through 30. The constructor starts Columns at -1.
				if( value != -1 ) {
					if( (MIN_COLUMNS > value) || (value > MAX_COLUMNS)) {
						ArgumentOutOfRangeException e = 
							new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Columns"
							+ "\r\n範囲 : -1～" + MAX_COLUMNS);
						e.Source = this.GetType().ToString() + ".Columns";
						throw(e);
					}
				}
				if(pdf417infoin.Columns != value) {
					bEncode = false;
					bPDF417Encode = false;
					pdf417infoin.Columns = value;
				}
			}
		}
	}
}
