using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;

namespace Lorsavel.BarcodeStudio.TD
{
	/// <summary>
	/// Builds a QR symbol by passing the settings held in qrinfoin to the shared QRCodeEngine,
	/// caches the module bitmap in symbolArray and its size in QRSize, and draws one rectangle for
	/// each set bit; every property setter that changes an input clears bEncode and bQREncode so
	/// that the next OutSymbol call encodes again.
	/// </summary>
	public class QRCode : Barcode
	{
		private const int DEFAULT_QUIETZONE_SCALE = 4;
		private const float DEFAULT_MODULE_SIZE = 0.508F;
		private const int MIN_SEGMENT = 1;
		private const int MAX_SEGMENT = 16;
		private const int MIN_TYPE = 0;
		private const int MAX_TYPE = 40;

		/// <summary>
		/// Raw result code from the last GetQRBitStream call; OutSymbol maps it onto errorFlag.
		/// </summary>
		private int QRerrorflag;
		/// <summary>
		/// True while symbolArray and QRSize match qrinfoin; while it is set, OutSymbol returns at
		/// once without calling the engine.
		/// </summary>
		private bool bQREncode;
		private QR_INFO_IN qrinfoin = new QR_INFO_IN();

		/// <summary>
		/// Bytes last given through BinaryCode, or empty when the input came from Code; the array
		/// is stored as given, not copied.
		/// </summary>
		private byte[] binaryCode = new byte[0];
		/// <summary>
		/// Symbol size in modules as reported by the engine; CalcBarcodeSize and DrawSymbol both
		/// depend on it.
		/// </summary>
		private Size QRSize = new Size(0, 0);
		private QRCodeEngine qrcodeengine = QRCodeEngine.Get_QRCodeEngineInstance();

		public QRCode()
			: base()
		{
			// Until the constructor finishes bQREncode is still false, so the OutSymbol call below
			// really runs the engine once with these defaults.
			qrinfoin = new QR_INFO_IN();
			strCode = "http://www.vendor.example/products/";
			qrinfoin.Code = UnicodeStringToJISByteArray(strCode);
			qrinfoin.Level = (uint)QR_LEVEL.QR_LEVEL_Q;
			qrinfoin.Mode = (uint)QR_MODE.QR_LEVEL_8BIT;
			qrinfoin.Model = (uint)QR_MODEL.QR_MODEL_2;
			qrinfoin.Mask = (uint)QR_MASK.QR_MASK_AUTO;
			qrinfoin.Flags = 0;
			qrinfoin.Type = 0;
			qrinfoin.SegmentTotal = MIN_SEGMENT;
			qrinfoin.Segment = MIN_SEGMENT;

			OutSymbol();
			bEncode = true;
			bQREncode = true;
		}

		public override object Clone()
		{
			// A shallow copy, so the clone shares the binaryCode and symbolArray arrays with this
			// instance.
			QRCode newobj = (QRCode)MemberwiseClone();
			return (newobj);
		}
		protected byte[] UnicodeStringToJISByteArray(string code)
		{
			// Characters that Shift_JIS cannot represent go through the encoding's default
			// fallback, so the engine never receives them as written.
			Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
			return sjisEnc.GetBytes(code);
		}
		protected override System.Drawing.SizeF CalcBarcodeSize()
		{
			//出力単位の確認および間隔の計算 
			if (bDrawPixelUnit)
				pageUnitConverted = GraphicsUnit.Pixel;
			else if (pageUnit == GraphicsUnit.Pixel)
				pageUnitConverted = GraphicsUnit.Millimeter;
			else
				pageUnitConverted = pageUnit;
			
			// A width or height of zero means default, 0.508 mm per module converted into the
			// output unit; the quiet zone defaults to four module widths.
			if(fltBarWidth == 0)
				fltBarWidthConverted = (float)ConvertUnit((decimal)DEFAULT_MODULE_SIZE, GraphicsUnit.Millimeter, pageUnitConverted);
			else
				fltBarWidthConverted = (float)ConvertUnit((decimal)fltBarWidth, pageUnit, pageUnitConverted);
			if (fltBarHeight == 0)
				fltBarHeightConverted = (float)ConvertUnit((decimal)DEFAULT_MODULE_SIZE, GraphicsUnit.Millimeter, pageUnitConverted);
			else
				fltBarHeightConverted = (float)ConvertUnit((decimal)fltBarHeight, pageUnit, pageUnitConverted);

			if (fltQuietZone == 0)
				fltQuietZoneConverted = fltBarWidthConverted * DEFAULT_QUIETZONE_SCALE;
			else
				fltQuietZoneConverted = (float)ConvertUnit((decimal)fltQuietZone, pageUnit, pageUnitConverted);


			// A quiet zone is added on both sides; for example 21 modules at 0.508 mm give 10.668
			// + 2 × 2.032 = 14.732 mm.
			sizeBarcode.Width = (fltBarWidthConverted * QRSize.Width) + (fltQuietZoneConverted * 2);
			sizeBarcode.Height = (fltBarHeightConverted * QRSize.Height) + (fltQuietZoneConverted * 2);

			if (pageUnitConverted == GraphicsUnit.Pixel)
			{
				// Adding 0.5 before truncating rounds the positive pixel size to the nearest whole
				// pixel, so 14.5 becomes 15.
				sizeBarcode.Width = (int)(sizeBarcode.Width + 0.5);
				sizeBarcode.Height = (int)(sizeBarcode.Height + 0.5);
			}
			
			return sizeBarcode;
		}

