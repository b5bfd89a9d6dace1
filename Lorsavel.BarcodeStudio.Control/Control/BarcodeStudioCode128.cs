/*
 * A Windows Forms barcode control that uses a Code128 object for its barcode settings. The object
 * is stored in the inherited barcode field. Each designer-visible property casts that field to
 * Code128 and reads or writes the same setting on it. Setters that can fail turn any error into an
 * exception whose Source names this control type and the property. After a successful change, each
 * setter calls Refresh, so the control repaints at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// BarcodeStudioCode128 の概要の説明です。
	/// </summary>
	public class BarcodeStudioCode128 : Lorsavel.BarcodeStudio.Control.BarcodeStudioBase
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BarcodeStudioCode128()
		{
			InitializeComponent();
			// Every property below casts barcode to Code128, so this field must hold a Code128
			// before any property is used, and it must not be replaced with another type.
			this.barcode = new  Code128();
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-owned components are released only on an explicit dispose; base.Dispose
			// runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// BarcodeStudioCode128
			// 
			this.Name = "BarcodeStudioCode128";
			this.Load += new System.EventHandler(this.BarcodeStudioCode128_Load);

		}
		#endregion

		/// <summary>
		/// Adds no drawing of its own, so painting is entirely the base control's.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}

		
		// プロパティ BarcodeStudioBase
		#region プロパティ

		[Browsable(true),Category("バーコード設定"),Description("Code128の制御文字入力用のエスケープシーケンスです。\r\n以下の記号が使用できます。\r\n! \" # $ % & ' * + , - . / : ; < = > ? @ [ \\ ] ^ _ ` { | } ~ ")]
		public char ESCChar
		{
			get
			{
				return ((Code128)barcode).ESCChar;
			}
			set
			{
				// The untyped catch turns any failure from the Code128 setter into an
				// ArgumentOutOfRangeException whose message lists the allowed symbols.
				try
				{
					((Code128)barcode).ESCChar = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("設定できないキャラクタです。\r\nプロパティ : "+ this.GetType().ToString() +".ESCChar\r\n設定可能キャラクタ : !\"#$%&'*+,-./:;<=>?@[\\]^_`{|}~");
					ex.Source = this.GetType().ToString()+ ".ESCChar";
					throw ex;
				}
				// Reached only when the assignment succeeded, so a rejected character never
				// triggers a repaint.
				this.Refresh ();
			}
		}

		[Browsable(true),Category("バーコード設定"),Description("Code128のスタートコードです。")]
		public Code128StartCodes StartCode
		{
			get
			{
				return ((Code128)barcode).StartCode;
			}
			// 無効な列挙型値に対する InvalidEnumArgumentException エラーをスローします
			set
			{
				// The enum converter accepts only defined members, so a cast value such as
				// (Code128StartCodes)99 throws here before the barcode is touched.
				TypeConverter converter = TypeDescriptor.GetConverter( typeof(Code128StartCodes));
				if( !converter.IsValid(value)){
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("StartCode", (int)value, value.GetType());
					ex.Source = this.GetType().ToString()+ ".StartCode";
					throw ex;
				}
				((Code128)barcode).StartCode = value;
				this.Refresh ();
			}
		}
		/// <summary>
		/// This setting has no range check, so every assignment is passed straight through and
		/// repaints.
		/// </summary>
		[Browsable(true),Category("バーコード設定"),Description("バーの幅の補正を行うかを示します。")]
		public bool IsAdjustBar
		{
			get
			{
				return ((Code128)barcode).IsAdjustBar;
			}
			set
			{
				((Code128)barcode).IsAdjustBar = value;
				this.Refresh ();
			}
		}
		[Browsable(true),Category("バーコード設定"),Description("バーの幅の補正を行う時の白バーの補正量です。\r\n単位はPixel単位系です。\r\n範囲 : -2～2")]
		public int BarCorrectionW
		{
			get
			{
				return ((Code128)barcode).BarCorrectionW;
			}
			set
			{
				// The Code128 setter enforces the -2 to 2 range; any failure is reported with that
				// range in the message.
				try
				{
					((Code128)barcode).BarCorrectionW = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+ this.GetType().ToString() +".BarCorrectionW\r\n範囲 : -2～2");
					ex.Source = this.GetType().ToString()+ ".BarCorrectionW";
					throw ex;
				}
				this.Refresh ();
			}
		}
		[Browsable(true),Category("バーコード設定"),Description("バーの幅の補正を行う時の黒バーの補正量です。\r\n単位はPixel単位系です。\r\n範囲 : -2～2")]
		public int BarCorrectionB
		{
			get
			{
				return ((Code128)barcode).BarCorrectionB;
			}
			set
			{
				// Same wrapping as BarCorrectionW, but for the black-bar correction.
				try
				{
					((Code128)barcode).BarCorrectionB = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+ this.GetType().ToString() +".BarCorrectionB\r\n範囲 : -2～2");
					ex.Source = this.GetType().ToString()+ ".BarCorrectionB";
					throw ex;
				}
				this.Refresh ();
			}
		}
		#endregion

		#region イベント
		
		/// <summary>
		/// Subscribed in InitializeComponent, but it does nothing when the control loads.
		/// </summary>
		private void BarcodeStudioCode128_Load(object sender, System.EventArgs e)
		{
		
		}
		#endregion
	}
}
