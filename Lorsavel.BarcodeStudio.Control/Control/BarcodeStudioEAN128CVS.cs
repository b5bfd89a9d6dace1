/*
 * A Windows Forms control that draws an EAN128CVS barcode through the shared base control. The
 * constructor puts an EAN128CVS into the inherited barcode field. Every property here reads or
 * writes that object through a cast and then calls Refresh, which runs the base OnPaint to resize
 * and redraw. Bar correction failures and undefined DPI values become exceptions that name this
 * control's property, while PrinterDPI passes failures through unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio;
using System.ComponentModel.Design ;

namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// EAN128CVSのクラスです。
	/// </summary>
	public class BarcodeStudioEAN128CVS : BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;

		public BarcodeStudioEAN128CVS()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			// This runs after the base constructor and InitializeComponent, so a paint or resize
			// that reaches the base before this line finds barcode null.
			barcode = new EAN128CVS();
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
			this.Name = "BarcodeStudioEAN128CVS";
			this.Load += new System.EventHandler(this.BarcodeStudioEAN128CVS_Load);
		}
		#endregion

		/// <summary>
		/// コントロールのイベントハンドラ(OVERRIDE)
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Adds nothing, because the base OnPaint already sizes the control and draws from the
			// top-left corner.
			base.OnPaint (pe);
		}

		private void BarcodeStudioEAN128CVS_Load(object sender, System.EventArgs e)
		{
		
		}

		[CategoryAttribute("バーコード設定"),
		Browsable(true),
		Description("バーの幅を解像度にあわせて自動設定するかを示します")]
		public bool IsAutoSetting
		{
			// When this is true, the bar width is set from AutoSettingDPI, and PrinterDPI is no
			// longer used for it.
			get{return ((EAN128CVS)barcode).IsAutoSetting;}
			set
			{
				((EAN128CVS)barcode).IsAutoSetting = value ;
				this.Refresh() ;
			}
		}

		[CategoryAttribute("バーコード設定"),
        Browsable(true),
		Description("バーの幅の補正を行うかを示します。")]
		public bool IsAdjustBar
		{
			// As with the other EAN128CVS properties, the cast throws InvalidCastException if
			// barcode holds any other type.
			get{return ((EAN128CVS)barcode).IsAdjustBar;}
			set 
			{
				((EAN128CVS)barcode).IsAdjustBar = value;
				this.Refresh();
			}
		}

		[CategoryAttribute("バーコード設定"),
		Browsable(true),
		Description("自動設定を行う場合に使用する解像度です。\r\n印刷に使用するプリンタの解像度を選択します。\r\nIsAtuoSettingをtrueにした場合、この設定値を基準にBarWidthが決定されます。")]
		public DPI AutoSettingDPI
		{
			get{return ((EAN128CVS)barcode).AutoSettingDPI;}
			set
			{
				// Undefined DPI values are rejected here, before the barcode is changed.
				if (!TypeDescriptor.GetConverter (typeof (DPI)).IsValid ( value ) ) 
				{	 
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("AutoSettingDPI",(int)value,value.GetType());
					ex.Source = this.GetType().ToString() + ".AutoSettingDPI";
					throw ex;
				}
				else
				{
					((EAN128CVS)barcode).AutoSettingDPI = value ;
					this.Refresh() ;
				}
			}
		}

		[Browsable(true),
		CategoryAttribute("バーコード設定"),
		Description("Pixel単位で表示する場合の解像度です。\r\n通常は印刷に使用するプリンタの解像度を指定します。\r\nIsAutoSettingにtureを設定している場合はAutoSettingDPIの設定が優先されます。")]
		public override int PrinterDPI
		{
            // This is overridden only to change its description, because AutoSettingDPI takes
            // priority while IsAutoSetting is true.
            get { return barcode.PrinterDPI; }
            set
            {
                // Unlike the base setter, this one has no try/catch, so any exception from the
                // barcode reaches the caller unwrapped and Refresh is skipped.
                barcode.PrinterDPI = value;
                this.Refresh();
            }
		}

		[CategoryAttribute("バーコード設定"),
		Browsable(true),
		Description("バーの幅の補正を行う時の白バーの補正量です。\r\n単位はPixel単位系です。\r\n範囲 : -2～2")]
		public int BarCorrectionW
		{
			// The correction amounts are read through Code128Base rather than EAN128CVS, so the
			// barcode object must also be a Code128Base.
			get{return ((Code128Base)barcode).BarCorrectionW;}
			set
			{
				try
				{
					((Code128Base)barcode).BarCorrectionW = value ;
				}
				catch
				{
					// The range is -2 to 2 pixels, and the inner Code128Base setter enforces it.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+ this.GetType().ToString() +".BarCorrectionW\r\n範囲 : -2～2");
					ex.Source = this.GetType().ToString() + ".BarCorrectionW";
					throw ex ;
				}
				this.Refresh() ;
			}
		}

		[CategoryAttribute("バーコード設定"),
		Browsable(true),
		Description("バーの幅の補正を行う時の黒バーの補正量です。\r\n単位はPixel単位系です。\r\n範囲 : -2～2")]
		public int BarCorrectionB
		{
			get{return ((Code128Base)barcode).BarCorrectionB;}
			set
			{
				try
				{
					((Code128Base)barcode).BarCorrectionB = value ;
				}
				catch
				{
					// Any failure becomes an ArgumentOutOfRangeException without the inner
					// exception. The throw skips Refresh, so the display keeps the previous value.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+ this.GetType().ToString() +".BarCorrectionB\r\n範囲 : -2～2");
					ex.Source = this.GetType().ToString() + ".BarCorrectionB";
					throw ex ;
				}
				this.Refresh() ;
			}
		}
	}
}