		protected override bool OutSymbol()
		{
			if (bQREncode)
			{
				// The cached result leaves errorFlag as it was and returns true.
				return true;
			}

			// A segment position beyond the segment count is refused before the engine runs;
			// setting bQREncode keeps the engine from being called again until a property changes.
			if (qrinfoin.Segment > qrinfoin.SegmentTotal)
			{
				errorFlag = BS_Error.SEGMENT;
				bQREncode = true;
				return false;
			}

			// The engine fills symbolArray and QRSize and may update qrinfoin, which is passed by
			// ref.
			QRerrorflag = (int)qrcodeengine.GetQRBitStream(ref qrinfoin, out symbolArray, ref QRSize);
			bQREncode = true;
			// Engine result 0 (QRERROR.SUCCESS) clears errorFlag. Result 1 is the engine's refusal,
			// which the two checks below classify; 101, 102 and 103 map to CODECHAR, CODELENGTH and
			// SEGMENT. Any other result, or a refusal they do not classify, such as Model 1, is
			// OTHER.
			errorFlag = BS_Error.OTHER;
			if (QRerrorflag == (int)QRERROR.SUCCESS)
			{
				errorFlag = BS_Error.NOTHING;
			}
			else if (QRerrorflag == (int)QRERROR.INVALID_PARAMETER)
			{
				Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
				string str0 = sjisEnc.GetString(qrinfoin.Code);
				// Kanji mode with a single character that is also a single byte, such as "A",
				// counts as a bad code character.
				if (qrinfoin.Mode == (uint)QR_MODE.QR_LEVEL_KANJI && str0.Length == 1 && qrinfoin.Code.Length == str0.Length) 
				{
					errorFlag = BS_Error.CODECHAR;
				}
				// In automatic type mode, text with fewer characters than segments cannot be
				// split, e.g. "AB" with SegmentCount 3; this check runs after the Kanji one and
				// overrides it when both apply.
				if (qrinfoin.Type == (uint)QR_TYPE.TYPE_AUTO && qrinfoin.SegmentTotal != 1 && str0.Length < qrinfoin.SegmentTotal) 
				{
					errorFlag = BS_Error.SEGMENT;
				}
			}
			else if (QRerrorflag == (int)QR_ERROR.QR_ERR_CODEWORD_INVALIDCODE)
			{
				errorFlag = BS_Error.CODECHAR; 
			}
			else if (QRerrorflag == (int)QR_ERROR.QR_ERR_CODEWORD_COUNTOVER)
			{
				errorFlag = BS_Error.CODELENGTH;
			}
			else if (QRerrorflag == (int)_Err.QR_ERR_TOO_LARGE)
			{
				errorFlag = BS_Error.SEGMENT;
			}

			return errorFlag == BS_Error.NOTHING;
		}

		protected override bool DrawSymbol(System.Drawing.Graphics g)
		{
			System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(barColor);

			float x, y;
			y = x = fltQuietZoneConverted;
			int i = 0;
			// Bits are read least significant first, one module per bit, and the module count i
			// runs on across byte boundaries, so rows need not start on a byte.
			foreach (byte b in symbolArray)
			{
				for (byte bit = 1; bit != 0; bit <<= 1)
				{
					if ((b & bit) != 0)
					{
						RotationFillRectangle(g, br, x, y, fltBarWidthConverted, fltBarHeightConverted);
					}
					x += fltBarWidthConverted;
					i += 1;
					// QRSize.Width must be positive here because it is the divisor; after every
					// Width modules the next row starts back at the left quiet zone.
					if (i % QRSize.Width == 0)
					{
						y += fltBarHeightConverted;
						x = fltQuietZoneConverted;
					}
				}
			}

			br.Dispose();
			br = null;
			return (true);
		}

