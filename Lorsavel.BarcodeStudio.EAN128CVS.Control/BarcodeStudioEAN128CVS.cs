/*
 * A concrete barcode control whose constructor places an EAN128CVS object, from the assembly
 * behind the core alias, into the base class's barcode field, so that all inherited properties act
 * on it. It adds settings for choosing bar width automatically from a chosen DPI and for
 * correcting bar widths. It reaches these by casting barcode to EAN128CVS or Code128Base. Like the
 * base properties, its setters forward the value, rewrap some rejected values with this control's
 * name, and repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Lorsavel.BarcodeStudio.EAN128CVS.Control
{
	extern alias core; using EAN128CVS = core::Lorsavel.BarcodeStudio.EAN128CVS;
	public class BarcodeStudioEAN128CVS : Lorsavel.BarcodeStudio.EAN128CVS.Control.BarcodeStudioBase
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// BarcodeStudioEAN128CVSクラスのインスタンスを生成します。
		/// </summary>
		public BarcodeStudioEAN128CVS()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			// The base constructor runs first and leaves barcode null. Assigning it here gives the
			// inherited properties a barcode before any caller can use the control.
			base.barcode = new EAN128CVS();
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here. The base Dispose handles the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "BarcodeStudioEAN128CVS";
			this.Load += new EventHandler(this.BarcodeStudioEAN128CVS_Load);
		}
		#endregion
		#region<イベント>

		/// <summary>
		/// Paint イベントを発生させます。
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// This only defers to the base paint, which sizes the control according to SizeMode
			// and draws the barcode.
			base.OnPaint(pe);
		}

		#region<テスト用>

		//初期化イベント(テスト用)
		private void BarcodeStudioEAN128CVS_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		#endregion
		#region<プロパティ>
		#region<便利>

		/// <summary>
		/// bs自動設定を行うかを示します
		/// </summary>
		/// <value>
		/// bs自動設定を行う場合はtrue、それ以外の場合はfalseを返します
		/// </value>
		[
		Category("バーコード設定") , 
		Description(@"バーの幅を解像度にあわせて自動設定するかを示します") , 
		Browsable(true)
		]
		public bool IsAutoSetting
		{
			get
			{
				// These casts rely on barcode holding the EAN128CVS object set in the constructor.
				// Any other type in the protected field would make them throw
				// InvalidCastException.
				return ((EAN128CVS)barcode).IsAutoSetting;
			}
			set
			{
				((EAN128CVS)barcode).IsAutoSetting= value;
				this.Refresh();
			}
		}

		/// <summary>
		/// 自動設定を行うときに想定されるDPIを示します 
		/// </summary>
		/// <value>
		/// 自動設定を行うときに想定されるDPIを示します
		/// </value>
		[
		Category("バーコード設定") , 
		Description("自動設定を行う場合に使用する解像度です。\r\n印刷に使用するプリンタの解像度を選択します。\r\nIsAtuoSettingをtrueにした場合、この設定値を基準にBarWidthが決定されます。") , 
		Browsable(true)
		]
		public DPI AutoSettingDPI
		{
			get
			{
				return ((EAN128CVS)barcode).AutoSettingDPI ;
			}
			set
			{
				//値が不正の場合は、InvalidEnumArgumentExceptionを発生させる
				if(! TypeDescriptor.GetConverter(typeof(DPI)).IsValid(value))
				{
					// This is validated the same way as SizeMode in the base class, so only
					// declared DPI members pass.
					InvalidEnumArgumentException e = new InvalidEnumArgumentException("AutoSettingDPI",(int)value,value.GetType());
					e.Source = this.GetType().ToString()+".AutoSettingDPI" ;
					throw e;
				}
				((EAN128CVS)barcode).AutoSettingDPI = value ;
				this.Refresh();
			}
		}

		/// <summary>
		/// Pixel単位系使用時のDPIを指定します
		/// </summary>
		/// <value>
		/// Pixel単位系使用時のDPI
		/// </value>
		[
		Browsable(true) , 
		Category("バーコード設定") , 
		Description("Pixel単位で表示する場合の解像度です。\r\n通常は印刷に使用するプリンタの解像度を指定します。\r\nIsAutoSettingにtureを設定している場合はAutoSettingDPIの設定が優先されます。")
		]
		public override int PrinterDPI
		{
			// This does the same forwarding as the base property; only the designer attributes
			// differ.
			get
			{
				return barcode.PrinterDPI;
			}
			set
			{
				barcode.PrinterDPI = value;
				this.Refresh();
			}
		}

		#region<Code128B,C>
		/// <summary>
		/// バーコードのサイズ自動調整を行うかを設定します
		/// </summary>
		/// <value>
		/// バーコードのサイズ自動調整
		/// </value>
		[
		Browsable(true) , 
		Description("バーの幅の補正を行うかを示します。") , 
		Category("バーコード設定")
		]
		public bool IsAdjustBar
		{
			get
			{
				// IsAdjustBar and the two correction values are reached through Code128Base, so
				// the barcode object must derive from it for these casts to succeed.
				return ((Code128Base)barcode).IsAdjustBar ;
			}
			set
			{
				((Code128Base)barcode).IsAdjustBar = value ;
				this.Refresh();
			}
		}

		/// <summary>
		/// バーの幅の補正を行う場合の白バーの補正量を指定します (-2～2)
		/// </summary>
		/// <value>
		/// 白バーの補正量
		/// </value>
		[
		Category("バーコード設定") , 
		Description("バーの幅の補正を行う時の白バーの補正量です。\r\n単位はPixel単位系です。\r\n範囲 : -2～2") , 
		Browsable(true)
		]
		public int BarCorrectionW
		{
			get
			{
				return ((Code128Base)barcode).BarCorrectionW;
			}
			set
			{
				//値が不正の場合は、ArgumentOutOfRangeExceptionを発生させる
				try
				{
					((Code128Base)barcode).BarCorrectionW = value;
				}
				catch
				{
					// Every exception from the barcode is caught, not only argument errors, and
					// reported as out of range. The one-argument constructor stores this text as
					// ParamName.
					ArgumentOutOfRangeException e = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".BarCorrectionW\r\n範囲 : -2～2");
					e.Source = this.GetType().ToString()+".BarCorrectionW" ; 
					throw e;
				}
				this.Refresh();
			}
		}

		/// <summary>
		/// バーの幅の補正を行う場合の黒バーの補正量を指定します。(-2～2)
		/// </summary>
		/// <value>
		/// 黒バーの補正量
		/// </value>
		[
		Category("バーコード設定") , 
		Description("バーの幅の補正を行う時の黒バーの補正量です。\r\n単位はPixel単位系です。\r\n範囲 : -2～2") , 
		Browsable(true)
		]
		public int BarCorrectionB
		{
			get
			{
				return ((Code128Base)barcode).BarCorrectionB;
			}
			set
			{
				//値が不正の場合は、ArgumentOutOfRangeExceptionを発生させる
				try
				{
					((Code128Base)barcode).BarCorrectionB = value;
				}
				catch
				{
					// This mirrors BarCorrectionW for black bars, with the same catch-all
					// rewrapping and the range -2 to 2.
					ArgumentOutOfRangeException e = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+this.GetType().ToString()+".BarCorrectionB\r\n範囲 : -2～2");
					e.Source = this.GetType().ToString()+".BarCorrectionB" ; 
					throw e;
				}
				this.Refresh();
			}
		}
		#endregion
		#endregion
		#region<高度>
		#endregion
		#region<その他>
		#endregion
		#region<危険>
		#endregion
	}
	#endregion

	/// <summary>
	/// バーコードコントロールのサイズモード間列挙型です
	/// </summary>
	public enum BSCSizeMode{
		/// <summary>
		/// Value 0 is the default of the base class's sizemode field. The control keeps its size,
		/// and the paint Graphics is switched to pixel units.
		/// </summary>
		Normal,
		/// <summary>
		/// OnPaint sets the control's Size from BarcodeSize on every paint.
		/// </summary>
		AutoSize
	}
}
