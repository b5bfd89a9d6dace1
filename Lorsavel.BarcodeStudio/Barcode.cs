using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace Lorsavel.BarcodeStudio
{
	/// <summary>
	/// バーコードとバーコードコントロールに共通のメンバです。
	/// </summary>
	public interface IBarcode
	{
		BS_Error GetError();
		SizeF BarcodeSize { get; }
		BS_Error DrawBarcode(Graphics g, Point p);
		BS_Error DrawBarcode(Graphics g, PointF p);
		Image Image { get; }
	}

	/// <summary>
	/// バーコード作成時のエラー情報です。NOTHING はエラーなしを表します。
	/// </summary>
	[Flags]
	public enum BS_Error
	{
		NOTHING = 0,
		CHECKSUM = 1,
		EAN128AI = 2,
		CODECHAR = 4,
		CODELENGTH = 8,
		SEGMENT = 16,
		MAX_SIZE = 32,
		OTHER = 64,
	}

	/// <summary>
	/// バーコードの向き（時計回りの角度）です。
	/// </summary>
	public enum RotationAngle
	{
		None = 0,
		Rotate90 = 90,
		Rotate180 = 180,
		Rotate270 = 270,
	}

	public static class BarcodeStudioUtiles
	{
		/// <summary>
		/// 二つの配列が同じ長さで同じ内容なら true を返します。
		/// </summary>
		public static bool CompareByteArray(ref byte[] a, ref byte[] b)
		{
			if (a == null || b == null)
			{
				return a == b;
			}
			if (a.Length != b.Length)
			{
				return false;
			}
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// すべてのバーコードの基底クラスです。
	/// サブクラスは OutSymbol で符号化し、CalcBarcodeSize で大きさを決め、DrawSymbol で描画します。
	/// </summary>
	public abstract class Barcode : IBarcode, ICloneable
	{
		protected string strCode;
		protected StringBuilder strHRCCode;
		protected byte[] symbolArray;
		protected bool bEncode;
		protected BS_Error errorFlag = BS_Error.NOTHING;
		protected FontFamily fontFamilyHRC;
		protected FontStyle fontStyleHRC = FontStyle.Regular;
		protected float fltHRCFontSize = 8f;
		protected Color fontColor = Color.Black;
		protected Color barColor = Color.Black;
		protected bool bShowHRC = true;
		protected bool bDrawPixelUnit;
		protected GraphicsUnit pageUnit = GraphicsUnit.Millimeter;
		protected GraphicsUnit pageUnitConverted = GraphicsUnit.Millimeter;
		protected float fltBarWidth, fltBarHeight, fltQuietZone, fltHRCMargin;
		protected float fltBarWidthConverted, fltBarHeightConverted, fltQuietZoneConverted, fltHRCMarginConverted;
		protected SizeF sizeBarcode;

		private Color backColor = Color.White;
		private int intPrinterDPI = 600;
		private RotationAngle rotation = RotationAngle.None;
		// The world transform at the barcode's origin while DrawBarcode runs.
		private Matrix baseTransform;

		protected Barcode()
		{
			try
			{
				fontFamilyHRC = new FontFamily("ＭＳ ゴシック");
			}
			catch (ArgumentException)
			{
				fontFamilyHRC = FontFamily.GenericSansSerif;
			}
		}

		public abstract object Clone();
		protected abstract bool OutSymbol();
		protected abstract bool DrawSymbol(Graphics g);
		protected abstract SizeF CalcBarcodeSize();

		#region 描画の補助
		/// <summary>
		/// Converts a length between units by way of inches, with the same factors as the controls;
		/// Pixel counts PrinterDPI per inch.
		/// </summary>
		protected decimal ConvertUnit(decimal value, GraphicsUnit from, GraphicsUnit to)
		{
			decimal fromPerInch = UnitsPerInch(from), toPerInch = UnitsPerInch(to);
			if (fromPerInch == 0 || toPerInch == 0)
			{
				return value;
			}
			return value / fromPerInch * toPerInch;
		}

		private decimal UnitsPerInch(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Display: return 75;
				case GraphicsUnit.Point: return 72;
				case GraphicsUnit.Document: return 300;
				case GraphicsUnit.Millimeter: return 25.4M;
				case GraphicsUnit.Inch: return 1;
				case GraphicsUnit.Pixel: return intPrinterDPI;
				default: return 0;
			}
		}

		/// <summary>
		/// Chooses the drawing unit as Jan8 does and converts the user values into it. A zero bar
		/// width or height takes the given default in millimetres, and a zero quiet zone the given
		/// number of modules.
		/// </summary>
		protected void ConvertSettings(float defaultBarWidth, float defaultBarHeight, float defaultQuietZoneModules)
		{
			if (bDrawPixelUnit)
			{
				pageUnitConverted = GraphicsUnit.Pixel;
			}
			else
			{
				pageUnitConverted = pageUnit == GraphicsUnit.Pixel ? GraphicsUnit.Millimeter : pageUnit;
			}
			fltBarWidthConverted = fltBarWidth == 0.0f
				? (float)ConvertUnit((decimal)defaultBarWidth, GraphicsUnit.Millimeter, pageUnitConverted)
				: (float)ConvertUnit((decimal)fltBarWidth, pageUnit, pageUnitConverted);
			fltBarHeightConverted = fltBarHeight == 0.0f
				? (float)ConvertUnit((decimal)defaultBarHeight, GraphicsUnit.Millimeter, pageUnitConverted)
				: (float)ConvertUnit((decimal)fltBarHeight, pageUnit, pageUnitConverted);
			fltQuietZoneConverted = fltQuietZone == 0.0f
				? fltBarWidthConverted * defaultQuietZoneModules
				: (float)ConvertUnit((decimal)fltQuietZone, pageUnit, pageUnitConverted);
			fltHRCMarginConverted = (float)ConvertUnit((decimal)fltHRCMargin, pageUnit, pageUnitConverted);
		}

		/// <summary>
		/// The height of the HRC text in the drawing unit.
		/// </summary>
		protected float HRCHeight()
		{
			return (float)ConvertUnit((decimal)fltHRCFontSize, GraphicsUnit.Point, pageUnitConverted);
		}

		/// <summary>
		/// Sets sizeBarcode from the symbol's width and height, adding the HRC margin and text when
		/// the text is shown, and rounds pixel sizes half up.
		/// </summary>
		protected SizeF SetBarcodeSize(float width, float height)
		{
			if (bShowHRC)
			{
				height += fltHRCMarginConverted + HRCHeight();
			}
			if (pageUnitConverted == GraphicsUnit.Pixel)
			{
				width = (int)(width + 0.5);
				height = (int)(height + 0.5);
			}
			sizeBarcode = new SizeF(width, height);
			return sizeBarcode;
		}

		/// <summary>
		/// Draws symbolArray as elements, bars and spaces in turn from a bar, each narrow (0) or
		/// wide (1) at the given ratio, from x at y with the converted bar height; returns the x
		/// after the last element.
		/// </summary>
		protected float DrawElements(Graphics g, Brush brush, float x, float y, float ratio)
		{
			for (int i = 0; i < symbolArray.Length; i++)
			{
				float width = symbolArray[i] == 1 ? fltBarWidthConverted * ratio : fltBarWidthConverted;
				if (i % 2 == 0)
				{
					RotationFillRectangle(g, brush, x, y, width, fltBarHeightConverted);
				}
				x += width;
			}
			return x;
		}

		/// <summary>
		/// Draws a symbol of elements from the quiet zone, then its text centred under the bars.
		/// </summary>
		protected bool DrawElementSymbol(Graphics g, float ratio)
		{
			using (SolidBrush brush = new SolidBrush(barColor))
			{
				DrawElements(g, brush, fltQuietZoneConverted, 0, ratio);
			}
			RotationForHRC(g);
			DrawCentredHRC(g);
			return true;
		}

		/// <summary>
		/// The size of a symbol of elements between two quiet zones. Defaults: a 0.33 mm narrow
		/// width, a 10 mm bar height and a 10-module quiet zone.
		/// </summary>
		protected SizeF ElementSymbolSize(float ratio)
		{
			ConvertSettings(0.33f, 10f, 10);
			return SetBarcodeSize(ElementModules(ratio) * fltBarWidthConverted + fltQuietZoneConverted * 2,
				fltBarHeightConverted);
		}

		/// <summary>
		/// The width of symbolArray's elements in narrow widths.
		/// </summary>
		protected float ElementModules(float ratio)
		{
			float modules = 0;
			foreach (byte b in symbolArray)
			{
				modules += b == 1 ? ratio : 1;
			}
			return modules;
		}

		/// <summary>
		/// Draws strHRCCode centred under the bars, each line on its own.
		/// </summary>
		protected void DrawCentredHRC(Graphics g)
		{
			if (!bShowHRC)
			{
				return;
			}
			using (SolidBrush brush = new SolidBrush(fontColor))
			using (Font font = new Font(fontFamilyHRC, fltHRCFontSize, fontStyleHRC, GraphicsUnit.Point))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				float y = fltBarHeightConverted + fltHRCMarginConverted;
				g.DrawString(strHRCCode.ToString(), font, brush,
					new RectangleF(0, y, sizeBarcode.Width, sizeBarcode.Height - y), format);
			}
		}

		/// <summary>
		/// Fills a rectangle given in the unrotated barcode frame, mapped by hand for the current
		/// Rotation so that the edges stay axis-aligned.
		/// </summary>
		protected void RotationFillRectangle(Graphics g, Brush brush, float x, float y, float width, float height)
		{
			float w = sizeBarcode.Width, h = sizeBarcode.Height;
			switch (rotation)
			{
				case RotationAngle.Rotate90:
					g.FillRectangle(brush, h - y - height, x, height, width);
					break;
				case RotationAngle.Rotate180:
					g.FillRectangle(brush, w - x - width, h - y - height, width, height);
					break;
				case RotationAngle.Rotate270:
					g.FillRectangle(brush, y, w - x - width, height, width);
					break;
				default:
					g.FillRectangle(brush, x, y, width, height);
					break;
			}
		}

		/// <summary>
		/// Sets the world transform so that text drawn in the unrotated barcode frame lands rotated
		/// with the bars. It starts from the origin transform each time, so a second call changes
		/// nothing.
		/// </summary>
		protected void RotationForHRC(Graphics g)
		{
			if (baseTransform != null)
			{
				g.Transform = baseTransform;
			}
			switch (rotation)
			{
				case RotationAngle.Rotate90:
					g.TranslateTransform(sizeBarcode.Height, 0);
					break;
				case RotationAngle.Rotate180:
					g.TranslateTransform(sizeBarcode.Width, sizeBarcode.Height);
					break;
				case RotationAngle.Rotate270:
					g.TranslateTransform(0, sizeBarcode.Width);
					break;
			}
			g.RotateTransform((int)rotation);
		}

		protected static bool IsDigits(string value)
		{
			foreach (char c in value)
			{
				if (c < '0' || c > '9')
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Modulus 10 with weights 3 and 1, weight 3 on the rightmost of the given data digits.
		/// </summary>
		protected static int Modulus10(string digits, int count)
		{
			int sum = 0;
			for (int i = 0; i < count; i++)
			{
				int d = digits[count - 1 - i] - '0';
				sum += (i % 2 == 0) ? d * 3 : d;
			}
			return (10 - sum % 10) % 10;
		}

		/// <summary>
		/// お試し版の判定です。ライセンスを持たないため、常にお試し版として false を返します。
		/// </summary>
		protected bool otamesi()
		{
			return false;
		}
		#endregion

		#region 描画
		/// <summary>
		/// グラフィックオブジェクトにバーコードを描画します。
		/// p はバーコードを描画する単位（PageUnit、IsDrawPixelUnit の時は Pixel）での左上の位置です。
		/// </summary>
		/// <returns>エラーの情報を返します。</returns>
		public BS_Error DrawBarcode(Graphics g, Point p)
		{
			return DrawBarcode(g, new PointF(p.X, p.Y));
		}

		/// <summary>
		/// グラフィックオブジェクトにバーコードを描画します。
		/// p はバーコードを描画する単位（PageUnit、IsDrawPixelUnit の時は Pixel）での左上の位置です。
		/// </summary>
		/// <returns>エラーの情報を返します。</returns>
		public BS_Error DrawBarcode(Graphics g, PointF p)
		{
			bool bSymbol = OutSymbol();
			CalcBarcodeSize();
			GraphicsState state = g.Save();
			try
			{
				g.PageUnit = pageUnitConverted;
				g.TranslateTransform(p.X, p.Y);
				baseTransform = g.Transform;
				SizeF size = RotatedSize();
				using (SolidBrush backBrush = new SolidBrush(backColor))
				{
					g.FillRectangle(backBrush, 0, 0, size.Width, size.Height);
				}
				if (bSymbol)
				{
					DrawSymbol(g);
				}
			}
			finally
			{
				if (baseTransform != null)
				{
					baseTransform.Dispose();
					baseTransform = null;
				}
				g.Restore(state);
			}
			return errorFlag;
		}

		private SizeF RotatedSize()
		{
			if (rotation == RotationAngle.Rotate90 || rotation == RotationAngle.Rotate270)
			{
				return new SizeF(sizeBarcode.Height, sizeBarcode.Width);
			}
			return sizeBarcode;
		}

		/// <summary>
		/// 回転後のバーコードの大きさです。単位は描画に使う単位（IsDrawPixelUnit の時は Pixel）です。
		/// </summary>
		public SizeF BarcodeSize
		{
			get
			{
				OutSymbol();
				CalcBarcodeSize();
				return RotatedSize();
			}
		}

		public BS_Error GetError()
		{
			OutSymbol();
			return errorFlag;
		}

		/// <summary>
		/// バーコードのイメージを返します。解像度は PrinterDPI です。
		/// </summary>
		public Image Image
		{
			get
			{
				SizeF size = BarcodeSize;
				float w = (float)ConvertUnit((decimal)size.Width, pageUnitConverted, GraphicsUnit.Pixel);
				float h = (float)ConvertUnit((decimal)size.Height, pageUnitConverted, GraphicsUnit.Pixel);
				Bitmap bmp = new Bitmap(Math.Max(1, (int)Math.Ceiling(w)), Math.Max(1, (int)Math.Ceiling(h)));
				bmp.SetResolution(intPrinterDPI, intPrinterDPI);
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(backColor);
					DrawBarcode(g, new Point(0, 0));
				}
				return bmp;
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// Returns value when it lies in min..max; otherwise throws an ArgumentOutOfRangeException
		/// naming the property.
		/// </summary>
		protected static float CheckRange(float value, float min, float max, string name)
		{
			if (value < min || value > max)
			{
				throw new ArgumentOutOfRangeException(name, value, "範囲 : " + min + "～" + max);
			}
			return value;
		}

		/// <summary>
		/// Whether the symbology can carry the code; Code refuses any other with an ArgumentException.
		/// </summary>
		protected virtual bool IsValidCode(string value)
		{
			return true;
		}

		public virtual string Code
		{
			get { return strCode; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Code");
				}
				if (!IsValidCode(value))
				{
					throw new ArgumentException("コードが不正です。", "Code");
				}
				if (value != strCode)
				{
					strCode = value;
					bEncode = false;
				}
			}
		}

		public float BarWidth
		{
			get { return fltBarWidth; }
			set { fltBarWidth = CheckRange(value, 0, 100, "BarWidth"); }
		}

		public float BarHeight
		{
			get { return fltBarHeight; }
			set { fltBarHeight = CheckRange(value, 0, 1000, "BarHeight"); }
		}

		public float QuietZone
		{
			get { return fltQuietZone; }
			set { fltQuietZone = CheckRange(value, 0, 1000, "QuietZone"); }
		}

		public float HRCMargin
		{
			get { return fltHRCMargin; }
			set { fltHRCMargin = CheckRange(value, 0, 100, "HRCMargin"); }
		}

		public bool IsShowHRC
		{
			get { return bShowHRC; }
			set { bShowHRC = value; }
		}

		public bool IsDrawPixelUnit
		{
			get { return bDrawPixelUnit; }
			set { bDrawPixelUnit = value; }
		}

		public int PrinterDPI
		{
			get { return intPrinterDPI; }
			set
			{
				intPrinterDPI = (int)CheckRange(value, 1, 2000, "PrinterDPI");
			}
		}

		public GraphicsUnit PageUnit
		{
			get { return pageUnit; }
			set
			{
				if (!Enum.IsDefined(typeof(GraphicsUnit), value) || value == GraphicsUnit.World)
				{
					throw new InvalidEnumArgumentException("PageUnit", (int)value, typeof(GraphicsUnit));
				}
				pageUnit = value;
			}
		}

		public RotationAngle Rotation
		{
			get { return rotation; }
			set
			{
				if (!Enum.IsDefined(typeof(RotationAngle), value))
				{
					throw new InvalidEnumArgumentException("Rotation", (int)value, typeof(RotationAngle));
				}
				rotation = value;
			}
		}

		public Color BarColor
		{
			get { return barColor; }
			set { barColor = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Color HRCColor
		{
			get { return fontColor; }
			set { fontColor = value; }
		}

		public Font HRCFont
		{
			get { return new Font(fontFamilyHRC, fltHRCFontSize, fontStyleHRC, GraphicsUnit.Point); }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("HRCFont");
				}
				HRCFontSize = value.SizeInPoints;
				fontFamilyHRC = value.FontFamily;
				fontStyleHRC = value.Style;
			}
		}

		public float HRCFontSize
		{
			get { return fltHRCFontSize; }
			set
			{
				fltHRCFontSize = CheckRange(value, 1, 20, "HRCFontSize");
			}
		}

		public FontFamily HRCFontFamily
		{
			get { return fontFamilyHRC; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("HRCFontFamily");
				}
				fontFamilyHRC = value;
			}
		}

		public FontStyle HRCFontStyle
		{
			get { return fontStyleHRC; }
			set
			{
				// FontStyle is a set of flags, so any combination of the defined bits is valid.
				const FontStyle all = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout;
				if ((value & ~all) != 0)
				{
					throw new InvalidEnumArgumentException("HRCFontStyle", (int)value, typeof(FontStyle));
				}
				fontStyleHRC = value;
			}
		}
		#endregion
	}
}
