/*
 * Shows a JAN barcode that can switch at run time between a Jan8 and a Jan13 object held in the
 * base field barcode. The jantype field records which one is active and must stay in step with
 * that object, since the accessors cast barcode according to it. A switch builds a new barcode
 * object, carries the guard bar flag and the shared display settings across, and repaints.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio;
using System.ComponentModel.Design ;

namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// JANコードのクラスです。
	/// </summary>
	public class BarcodeStudioJAN : BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Read by IsLongGuardBar to choose the cast, and changed only in the _JAN setter together
		/// with barcode.
		/// </summary>
		private JAN jantype ;

		public BarcodeStudioJAN()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			barcode = new Jan8();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region コンポーネント デザイナ生成のコード
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		/// <summary>
		/// コントロールのイベントハンドラ(OVERRIDE)
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}

        [CategoryAttribute("バーコード設定"),
        Browsable(true),
		Description("JANの標準バージョン(JAN13)か短縮バージョン(JAN8)を選択します。")]
		public JAN _JAN
		{
			get{return this.jantype;}
			set
			{
				// The type converter rejects numbers that are not defined members of JAN, such as
				// a value cast from an arbitrary int, and such a value throws before any state
				// changes.
				if (!TypeDescriptor.GetConverter (typeof (JAN)).IsValid ( value ) ) {	 
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("JAN",(int)value,value.GetType());
					ex.Source = this.GetType().ToString() + ".JAN";
					throw ex;
				}
				else
				{
					// Assigning the type that is already active does nothing and does not repaint.
					if (this.jantype != value)
					{
						this.jantype = value;
						// The old object is cast to the other JAN type to read its guard bar flag,
						// which assumes barcode still matches the previous jantype.
						Barcode bc;
						if (value == JAN.JAN13 )
						{
							bc = new Jan13();
							((Jan13)bc).IsLongGuardBar = ((Jan8)this.barcode).IsLongGuardBar;
						}
						else
						{
							bc = new Jan8();
							((Jan8)bc).IsLongGuardBar = ((Jan13)this.barcode).IsLongGuardBar;
						}
						// Only these display settings and the guard bar flag are copied to the new
						// object, and Code is not among them.
						bc.BackColor = this.barcode.BackColor ;
						bc.BarColor = this.barcode.BarColor ;
						bc.BarHeight = this.barcode.BarHeight ;
						bc.BarWidth = this.barcode.BarWidth ;
						bc.HRCColor = this.barcode.HRCColor ;
						bc.HRCFontFamily = this.barcode.HRCFontFamily ;
						bc.HRCFontSize = this.barcode.HRCFontSize ;
						bc.HRCFontStyle = this.barcode.HRCFontStyle ;
						bc.HRCMargin = this.barcode.HRCMargin ;
						bc.IsDrawPixelUnit = this.barcode.IsDrawPixelUnit ;
						bc.IsShowHRC = this.barcode.IsShowHRC ;
						bc.PageUnit = this.barcode.PageUnit ;
						bc.PrinterDPI = this.barcode.PrinterDPI ;
						bc.QuietZone = this.barcode.QuietZone ;
						bc.Rotation = this.barcode.Rotation ;
						this.barcode = bc;
						this.Refresh() ;
					}
				}
			}
		}
 		[Browsable(true),
		DefaultValue(true),
		CategoryAttribute("バーコード設定"),
		Description("JANコードのLongGuardBarを表示するかを示します。")]
		public bool IsLongGuardBar
		{
			get
			{
				if (jantype == JAN.JAN13 )
				{
					return ((Jan13)barcode).IsLongGuardBar;
				}
				else
				{
					return ((Jan8)barcode).IsLongGuardBar;
				}
			}
			// The flag is assigned only when it changes, but Refresh is called every time.
			set
			{
				if (jantype == JAN.JAN13 )
				{
					if (((Jan13)barcode).IsLongGuardBar != value)
					{
						((Jan13)barcode).IsLongGuardBar = value ;
					}
				}
				else
				{
					if (((Jan8)barcode).IsLongGuardBar != value)
					{
						((Jan8)barcode).IsLongGuardBar = value ;
					}
				}
				this.Refresh() ;
			}
		}
	}
}