		public override string Code
		{
			get { return (strCode); }
			set 
			{
				// When otamesi() returns false the assignment is dropped without an error.
				if (!otamesi()) 
				{
					return;
				}

				if (value != null)
				{
					// An unchanged string keeps the cached symbol. A new string replaces the
					// engine input with its Shift_JIS bytes and clears any earlier BinaryCode, so
					// setting those bytes again counts as a change.
					if (!strCode.Equals(value))
					{
						bEncode = false;
						bQREncode = false;
						strCode = value;										// コードが変われば
						qrinfoin.Code = UnicodeStringToJISByteArray(strCode);	// QR専用のコードスタイルにあわせて更新
						binaryCode = new byte[0];
					}
				}
				else
				{
					ArgumentNullException ex = new ArgumentNullException("Code");
					ex.Source = this.GetType().ToString() + ".Code";
					throw ex;
				}
			}
		}
		public byte[] BinaryCode
		{
			get 
			{
				return binaryCode;
			}
			set
			{
				if (value == null)
				{
					ArgumentNullException ex = new ArgumentNullException("BinaryCode");
					ex.Source = this.GetType().ToString() + ".BinaryCode";
					throw ex;
				}
				// An empty array or one with the same contents is ignored. Otherwise the bytes
				// replace the engine input, while strCode stays as before, so Code still returns
				// the old text.
				if (value.Length != 0 && !BarcodeStudioUtiles.CompareByteArray(ref binaryCode, ref value))
				{
					bEncode = false;
					bQREncode = false;
					binaryCode = value;
					qrinfoin.Code = value;
				}
			}
		}
		public QR_MODEL Model
		{
			get { return (QR_MODEL)qrinfoin.Model; }
			set
			{
				// The enum converter rejects numbers that are not defined values of QR_MODEL; the
				// same check guards Mode, Level and Mask below.
				if (!TypeDescriptor.GetConverter(typeof(QR_MODEL)).IsValid(value))
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("Model", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Model";
					throw ex;
				}
				if (qrinfoin.Model != (uint)value)
				{
					bEncode = false;
					bQREncode = false;
					qrinfoin.Model = (uint)value;
				}
			}
		}
		public QR_MODE Mode
		{
			get { return (QR_MODE)qrinfoin.Mode; }
			set
			{
				if (!TypeDescriptor.GetConverter(typeof(QR_MODE)).IsValid(value))
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("Mode", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Mode";
					throw ex;
				}
				if (qrinfoin.Mode != (uint)value)
				{
					bEncode = false;
					bQREncode = false;
					qrinfoin.Mode = (uint)value;
				}
			}
		}
		public QR_LEVEL Level
		{
			get { return (QR_LEVEL)qrinfoin.Level; }
			set
			{
				if (!TypeDescriptor.GetConverter(typeof(QR_LEVEL)).IsValid(value))
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("Level", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Level";
					throw ex;
				}
				if (qrinfoin.Level != (uint)value)
				{
					bEncode = false;
					bQREncode = false;
					qrinfoin.Level = (uint)value;
				}
			}
		}
		public QR_MASK Mask
		{
			get { return (QR_MASK)qrinfoin.Mask; }
			set
			{
				if (!TypeDescriptor.GetConverter(typeof(QR_MASK)).IsValid(value))
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("Mask", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Mask";
					throw ex;
				}
				if (qrinfoin.Mask != (uint)value)
				{
					bEncode = false;
					bQREncode = false;
					qrinfoin.Mask = (uint)value;
				}
			}
		}
		public int Type
		{
			get { return (int)qrinfoin.Type; }
			set
			{
				// The range is 0 to 40; OutSymbol treats the value equal to QR_TYPE.TYPE_AUTO as
				// automatic type selection.
				if (MIN_TYPE > value || value > MAX_TYPE)
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + 
						this.GetType().ToString() + ".Type\r\n範囲 : 0～40");
					ex.Source = this.GetType().ToString() + ".Type";
					throw ex;
				}
				if ((int)qrinfoin.Type != value)
				{
					bEncode = false;
					bQREncode = false;
					qrinfoin.Type = (uint)value;
				}
			}
		}
		public int SegmentCount
		{
			get { return (int)qrinfoin.SegmentTotal; }
			set
			{
				if (MIN_SEGMENT > value || value > MAX_SEGMENT)
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + 
						this.GetType().ToString() + ".SegmentCount\r\n範囲 : 1～16");
					ex.Source = this.GetType().ToString() + ".SegmentCount";
					throw ex;
				}
				// SegmentCount and SegmentPosition are checked separately here; a position greater
				// than the count is accepted and only rejected by OutSymbol.
				if ((int)qrinfoin.SegmentTotal != value)
				{
					bEncode = false;
					bQREncode = false;
					qrinfoin.SegmentTotal = (uint)value;
				}
			}
		}
		public int SegmentPosition
		{
			get { return (int)qrinfoin.Segment; }
			set
			{
				if (MIN_SEGMENT > value || value > MAX_SEGMENT)
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + 
						this.GetType().ToString() + ".SegmentPosition\r\n範囲 : 1～16");
					ex.Source = this.GetType().ToString() + ".SegmentPosition";
					throw ex;
				}
				if ((int)qrinfoin.Segment != value)
				{
					bEncode = false;
					bQREncode = false;
					qrinfoin.Segment = (uint)value;
				}
			}
		}

	}
}
