/*
 * Hosts a CustomerBarcode in the base control's barcode field and exposes its size ratio and quiet
 * zone as properties for the designer. Each setter passes the value to the barcode object and
 * replaces any failure with an ArgumentOutOfRangeException naming this control's runtime type, the
 * property and the range. Refresh runs only after the value was accepted. A separate designer
 * class hides the bar width and height settings from the property grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio;
using System.ComponentModel.Design ;
using System.Collections ;

namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// カスタマバーコードのクラスです。
	/// </summary>
	public class BarcodeStudioCustomer : BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent runs before the barcode is created, and SizeRatio relies on this
		/// assignment because it casts barcode to CustomerBarcode.
		/// </summary>
		public BarcodeStudioCustomer()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			//ユーザーコントロールで使用されるバーコード本体のインスタンスを生成
			barcode = new CustomerBarcode();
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

		[Browsable(true),
		CategoryAttribute("バーコード設定"),
		Description("10を基準としたカスタマバーコードのサイズ比です。\r\n範囲 : 8.0～11.5")]
		public float SizeRatio
		{
			get{return ((CustomerBarcode)barcode).SizeRatio;}
			set
			{
				try
				{
					((CustomerBarcode)barcode).SizeRatio = value;
				}
				catch
				{
					// The range check happens inside CustomerBarcode, and whatever it throws is
					// dropped for this exception, so callers always see one type with a message
					// quoting 8.0 to 11.5.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".SizeRatio\r\n範囲 : 8.0～11.5");
					ex.Source = this.GetType().ToString() + ".SizeRatio";
					throw ex ;
				}
				this.Refresh() ;
			}
		}

		[Browsable(true),
		CategoryAttribute("バーコード設定"),
		Description("バーコードの周囲の余白です。\r\n0の場合は既定の幅になります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～1000")]
		public override float QuietZone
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
					throw ex ;
				}
				this.Refresh() ;
			}
		}
	}


	internal class CustomerClassDesigner : BSClassDesigner
	{
		protected override void PostFilterProperties(IDictionary properties)
		{
			base.PostFilterProperties (properties);
			// The base filter runs first and its result is kept, and these keys are then removed
			// so the two bar size settings no longer appear in the grid.
			properties.Remove("BarWidth");
			properties.Remove("BarHeight");
		}
	}
}
