/*
 * Hosts an Industrial barcode in the base control and exposes its ratio of thin to wide bars for
 * the designer. The setter hands the value to the barcode and replaces any failure with an
 * ArgumentOutOfRangeException whose message quotes 2.0 to 3.0. It calls Refresh only after the
 * value was accepted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio;
using System.ComponentModel.Design ;

namespace Lorsavel.BarcodeStudio.Control
{
	public class BarcodeStudioIndustrial : BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;

		public BarcodeStudioIndustrial()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			barcode = new Industrial();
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
		Description("細いバーと太いバーの比です。\r\n範囲 : 2.0～3.0")]
		public float Ratio
		{
			// The cast relies on the constructor having stored an Industrial in barcode, and any
			// other object there makes both accessors throw InvalidCastException.
			get{return ((Industrial)barcode).Ratio;}
			set 
			{
				try
				{
					((Industrial)barcode).Ratio = value ;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Ratio\r\n範囲 : 2.0～3.0");
					ex.Source = this.GetType().ToString() + ".Ratio";
					throw ex ;
				}
				this.Refresh() ;
			}
		}
	}
}
