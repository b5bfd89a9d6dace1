/*
 * Provides an abstract Windows Forms control that displays a barcode held in the protected barcode
 * field, which each derived control must assign in its constructor because nearly every member
 * reads it. Most public properties forward to the matching member of barcode. If the barcode
 * setter throws, the control throws its own exception type with the property name in Source, and
 * it calls Refresh only after a successful set. A refresh or a resize leads to OnPaint, which in
 * AutoSize mode first fits the control to the barcode and then draws it at the top-left corner.
 * BSClassDesigner hides inherited control properties from the designer's property grid.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using Lorsavel.BarcodeStudio;

namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// Makes design-time hosts use BSClassDesigner, so the property grid shows the filtered list
	/// rather than every inherited UserControl property.
	/// </summary>
	[Designer(typeof(BSClassDesigner))]
	public abstract class BarcodeStudioBase : System.Windows.Forms.UserControl, IBarcode
	{
		/// <summary>
		/// Null until a derived constructor assigns it, which happens after this base constructor
		/// has run; forwarding properties, OnPaint, DrawBarcode and GetBarcode all dereference it.
		/// </summary>
		protected Barcode barcode;

		/// <summary>
		/// Read only by OnPaint to choose between fitting the control to the barcode and drawing at
		/// pixel scale; changed through SizeMode.
		/// </summary>
		private BSCSizeMode sizemode;
		/// <summary>
		/// Backing store for BackgroundColor, kept apart from the barcode's own BackColor; the
		/// constructor sets it to the system Control color, but base.BackColor changes only when
		/// BackgroundColor is assigned.
		/// </summary>
		private Color BGColor;

		#region 標準
		/// <summary>
		/// Never assigned in this class, so the Dispose guard skips it here.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public BarcodeStudioBase()
		{
			InitializeComponent();
			// Any change to the control's size triggers an immediate repaint, so the AutoSize
			// calculation and the drawn barcode follow the new bounds.
			this.Resize += new EventHandler(BarcodeStudioBase_Resize);

			BGColor = Color.FromKnownColor(KnownColor.Control);

		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.Name = "BarcodeStudioBase";
			this.Load += new System.EventHandler(this.BarcodeStudioBase_Load);
		}

		#region Resize
		protected void BarcodeStudioBase_Resize(object sender, EventArgs e)
		{
			// Refresh invalidates and paints synchronously rather than waiting for a later paint
			// message.
			this.Refresh();
		}
		#endregion
		#region 描画処理
		/// <summary>
		/// グラフィックオブジェクトにバーコードを描画します。
		/// 描画時の大きさは指定した位置を左上として、BarcodeSizeのサイズになります。
		/// このメソッドを使用する場合は、コントロールのSizeModeをAutoSizeに設定する
		/// 必要があります。
		/// </summary>
		/// <param name="g">バーコードを描画するグラフィックオブジェクト</param>
		/// <param name="p">バーコードを描画する左上の位置</param>
		/// <returns>エラーの情報を返します。</returns>
		public BS_Error DrawBarcode(Graphics g, Point p) {
			// Draws onto any Graphics, such as a printer page, independently of this control's
			// size mode; the BS_Error comes straight from barcode.
			return barcode.DrawBarcode(g, p);
		}
		/// <summary>
		/// グラフィックオブジェクトにバーコードを描画します。
		/// 描画時の大きさは指定した位置を左上として、BarcodeSizeのサイズになります。
		/// このメソッドを使用する場合は、コントロールのSizeModeをAutoSizeに設定する
		/// 必要があります。
		/// </summary>
		/// <param name="g">バーコードを描画するグラフィックオブジェクト</param>
		/// <param name="pf">バーコードを描画する左上の位置</param>
		/// <returns>エラーの情報を返します。</returns>
		public BS_Error DrawBarcode(Graphics g, PointF pf) {
			return barcode.DrawBarcode(g, pf);
		}

		/// <summary>
		/// Does not call base.OnPaint, so handlers attached to this control's Paint event are not
		/// raised by this override; derived controls reach this method through their own
		/// base.OnPaint calls.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			Point ploc = new Point(0, 0);
			switch (sizemode) {
				case BSCSizeMode.AutoSize:
					// In pixel units the barcode size is already in pixels and is applied
					// directly; ToSize truncates, so 120.7 x 40.2 becomes 120 x 40.
					if (barcode.IsDrawPixelUnit) {
						this.Size = barcode.BarcodeSize.ToSize();
					} else {
						GraphicsUnit gp = barcode.PageUnit;
						// A Pixel page unit is treated as millimetres here, so the conversion
						// below always starts from a physical unit.
						if (gp == GraphicsUnit.Pixel)gp = GraphicsUnit.Millimeter;
						// Uses the screen DPI of the paint Graphics: a 50 mm width at DpiX 96
						// gives 50 / 25.4 × 96 ≈ 188.98, which the int cast truncates to 188.
						Size s = new Size((int)ConvertUnit((decimal)barcode.BarcodeSize.Width, gp, GraphicsUnit.Pixel, pe.Graphics.DpiX, false),
							(int)ConvertUnit((decimal)barcode.BarcodeSize.Height, gp, GraphicsUnit.Pixel, pe.Graphics.DpiY, false));
						// A changed Size raises Resize, whose handler calls Refresh, so a paint at
						// the new bounds follows; if the size is unchanged, no Resize is raised
						// and drawing goes on.
						Size = s;
					}
					break;
				case BSCSizeMode.Normal:
					// Normal mode draws at pixel scale from the origin; any part of the barcode
					// beyond the control's bounds is clipped.
					pe.Graphics.PageUnit = GraphicsUnit.Pixel;
					break;
			}
			barcode.DrawBarcode(pe.Graphics, ploc);
		}
		#endregion
		#region 単位変換
		/// <summary>
		/// Converts var from unit pb to unit pa by first turning it into inches and then into the
		/// target unit, using 75 per inch for Display, DPI for Pixel, 72 for Point, 300 for
		/// Document and 25.4 for Millimeter; OnPaint passes bflag as false.
		/// </summary>
		protected decimal ConvertUnit(decimal var, GraphicsUnit pb, GraphicsUnit pa, float DPI, bool bflag)
		{
			decimal p;
			//受け取った値を一度Inchに合わせる
			switch (pb)
			{
				case GraphicsUnit.Display:
					p = var / 75;
					break;
				case GraphicsUnit.Pixel:
					// For example, 300 px at 600 DPI gives 0.5 inch; a DPI of 0 makes the decimal
					// division throw DivideByZeroException.
					p = var / (decimal)DPI;
					break;
				case GraphicsUnit.Point:
					p = var / 72;
					break;
				case GraphicsUnit.Inch:
					p = var;
					break;
				case GraphicsUnit.Document:
					p = var / 300;
					break;
				case GraphicsUnit.Millimeter:
					p = var / 25.4M;
					break;
				// World, or any other unit not listed, returns the input unchanged and skips the
				// second switch; the same holds for an unlisted target unit below.
				default:
					return var;
			}

			//Inchの値から目的の単位に変換する
			switch (pa)
			{
				case GraphicsUnit.Display:
					p = p * 75;
					break;
				case GraphicsUnit.Pixel:
					if (bflag)
					{
						// With bflag set, a Pixel target is multiplied by 25.4 instead of by DPI,
						// so 1 inch yields 25.4.
						p = p * 25.4M;
						break;
					}
					p = p * (decimal)DPI;
					break;
				case GraphicsUnit.Point:
					p = p * 72;
					break;
				case GraphicsUnit.Inch:
					break;
				case GraphicsUnit.Document:
					p = p * 300;
					break;
				case GraphicsUnit.Millimeter:
					p = p * 25.4M;
					break;
				default:
					return var;
			}
			// Example: 72 Point to Document gives 72 / 72 = 1 inch, then × 300 = 300.
			return p;
		}
		#endregion

		#region ロード
		private void BarcodeStudioBase_Load(object sender, EventArgs e) { 
		}
		#endregion

		#endregion

		/// <summary>
		/// Hands out what barcode.Clone produces, cast to IBarcode, instead of the field itself;
		/// the cast throws InvalidCastException if that object does not implement IBarcode.
		/// </summary>
		public virtual IBarcode GetBarcode()
		{
			return (IBarcode)barcode.Clone();
		}

		#region コントロールサイズ
		/// <summary>
		/// DefaultValue only tells the designer which value to treat as the default for reset and
		/// serialization; it does not initialize sizemode.
		/// </summary>
		[Category("動作"),
		Description("コントロールサイズの変更をどのように扱うかを制御します。\r\nNomal:左上から描画します。\r\nAutoSize:バーコードのサイズにコントロールのサイズを合わせます。"),
		DefaultValue(BSCSizeMode.Normal),
		Browsable(true)]
		public BSCSizeMode SizeMode
		{
			get { return sizemode; }
			set
			{
				// The enum converter's IsValid rejects numeric values that name no member, such as
				// (BSCSizeMode)99, which a plain cast would let through; Source is built from
				// GetType, so a derived control reports its own type name.
				if (!TypeDescriptor.GetConverter(typeof(BSCSizeMode)).IsValid(value))
				{
					InvalidEnumArgumentException ex =
						new InvalidEnumArgumentException("SizeMode", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".SizeMode";
					throw ex;
				}
				sizemode = value;
				this.Refresh();
			}
		}
		#endregion

		#region 回転
		[Category("配置"),
		Description("バーコードの向きを示します。"),
		DefaultValue(RotationAngle.None),
		Browsable(true)]
		public RotationAngle Rotation
		{
			// Rotation is stored on barcode, not on the control, so clones from GetBarcode carry
			// it along with the other barcode settings.
			get { return barcode.Rotation; }
			set
			{
				if (!TypeDescriptor.GetConverter(typeof(RotationAngle)).IsValid(value))
				{
					InvalidEnumArgumentException ex =
						new InvalidEnumArgumentException("Rotation", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Rotation";
					throw ex;
				}
				barcode.Rotation = value;
				this.Refresh();
			}
		}

		#endregion

		#region バーコードプロパティ
		[Category("バーコード設定"),
		Description("バーコードのコードです。"),
		Browsable(true)]
		public string Code
		{
			get { return barcode.Code; }
			set
			{
				// Any exception from barcode.Code, whatever its type, is replaced by
				// ArgumentOutOfRangeException without the original attached, and the repaint below
				// is skipped.
				try
				{
					barcode.Code = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("コードが不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Code");
					ex.Source = this.GetType().ToString() + ".Code";
					throw ex;
				}
				this.Refresh();
			}
		}

		[Category("バーコード設定"),
		Description("バーコードのバーの幅です。\r\n0の場合は既定の幅になります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～100"),
		Browsable(true)]
		public float BarWidth
		{
			get { return barcode.BarWidth; }
			set
			{
				// The range in the message is text only; the actual limit is whatever
				// barcode.BarWidth enforces, and the same holds for BarHeight, QuietZone,
				// HRCMargin and PrinterDPI.
				try
				{
					barcode.BarWidth = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".BarWidth\r\n範囲 : 0～100");
					ex.Source = this.GetType().ToString() + ".BarWidth";
					throw ex;
				}
				this.Refresh();
			}
		}

		[Category("バーコード設定"),
		Description("バーコードのバーの高さです。\r\n0の場合は既定の高さになります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～1000"),
		Browsable(true)]
		public float BarHeight
		{
			get { return barcode.BarHeight; }
			set
			{
				try
				{
					barcode.BarHeight = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".BarHeight\r\n範囲 : 0～1000");
					ex.Source = this.GetType().ToString() + ".BarHeight";
					throw ex;
				}
				this.Refresh();
			}
		}

		/// <summary>
		/// Virtual so a derived control can restate it; BarcodeStudioQR overrides it with the same
		/// forwarding and error handling.
		/// </summary>
		[Category("バーコード設定"),
		Description("バーコードの左右の余白です。\r\n0の場合は既定の幅になります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～1000"),
		Browsable(true)]
		public virtual float QuietZone
		{
			get { return barcode.QuietZone; }
			set
			{
				try
				{
					barcode.QuietZone = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".QuietZone\r\n範囲 : 0～1000");
					ex.Source = this.GetType().ToString() + ".QuietZone";
					throw ex;
				}
				this.Refresh();
			}
		}

		[Category("バーコードHRC設定"),
		Description("バーコードの目視文字を表示するかを示します。"),
		Browsable(true)]
		public bool IsShowHRC
		{
			get { return barcode.IsShowHRC; }
			set
			{
				// There is no try block here, so any exception from barcode propagates unchanged
				// and no repaint happens; the colour setters below behave the same way.
				barcode.IsShowHRC = value;
				this.Refresh();
			}
		}

		[Category("バーコードHRC設定"),
		Description("バーコードと目視文字の間のマージンです。\r\n単位はPageUnitで指定した単位系になります。\r\n範囲 : 0～100"),
		Browsable(true)]
		public float HRCMargin
		{
			get { return barcode.HRCMargin; }
			set
			{
				try
				{
					barcode.HRCMargin = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".HRCMargin\r\n範囲 : 0～100");
					ex.Source = this.GetType().ToString() + ".HRCMargin";
					throw ex;
				}
				this.Refresh();
			}
		}
		[Category("バーコード設定"),
		Description("バーコードのバーの色です。"),
		Browsable(true)]
		public Color BarColor
		{
			get { return barcode.BarColor; }
			set
			{
				barcode.BarColor = value;
				this.Refresh();
			}
		}
		/// <summary>
		/// Hides Control.BackColor: code holding this type reads and writes the barcode's
		/// background, while code holding a Control reference still reaches the control's own
		/// BackColor, which BackgroundColor sets.
		/// </summary>
		[Category("バーコード設定"),
		Description("バーコードの背景色です。"),
		Browsable(true)]
		public new Color BackColor
		{
			get { return barcode.BackColor; }
			set
			{
				barcode.BackColor = value;
				this.Refresh();
			}
		}
		[Category("バーコードHRC設定"),
		Description("バーコードの目視文字のフォントの色です。"),
		Browsable(true)]
		public Color HRCColor
		{
			get
			{
				return barcode.HRCColor;
			}
			set
			{
				barcode.HRCColor = value;
				this.Refresh();
			}
		}

		[Category("バーコード設定"),
		Description("長さの単位です。"),
		DefaultValue(System.Drawing.GraphicsUnit.Millimeter),
		Browsable(true)]
		public GraphicsUnit PageUnit
		{
			get { return barcode.PageUnit; }
			set
			{
				try
				{
					barcode.PageUnit = value;
				}
				catch
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("PageUnit", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".PageUnit";
					throw ex;
				}
				this.Refresh();
			}
		}

		[Category("バーコード設定"),
		Description("Pixel単位で表示する場合の解像度です。\r\n通常は印刷に使用するプリンタの解像度を指定します。"),
		Browsable(true)]
		public virtual int PrinterDPI
		{
			get { return barcode.PrinterDPI; }
			set
			{
				try
				{
					barcode.PrinterDPI = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".PrinterDPI\r\n範囲 : 1～2000");
					ex.Source = this.GetType().ToString() + ".PrinterDPI";
					throw ex;
				}
				this.Refresh();
			}
		}

		[Category("バーコード設定"),
		Description("バーコードをPixel単位で表示するかを示します。\r\nPixel単位で表示する場合、PrinterDPIで設定した解像度で表示されます。"),
		Browsable(true)]
		public bool IsDrawPixelUnit
		{
			get { return barcode.IsDrawPixelUnit; }
			// Switches OnPaint's AutoSize branch between using BarcodeSize directly and converting
			// it from PageUnit to screen pixels.
			set 
			{ 
				barcode.IsDrawPixelUnit = value;
				this.Refresh();
			}
		}

		[Category("バーコードHRC設定"),
		Description("バーコードの目視文字のフォントです。"),
		Editor(typeof(System.Drawing.Design.FontEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Browsable(true)]
		public Font HRCFont
		{
			// The getter returns barcode.HRCFont, so HRCFontSize, HRCFontFamily and HRCFontStyle
			// show in what this returns.
			get { return barcode.HRCFont; }
			// A null font keeps ArgumentNullException as its type; every other failure becomes
			// ArgumentOutOfRangeException mentioning the point size. The specific catch must
			// precede the general one.
			set
			{
				try
				{
					barcode.HRCFont = value;
				}
				catch (ArgumentNullException)
				{
					ArgumentNullException ex = new ArgumentNullException("HRCFont");
					ex.Source = this.GetType().ToString() + ".HRCFont";
					throw ex;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".HRCFont.SizeInPoints\r\n範囲 : 1～20", this.GetType().ToString() + ".HRCFont");
					throw ex;
				}
				this.Refresh();
			}
		}
		/// <summary>
		/// Browsable(false) keeps this and the next two font parts out of the grid, where HRCFont
		/// edits them together; they remain settable from code.
		/// </summary>
		[Browsable(false)]
		public float HRCFontSize
		{
			get { return barcode.HRCFontSize; }
			set
			{
				try
				{
					barcode.HRCFontSize = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".HRCFont.SizeInPoints\r\n範囲 : 1～20");
					ex.Source = this.GetType().ToString() + ".HRCFontSize";
					throw ex;
				}
				this.Refresh();
			}
		}
		[Browsable(false)]
		public FontFamily HRCFontFamily
		{
			get { return barcode.HRCFontFamily; }
			set
			{
				try
				{
					barcode.HRCFontFamily = value;
				}
				catch
				{
					ArgumentNullException ex = new ArgumentNullException("HRCFontFamily");
					ex.Source = this.GetType().ToString() + ".HRCFontFamily";
					throw ex;
				}
				this.Refresh();
			}
		}
		[Browsable(false)]
		public FontStyle HRCFontStyle
		{
			get { return barcode.HRCFontStyle; }
			set
			{
				try
				{
					barcode.HRCFontStyle = value;
				}
				catch
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("HRCFontStyle", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".HRCFontStyle";
					throw ex;
				}
				this.Refresh();
			}
		}

		#region コントロール背景色
		[Category("表示"),
		Description("コントロールの背景色です。"),
		Browsable(true)]
		public Color BackgroundColor
		{
			get { return BGColor; }
			// Setting base.BackColor as well makes the normal background pass paint any area the
			// barcode does not cover in this colour.
			set
			{
				base.BackColor = value;
				BGColor = value;
				this.Refresh();
			}
		}

		#endregion

		#endregion

		#region バーコードイメージの取得
		/// <summary>
		/// Read-only view of the image that barcode produces.
		/// </summary>
		[Browsable(false)]
		public Image Image
		{
			get { return barcode.Image; }
		}
		#endregion

		#region IBarcode メンバ

		[Browsable(false)]
		public BS_Error GetError()
		{
			return barcode.GetError();
		}

		[Browsable(false)]
		public SizeF BarcodeSize
		{
			get { return barcode.BarcodeSize; }
		}
		#endregion
	}

	/// <summary>
	/// Internal design-time helper; QRClassDesigner extends its filtering.
	/// </summary>
	internal class BSClassDesigner : ControlDesigner
	{
		/// <summary>
		/// Runs after the designer has gathered the component's properties; removing names here
		/// only hides them from the property grid and does not change the control at run time.
		/// </summary>
		protected override void PostFilterProperties(System.Collections.IDictionary properties)
		{
			properties.Remove("AllowDrop");
			properties.Remove("CausesValidation");
			properties.Remove("ImeMode");
			properties.Remove("TabIndex");
			properties.Remove("TabStop");
			properties.Remove("AutoScroll");
			properties.Remove("AutoScrollMargin");
			properties.Remove("AutoScrollMinSize");
			properties.Remove("DockPadding");
			properties.Remove("BackGroundImage");
			properties.Remove("ForeColor");
			properties.Remove("RightToLeft");
			properties.Remove("Font");
			properties.Remove("BackgroundImage");
		}
	}
}
