/*
 * A Windows Forms user control that displays one barcode object held in the protected barcode
 * field, which a derived constructor must assign. Nearly all public properties read from or write
 * to that object. Rejected values are rewrapped in exceptions naming this control's property, and
 * then Refresh is called so the change is painted. OnPaint either resizes the control to the
 * barcode's size, converting units through ConvertUnit, or keeps the size and switches to pixel
 * units. It then draws from the top-left corner. Any size change repaints through the Resize
 * handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lorsavel.BarcodeStudio.EAN128CVS.Control
{
	/// <summary>
	/// バーコードコントロールのベースクラスです
	/// </summary>
	[Designer(typeof(BSClassDesigner))]
	public abstract class BarcodeStudioBase : System.Windows.Forms.UserControl ,IBarcode
	{
		private System.ComponentModel.Container components;
		/// <summary>
		/// This is the barcode object that the forwarding members use. This class's constructor
		/// leaves it null and the derived class assigns it, so touching a forwarding member before
		/// that throws NullReferenceException.
		/// </summary>
		protected Barcode barcode;
		/// <summary>
		/// It starts as Normal, the first enum value, which matches the DefaultValue attribute on
		/// SizeMode.
		/// </summary>
		private BSCSizeMode sizemode;
		/// <summary>
		/// This is the backing value for BackgroundColor. It is kept apart from BackColor because
		/// that property on this type is redirected to the barcode's own background.
		/// </summary>
		private Color BGColor;

		#region<初期化>

		/// <summary>
		/// BarcodeStudioBaseクラスのインスタンスを生成します
		/// </summary>
		public BarcodeStudioBase()
		{
			InitializeComponent();
			// The handler is hooked after InitializeComponent, so every size change repaints the
			// control, including changes made by OnPaint in AutoSize mode.
			this.Resize += new EventHandler(this.BarcodeStudioBase_Resize);
			// This matches the default control background, so BackgroundColor reports the system
			// control color until it is set.
			BGColor = Color.FromKnownColor(KnownColor.Control);
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is released only on an explicit Dispose, not from a finalizer. The
			// base call runs in both cases.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナ生成コード
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "BarcodeStudioBase";
			this.Load += new EventHandler(this.BarcodeStudioBase_Load);
		}
		#endregion
		#endregion
		#region<イベント>

		/// <summary>
		/// コントロールのリサイズ時に発生します
		/// </summary>
		protected void BarcodeStudioBase_Resize(object sender , EventArgs e)
		{
			// Refresh invalidates the control and repaints it at once, so the barcode is redrawn
			// right after the size changes.
			this.Refresh();
		}

		/// <summary>
		/// 指定した座標からバーコードを描画します 
		/// </summary>
		public BS_Error DrawBarcode(Graphics g , Point p)
		{
			// This draws on a Graphics supplied by the caller, using the same barcode settings as
			// the control. The error value is whatever the barcode object reports.
			return barcode.DrawBarcode(g,p);
		}

		/// <summary>
		/// 指定した座標からバーコードを描画します 
		/// </summary>
		public BS_Error DrawBarcode(Graphics g , PointF pf)
		{
			return barcode.DrawBarcode(g,pf);
		}

		/// <summary>
		/// Paintイベントを発生させます
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The barcode is always drawn from the control's top-left corner, whatever the size
			// mode.
			Point p = new Point(0,0);
			switch (sizemode)
			{
				case BSCSizeMode.AutoSize:
					//バーコードのサイズに合わせる
					GraphicsUnit gu ;
					// When IsDrawPixelUnit is set, BarcodeSize becomes the control size without
					// any conversion. ToSize truncates, so 120.7 by 40.2 gives 120 by 40.
					if(barcode.IsDrawPixelUnit)
					{
						this.Size = barcode.BarcodeSize.ToSize() ;
					}
					else
					{
						// A PageUnit of Pixel is treated as millimetres here, so the size is
						// converted as if it were given in mm.
						gu = barcode.PageUnit ;
						//guをMillimeterに設定
						if(gu == GraphicsUnit.Pixel)gu = GraphicsUnit.Millimeter ;
						
						// Each side is converted from the page unit to pixels at this Graphics'
						// DPI and then truncated. For example, 30 mm at 96 DPI is 30 / 25.4 =
						// 1.181 in, times 96 = 113.39, which gives 113 pixels.
						Size s = new Size((int)ConvertUnit((decimal)barcode.BarcodeSize.Width,gu,GraphicsUnit.Pixel ,pe.Graphics.DpiX,false), (int)ConvertUnit((decimal)barcode.BarcodeSize.Height,gu,GraphicsUnit.Pixel ,pe.Graphics.DpiY,false));
						// Assigning a different Size raises Resize, whose handler calls Refresh.
						// Assigning an equal size does not raise Resize.
						this.Size = s;
					}

					break;
				// Normal leaves the control size alone and sets the paint Graphics to pixel units
				// before drawing.
				case BSCSizeMode.Normal:
					//位置を維持
					pe.Graphics.PageUnit = GraphicsUnit.Pixel ;
					break;
			}
			//バーコードを描画
			this.barcode.DrawBarcode(pe.Graphics, p);
		}

		/// <summary>
		/// 指定された長さ単位系を変換して返します
		/// </summary>
		/// <param name="var">長さ</param>
		/// <param name="pb">変更前の長さ単位系</param>
		/// <param name="pa">変更後の長さ単位系</param>
		/// <param name="bflag">Wordの印刷様式かどうかを指定します</param>
		protected decimal ConvertUnit(decimal var , GraphicsUnit pb , GraphicsUnit pa ,float DPI ,bool bflag)
		{
			// The conversion goes through inches in two steps. The first switch divides by the
			// source unit's count per inch, and the second multiplies by the target's count per
			// inch. For example, 72 Point is 72 / 72 = 1 inch, and 1 × 25.4 gives 25.4 Millimeter.
			decimal tmpvar;
			switch (pb)
			{
				// Display is taken as 75 per inch and Document as 300 per inch. Pixel uses the DPI
				// argument, so a DPI of 0 makes the decimal division throw DivideByZeroException.
				case GraphicsUnit.Display:
					tmpvar = var / 75; 
					break;
				case GraphicsUnit.Pixel:
					tmpvar = var / (decimal)DPI; 
					break;
				case GraphicsUnit.Point:
					tmpvar = var / 72; 
					break;
				case GraphicsUnit.Inch:
					tmpvar = var ; 
					break;
				case GraphicsUnit.Document:
					tmpvar = var / 300; 
					break;
				case GraphicsUnit.Millimeter:
					tmpvar = var / (decimal)25.4 ; 
					break;

				// Any other source unit, such as World, returns the input unchanged, and the
				// target unit is never examined.
				default:
					return var;
			}

			switch (pa)
			{
				case GraphicsUnit.Display:
					tmpvar *= 75; 
					break;
				case GraphicsUnit.Pixel:
					// With bflag set, the pixel target uses the millimetre factor 25.4 in place of
					// DPI, so the result equals the Millimeter case.
					if(bflag)
					{
						tmpvar *= (decimal)25.4 ; 
					}
					else
					{
						tmpvar *= (decimal)DPI; 
					}
					break;
				case GraphicsUnit.Point:
					tmpvar *= 72;
					break;
				case GraphicsUnit.Inch:
					// Inches are the intermediate unit, so no scaling is needed.
					break;
				case GraphicsUnit.Document:
					tmpvar *= 300; 
					break;
				case GraphicsUnit.Millimeter:
					tmpvar *= (decimal)25.4 ; 
					break;
				// An unsupported target unit also returns the original value, and the inch value
				// computed above is dropped.
				default:
					return var;
			}
			return tmpvar;
		}

		//初期
		private void BarcodeStudioBase_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region<メソッド>

		/// <summary>
		/// バーコードのコピーを返します
		/// </summary>
	    public virtual IBarcode GetBarcode()
		{
			//格納変数を生成、返します
			return (IBarcode)barcode.Clone() ;
		}
		#endregion
		#region<プロパティ>
		#region<便利>

		/// <summary>
		/// コントロールサイズの変更をどのように扱うかを制御します。
		/// AutoSize:バーコードのサイズにコントロールのサイズを合わせます
		/// Normal:左上から描画します
		/// </summary>
		/// <value>
		/// AutoSize:バーコードのサイズにコントロールのサイズを合わせます
		/// Normal:左上から描画します
		/// </value>
		[
		Browsable(true) , 
		Category("動作") , 
		Description("コントロールサイズの変更をどのように扱うかを制御します。\r\nNomal:左上から描画します。\r\nAutoSize:バーコードのサイズにコントロールのサイズを合わせます。") , 
		DefaultValue(BSCSizeMode.Normal)
		]
		public BSCSizeMode SizeMode
		{
			get{
				return this.sizemode ;
			}
			// The enum converter's IsValid rejects values that are not declared members of
			// BSCSizeMode, such as (BSCSizeMode)5, before the field is changed.
			set{
				//値が不正の場合は、InvalidEnumArgumentExceptionを発生させる
				if(! TypeDescriptor.GetConverter(typeof(BSCSizeMode)).IsValid(value))
				{
					InvalidEnumArgumentException e = new InvalidEnumArgumentException("SizeMode",(int)value,value.GetType());
					// Source is built from the concrete control type plus the property name, so
					// the error names the derived control and not this base class.
					e.Source = this.GetType().ToString()+".SizeMode" ;
					throw e;
				}

				this.sizemode = value;
				// Repainting at once makes AutoSize take effect immediately, because OnPaint is
				// what resizes the control.
				this.Refresh();
			}
		}

		/// <summary>
		/// バーコードの向きを示します
		/// </summary>
		/// <value>
		/// バーコードの向き
		/// </value>
		[
		Browsable(true) , 
		Category("配置") , 
		Description("バーコードの向きを示します。") ,  
		DefaultValue(RotationAngle.None)
		]
		public RotationAngle Rotation
		{
			get
			{
				return barcode.Rotation;
			}
			set
			{
				//値が不正の場合は、InvalidEnumArgumentExceptionを発生させる
				if(! TypeDescriptor.GetConverter(typeof(RotationAngle)).IsValid(value))
				{
					InvalidEnumArgumentException e = new InvalidEnumArgumentException("Rotation",(int)value,value.GetType());
					e.Source = this.GetType().ToString()+".Rotation" ;
					throw e;
				}
				else
				{
					// The barcode is updated only after the value has passed the same
					// declared-member check as SizeMode.
					barcode.Rotation = value;
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// バーコードのコードです 
		/// </summary>
		/// <value>
		/// バーコードのコードです 
		/// </value>
		[
		Category("バーコード設定") , 
		Description("バーコードのコードです。") , 
		Browsable(true)
		]
		public string Code
		{
			get
			{
				return barcode.Code;
			}
			set
			{
				// ArgumentNullException and ArgumentOutOfRangeException both derive from
				// ArgumentException, so any of them raised by the barcode is replaced by this
				// property's own message.
				try
				{
					//バーコードのコード
					barcode.Code = value;
				}
				catch(ArgumentException)
				{
					//例外をスローする
					ArgumentException e = new ArgumentException("コードが不正です。\r\nプロパティ : "+this.GetType().ToString()+".Code");
					// Throwing here skips the Refresh below, so no repaint follows a rejected
					// value.
					e.Source = this.GetType().ToString()+".Code" ;
					throw e;
				}
				//再描画
				this.Refresh();
			}
		}

		/// <summary>
		/// バーの幅です
		/// </summary>
		/// <value>
		/// バーの幅(PageUnit単位系)
		/// </value>
		[
		Category("バーコード設定") , 
		Description("バーコードのバーの幅です。\r\n0の場合は既定の幅になります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～100")  , 
		Browsable(true)
		]
		public float BarWidth
		{
			get
			{
				//バーの幅
				return barcode.BarWidth ;
			}
			set
			{
				//値が不正の場合は、ArgumentExceptionを発生させる
				try
				{
					// Range checks are done by the barcode object. This wrapper only rewrites its
					// ArgumentException with the range text and this control's name.
					barcode.BarWidth = value ;
				}
				catch(ArgumentException)
				{
					//例外をスローする
					ArgumentException e = new ArgumentException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".BarWidth\r\n範囲 : 0～100");
					e.Source = this.GetType().ToString()+".BarWidth" ;
					throw e;
				}
				this.Refresh();//再描画
			}
		}

		/// <summary>
		/// バーの高さです 
		/// </summary>
		/// <value>
		/// バーの高さ(PageUnit単位系)
		/// </value>
		[
		Browsable(true) , 
		Category("バーコード設定") , 
		Description("バーコードのバーの高さです。\r\n0の場合は既定の高さになります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～1000")
		]
		public float BarHeight
		{
			get
			{
				//バーの高さ
				return barcode.BarHeight ;
			}
			set
			{
				//値が不正の場合は、ArgumentExceptionを発生させる
				try
				{
					// This uses the same wrapping as BarWidth, with the range text for heights.
					barcode.BarHeight = value ;
				}
				catch(ArgumentException)
				{
					//例外をスローする
					ArgumentException e = new ArgumentException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".BarHeight\r\n範囲 : 0～1000");
					e.Source = this.GetType().ToString()+".BarHeight" ;
					throw e;
				}
				this.Refresh();//再描画
			}
		}

		/// <summary>
		/// バーコード左右の余白です 
		/// </summary>
		/// <value>
		/// バーコード左右の余白(PageUnit単位系)
		/// </value>
		[
		Category("バーコード設定") , 
		Description("バーコードの左右の余白です。\r\n0の場合は既定の幅になります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～1000") , 
		Browsable(true)
		]
		public virtual float QuietZone
		{
			get
			{
				//余白
				return barcode.QuietZone ;
			}
			set
			{
				//値が不正の場合は、ArgumentExceptionを発生させる
				try
				{
					// The property is virtual, so a derived control may replace this forwarding.
					// Validation is still left to the barcode.
					barcode.QuietZone = value ;//X方向余白
				}
				catch(ArgumentException)
				{
					//例外をスローする
					ArgumentException e = new ArgumentException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".QuietZone\r\n範囲 : 0～1000");
					e.Source = this.GetType().ToString()+".QuietZone" ;
					throw e;
				}
				this.Refresh();//再描画
			}
		}

		/// <summary>
		/// HRCを表示するかを示します 
		/// </summary>
		/// <value>
		/// HRCを表示する場合はture、それ以外の場合はfalseを返します
		/// </value>
		[
		Browsable(true) , 
		Category("バーコードHRC設定") , 
		Description("バーコードの目視文字を表示するかを示します。")
		]
		public bool IsShowHRC
		{
			get
			{
				return barcode.IsShowHRC ;
			}
			set
			{
				//HRCを表示するかどうかを指定します
				barcode.IsShowHRC = value ;
				//再描画
				this.Refresh();
			}
		}

		/// <summary>
		/// バーコードとHRCとの間のマージンです 
		/// </summary>
		/// <value>
		/// バーコードとの間のマージン
		/// </value>
		[
		Browsable(true) , 
		Category("バーコードHRC設定") , 
		Description("バーコードと目視文字の間のマージンです。\r\n単位はPageUnitで指定した単位系になります。\r\n範囲 : 0～100")
		]
		public float HRCMargin
		{
			get
			{
				return barcode.HRCMargin;
			}
			set
			{
				//値が不正の場合は、ArgumentExceptionを発生させます
				try
				{
					//HRCMargin
					this.barcode.HRCMargin = value;
				}
				catch(ArgumentException)
				{
					//例外をスローする
					ArgumentException e = new ArgumentException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".HRCMargin\r\n範囲 : 0～1000");
					e.Source = this.GetType().ToString()+".HRCMargin" ;
					throw e;
				}
				//再描画
				this.Refresh();
			}
		}
	
		/// <summary>
		/// バーコード下部のHRCの色を指定します 
		/// </summary>
		/// <value>
		/// バーコード下部のHRCの色
		/// </value>
		[
		Browsable(true) , 
		Category("バーコードHRC設定") , 
		Description("バーコードの目視文字のフォントの色です。")
		]
		public Color HRCColor
		{
			get
			{
				//フォントの色
				return this.barcode.HRCColor ;
			}
			set
			{
				//HRCのフォント色を指定する
				barcode.HRCColor = value;
				//再描画
				this.Refresh();
			}
		}
	
		/// <summary>
		/// バーの色を指定します
		/// </summary>
		/// <value>
		/// バーの色
		/// </value>
		[
		Browsable(true) , 
		Category("バーコード設定") , 
		Description("バーコードのバーの色です。")
		]
		public Color BarColor
		{
			get
			{
				//Barの色
				return this.barcode.BarColor;
			}
			set
			{
				//BARの色
				this.barcode.BarColor = value;
				//再描画
				this.Refresh();
			}
		}

		/// <summary>
		/// バーコードの背景色を指定します 
		/// </summary>
		/// <value>
		/// 背景色
		/// </value>
		[
		Category("バーコード設定") , 
		Description("バーコードの背景色です。") , 
		Browsable(true)
		]
		public new Color BackColor
		{
			// Because this property hides Control.BackColor with new, code that holds the control
			// as Control or UserControl reaches the control's own background, not the barcode
			// background.
			get
			{
				//背景色
				return barcode.BackColor ;
			}
			set
			{
				//BACKCOLOR
				barcode.BackColor = value;
				//再描画
				this.Refresh();
			}
		}

		/// <summary>
		/// バーコードの長さ単位系を指定します。
		/// </summary>
		/// <value>
		/// バーコードの長さ単位
		/// </value>
		[
		DefaultValue(GraphicsUnit.Millimeter) , 
		Category("バーコード設定") , 
		Description("長さの単位です。") , 
		Browsable(true)
		]
		public GraphicsUnit PageUnit
		{
			get
			{
				//長さ単位系
				return this.barcode.PageUnit;
			}
			// Only InvalidEnumArgumentException is rewrapped here. Any other exception from the
			// barcode passes through unchanged.
			set
			{
				//値が不正の場合は、InvalidEnumArgumentを発生させる
				try
				{
					//バーコードの長さ単位系を指定します。
					barcode.PageUnit = value;
				}
				catch(InvalidEnumArgumentException)
				{
					InvalidEnumArgumentException e = new InvalidEnumArgumentException("PageUnit",(int)value,value.GetType());
					e.Source = this.GetType().ToString()+".PageUnit";
					throw e;
				}
				//再描画
				this.Refresh();
			}
		}

		/// <summary>
		/// Pixelの解像度を示します
		/// </summary>
		/// <value>
		/// Pixelの解像度
		/// </value>
		[
		Browsable(true) , 
		Category("バーコード設定") , 
		Description("Pixel単位で表示する場合の解像度です。\r\n通常は印刷に使用するプリンタの解像度を指定します。")
		]
		public virtual int PrinterDPI
		{
			get
			{
				return barcode.PrinterDPI;
			}
			// The derived EAN128CVS control overrides this with the same forwarding to the
			// barcode.
			set
			{
				//PrinterDPIを指定します。
				barcode.PrinterDPI = value;
				//再描画
				this.Refresh();
			}
		}
				
		/// <summary>
		/// Pixel単位で描画するかを示します
		/// </summary>
		/// <value>
		/// 描画する場合は、ture， 描画しない場合は、false
		/// </value>
		[
		Browsable(true) , 
		Category("バーコード設定") , 
		Description("バーコードをPixel単位で表示するかを示します。\r\nPixel単位で表示する場合、PrinterDPIで設定した解像度で表示されます。")
		]
		public bool IsDrawPixelUnit
		{
			get
			{
				return barcode.IsDrawPixelUnit;
			}
			set
			{
				// This switches OnPaint's AutoSize branch between using BarcodeSize directly and
				// converting it from PageUnit.
				barcode.IsDrawPixelUnit = value;
				this.Refresh();
			}
		}


		[
		Browsable(true) , 
		Category("バーコードHRC設定") , 
		Description("バーコードの目視文字のフォントです。") , 
		Editor(typeof(System.Drawing.Design.FontEditor) , typeof(System.Drawing.Design.UITypeEditor))
		]
		public Font HRCFont
		{
			get
			{
				// Returns the barcode's font, so HRCFontSize, HRCFontFamily and HRCFontStyle
				// show in it.
				return this.barcode.HRCFont ;
			}
			// ArgumentNullException is caught before ArgumentException because it derives from it.
			// A null font therefore gets its own exception, and any other argument error gets the
			// range message.
			set
			{
				//Pointsが20以上の場合はArgumentExceptionを発生
				try
				{
					//フォントを設定
					barcode.HRCFont = value;
				}
				catch(ArgumentNullException)
				{
					ArgumentNullException e = new ArgumentNullException("HRCFont");
					e.Source = this.GetType().ToString()+".HRCFont" ;
					throw e;
				}
				catch(ArgumentException)
				{
					// This constructor's second argument is the parameter name, so the type and
					// property name go into ParamName here, and Source keeps its default.
					ArgumentException e = new ArgumentException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".HRCFont.SizeInPoints\r\n範囲 : 1～20",this.GetType().ToString()+".HRCFont");
					throw e;
				}
				//再描画
				this.Refresh();
			}
		}
		#endregion
		#region<高度>
		/// <summary>
		/// HRCのフォント変更(無効なメンバ)
		/// </summary>
		[
		Browsable(false)
		]
		public float HRCFontSize
		{
			get
			{
				return barcode.HRCFontSize;
			}
			set
			{
				// This has the same range wrapping as HRCFont, but Source is set.
				try
				{
					//HRCのフォントサイズを設定
					barcode.HRCFontSize = value;
				}
				catch(ArgumentException)
				{
					//例外をスローする
					ArgumentException e = new ArgumentException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".HRCFontSize\r\n範囲 : 1～20");
					e.Source = this.GetType().ToString()+".HRCFontSize" ; 
					throw e;
				}
				//再描画
				this.Refresh();
			}
		}

		/// <summary>
		/// HRCのフォント変更(無効なメンバ)
		/// </summary>
		[
		Browsable(false)
		]
		public FontFamily HRCFontFamily
		{
			get
			{
				return this.barcode.HRCFontFamily;
			}
			set
			{
				//HRCFontFamilyに不正な値を設定した場合は、ArgumentExceptionを発生
				try
				{
					// Only a null family is rewrapped. Any other exception from the barcode
					// propagates as thrown.
					barcode.HRCFontFamily = value;
				}
				catch(ArgumentNullException)
				{
					ArgumentNullException e = new ArgumentNullException("HRCFontFamily");
					e.Source = this.GetType().ToString()+".HRCFontFamily" ; 
					throw e;
				}
				//再描画
				this.Refresh();
			}
		}

		/// <summary>
		/// HRCのフォント変更(無効なメンバ)
		/// </summary>
		[
		Browsable(false)
		]
		public FontStyle HRCFontStyle
		{
			get
			{
				return this.barcode.HRCFontStyle ;
			}
			// FontStyle is a flags enum, so combined values such as Bold | Italic are valid here.
			// Any rejection comes from the barcode and is rewrapped with this property's name.
			set
			{
				//HRCFontStyleに不正な値を設定した場合は、InvalidEnumArgumentExceptionを発生
				try
				{
					//HRCのスタイルを設定する
					barcode.HRCFontStyle = value;
				}
				catch(InvalidEnumArgumentException)
				{
					InvalidEnumArgumentException e = new InvalidEnumArgumentException("HRCFontStyle",(int)value,value.GetType());
					e.Source = this.GetType().ToString()+".HRCFontStyle" ; 
					throw e;
				}
				//再描画
				this.Refresh();
			}
		}
		#endregion
		#region<その他>
		/// <summary>
		/// コントロールの背景色を指定します(バーコードの背景色ではありません)
		/// </summary>
		/// <value>
		/// コントロールの背景色
		/// </value>
		[
		Browsable(true) , 
		Category("表示") , 
		Description("コントロールの背景色です。")
		]
		public Color BackgroundColor
		{
			get
			{
				//コントロールの背景色
				return BGColor;
			}
			set
			{	
				// This sets the real Control.BackColor through base, because BackColor on this
				// type goes to the barcode. BGColor records the same value for the getter.
				base.BackColor = value;
				//コントロールの背景色
				BGColor = value;
				//再描画
				this.Refresh();
			}
		}
		
		/// <summary>
		/// バーコードのイメージを返します 
		/// </summary>
		/// <value>
		/// バーコードのイメージ
		/// </value>
		[
		Browsable(false)
		]
		public Image Image
		{
			get
			{
				// This is read-only and hidden from the designer; it returns the image held by the
				// barcode object.
				return this.barcode.Image;
			}
		}
		#endregion
		#region<その他>
		// エラーについて

		/// <summary>
		/// このバーコードのエラー情報が返されます
		/// </summary>
		[
		Browsable(false)
		]
		public BS_Error GetError()
		{
			// This returns the barcode's error state, which is the same kind of value that
			// DrawBarcode returns.
			return barcode.GetError();
		}
		#endregion

		#region<バーコードのサイズ>
		// バーコードのサイズ

		/// <summary>
		/// バーコードのサイズが返されます
		/// </summary>
		[
		Browsable(false)
		]
		public SizeF BarcodeSize
		{
			get
			{
				// The size is in the barcode's own units. OnPaint's AutoSize branch converts it to
				// pixels unless IsDrawPixelUnit is set.
				return this.barcode.BarcodeSize;
			}
		}
		#endregion
	}
	#endregion
}
