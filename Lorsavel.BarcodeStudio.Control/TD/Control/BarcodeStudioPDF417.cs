/*
 * Hosts a PDF417 barcode in the base control and exposes its modes, error correction level, row
 * and column counts, quiet zone, code text and binary data as properties. Every setter except
 * BinaryCode's passes the value to the PDF417 object, which does the checking. Any failure is then
 * turned into an exception of one fixed type whose Source names this control's runtime type and
 * the property. Refresh runs only after a value was accepted. The attached designer removes the
 * HRC settings, BarHeight and BinaryCode from the property grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio;
using Lorsavel.BarcodeStudio.Control;
using System.ComponentModel.Design ;
using System.Collections ;

namespace Lorsavel.BarcodeStudio.TD.Control
{
	/// <summary>
	/// Links the control to PDF417ClassDesigner, so the removals in its PostFilterProperties apply
	/// when the control is edited in the designer.
	/// </summary>
	[Designer(typeof(PDF417ClassDesigner ))]
	public class BarcodeStudioPDF417 : Lorsavel.BarcodeStudio.Control.BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;

		public BarcodeStudioPDF417()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			//ユーザーコントロールで使用されるバーコード本体のインスタンスを生成
			barcode = new PDF417();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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

		[Description("PDF417のプロセスモードを設定します。"),
		CategoryAttribute("PDF417設定"),
		Browsable(true),
		DefaultValue(PDF417_PROCESS_MODE.STANDARD)]
		public PDF417_PROCESS_MODE ProcessMode
		{
			get{return ((PDF417)barcode).ProcessMode;}
			set 
			{
				try
				{
					((PDF417)barcode).ProcessMode = value;
				}
				catch
				{
					// Whatever the PDF417 setter throws becomes InvalidEnumArgumentException
					// carrying the value as an int, so a refused value cast from 99 is reported
					// with 99.
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("ProcessMode",(int)value,value.GetType());
					ex.Source = this.GetType().ToString() + ".ProcessMode";
					throw ex;
				}
				this.Refresh() ;
			}
		}

		[CategoryAttribute("PDF417設定"),
		Description("PDF417のInputModeを設定します。"),
		Browsable(true),
		DefaultValue(PDF417_INPUT_MODE.AUTO)]
		public PDF417_INPUT_MODE InputMode
		{
			get{return ((PDF417)barcode).InputMode;}
			set 
			{
				try
				{
					((PDF417)barcode).InputMode = value;
				}
				catch
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("InputMode",(int)value,value.GetType());
					ex.Source = this.GetType().ToString() + ".InputMode";
					throw ex;
				}
				this.Refresh() ;
			}
		}

		[CategoryAttribute("PDF417設定"),
		Description("PDF417のエラー訂正レベルの値を設定します。"),
		Browsable(true)]
		public int ErrorCorrectLevel
		{
			get{return ((PDF417)barcode).ErrorCorrectLevel;}
			set 
			{
				try
				{
					((PDF417)barcode).ErrorCorrectLevel = value;
				}
				catch
				{
					// The message quotes -1 to 8 only as text, while the bounds are enforced by
					// the PDF417 object, so the two must be kept in line by hand.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".ErrorCorrectLevel\r\n範囲 : -1～8");
					ex.Source = this.GetType().ToString() + ".ErrorCorrectLevel";
					throw ex;
				}
				this.Refresh() ;
			}
		}

		[CategoryAttribute("PDF417設定"),
		Description("PDF417の行数の値を設定します。"),
		Browsable(true)]
		public int Rows
		{
			get{return ((PDF417)barcode).Rows;}
			set 
			{
				try
				{
					((PDF417)barcode).Rows = value;
				}
				catch
				{
					// The message lists -1 besides 3 to 90, but the actual check lives in PDF417
					// and these numbers are not used in any test here.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Rows\r\n範囲 : -1,3～90");
					ex.Source = this.GetType().ToString() + ".Rows";
					throw ex ;
				}
				this.Refresh() ;
			}
		}

		[CategoryAttribute("PDF417設定"),
		Description("PDF417の行数の値を設定します。"),
		Browsable(true)]
		public int Columns
		{
			get{return ((PDF417)barcode).Columns;}
			set 
			{
				try
				{
					((PDF417)barcode).Columns = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Columns\r\n範囲 : -1,1～30");
					ex.Source = this.GetType().ToString() + ".Columns";
					throw ex ;
				}
				this.Refresh() ;
			}
		}
 		[CategoryAttribute("バーコード設定"),
		Browsable(true)]
		[Description("バーコードの周囲の余白です。\r\n0の場合は既定の幅になります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～1000")]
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

		[Description("バーコードのコードです。"),
		CategoryAttribute("バーコード設定"),
		Browsable(true)]
		public string Code
		{
            get { return barcode.Code; }
            set
            {
                try
				{
					barcode.Code = value;
				}
				catch
				{
					// Any failure from the barcode's Code setter is reported as
					// ArgumentOutOfRangeException with the property name and no range.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("コードが不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Code");
					ex.Source = this.GetType().ToString() + ".Code";
					throw ex ;
				}
				this.Refresh() ;
			}
		}

		/// <summary>
		/// Carries no attributes of its own and is kept out of the property grid by the designer
		/// below.
		/// </summary>
		public byte[] BinaryCode
		{
			get{return ((PDF417)barcode).BinaryCode;}
			set
			{
				try
				{
					((PDF417)barcode).BinaryCode = value;
				}
				catch(ArgumentNullException )
				{
					ArgumentNullException ex = new ArgumentNullException("BinaryCode");
					ex.Source = this.GetType().ToString() + ".BinaryCode";
					throw ex;
				}
				this.Refresh() ;
			}
		}
	}

	internal class PDF417ClassDesigner : BSClassDesigner
	{
		protected override void PostFilterProperties(IDictionary properties)
		{
			// The base filter runs first, then these keys are removed, and IDictionary.Remove
			// leaves the dictionary unchanged for a key that is absent, so the list may name
			// properties that are not present.
			base.PostFilterProperties (properties);
			properties.Remove("HRCColor");
            properties.Remove("HRCFont");
            properties.Remove("HRCFontFamily");
            properties.Remove("HRCFontSize");
            properties.Remove("HRCFontStyle");
            properties.Remove("HRCMargin");
            properties.Remove("IsShowHRC");
			properties.Remove("BinaryCode");
			properties.Remove("BarHeight");
		}
	}
}
