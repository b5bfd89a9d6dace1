/*
 * Wraps an EAN128 barcode object in a Windows Forms control so its settings can be edited in the
 * designer's property grid. The constructor stores a new EAN128 in the inherited barcode field,
 * and each property reads or writes that object through a cast, then calls Refresh so the control
 * repaints with the new setting. Setters with a range or character limit catch the inner object's
 * failure and throw an ArgumentOutOfRangeException or InvalidEnumArgumentException instead, with a
 * message giving the allowed values and a Source naming this control type and property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio;
using System.ComponentModel.Design ;

namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// EAN128のクラスです。
	/// </summary>
	public class BarcodeStudioEAN128 : BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;

		public BarcodeStudioEAN128()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			// The barcode must be assigned after InitializeComponent and before any property is
			// used, since every accessor casts this field to EAN128 or Code128Base.
			barcode = new EAN128();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent here never creates a Container, so components stays null and
				// this check keeps Dispose from calling into a null field.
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
			this.Name = "BarcodeStudioEAN128";
			this.Load += new System.EventHandler(this.BarcodeStudioEAN128_Load);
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

		private void BarcodeStudioEAN128_Load(object sender, System.EventArgs e)
		{
		
		}

		[CategoryAttribute("バーコード設定"),
        Browsable(true),
		Description("EAN128の制御文字入力用のエスケープシーケンスです。\r\n以下の記号が使用できます。\r\n! \" # $ % & ' * + , - . / : ; < = > ? @ [ \\ ] ^ _ ` { | } ~ ")]
		public char ESCChar
		{
			get{return ((EAN128)barcode).ESCChar;}
			set
			{
				 // Refresh runs only when the assignment succeeds; on failure the exception leaves
				 // before the redraw, so the control keeps showing the previous barcode.
				 try
				{
					((EAN128)barcode).ESCChar = value;
				}
				catch
				{
					// Only the characters listed in this message are accepted, and the inner
					// EAN128 setter enforces that.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("設定できないキャラクタです。\r\nプロパティ : " + this.GetType().ToString() + ".ESCChar\r\n設定可能キャラクタ : !\"#$%&'*+,-./:;<=>?@[\\]^_`{|}~");
					ex.Source = this.GetType().ToString() + ".ESCChar";
					throw ex ;
				}
				this.Refresh() ;
			}
		}

		[Browsable(true),
		Description("EAN128のスタートコードです。"),
		CategoryAttribute("バーコード設定")]
		public virtual Code128StartCodes StartCode
		{
			get{return ((EAN128)barcode).StartCode;}
			set 
			{
				// The enum type converter rejects casts to undefined Code128StartCodes values
				// before the barcode is touched.
				if (!TypeDescriptor.GetConverter (typeof (Code128StartCodes)).IsValid ( value ) ) 
				{
					// The exception carries the rejected integer and the enum type, so a value
					// cast from 99 is reported as 99.
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("StartCode",(int)value,value.GetType());
					ex.Source = this.GetType().ToString() + ".StartCode";
					throw ex;
				}
				else
				{
					((EAN128)barcode).StartCode = value;
					this.Refresh() ;
				}
			}
		}

		[CategoryAttribute("バーコード設定"),
		Browsable(true),
		Description("EAN128のAIを識別するかを示します")]
		public bool IsEAN128CodeCheck
		{
			get{return ((EAN128)barcode).IsEAN128CodeCheck;}
			set
			{
				((EAN128)barcode).IsEAN128CodeCheck = value ;
				// No validation is done here: any bool is passed straight to the barcode and the
				// control redraws.
				this.Refresh() ;
			}
		}

		[CategoryAttribute("バーコード設定"),
		Browsable(true),
		Description("バーの幅の補正を行うかを示します。")]
		public bool IsAdjustBar
		{
			get{return ((EAN128)barcode).IsAdjustBar;}
			set 
			{
				((EAN128)barcode).IsAdjustBar = value;
				this.Refresh();
			}
		}

		[CategoryAttribute("バーコード設定"),
        Browsable(true),
		Description("バーの幅の補正を行う時の白バーの補正量です。\r\n単位はPixel単位系です。\r\n範囲 : -2～2")]
		public int BarCorrectionW
		{
			// This works because EAN128 must derive from Code128Base for the cast to succeed.
			get{return ((Code128Base)barcode).BarCorrectionW;}
			set
			{
				// The catch takes any exception from the inner setter, not only range errors, and
				// reports it with this range message, dropping the original exception.
				try
				{
					((Code128Base)barcode).BarCorrectionW = value ;
				}
				catch
				{
					// The range is -2 to 2 pixels, used when IsAdjustBar is true.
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
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+ this.GetType().ToString() +".BarCorrectionB\r\n範囲 : -2～2");
					ex.Source = this.GetType().ToString() + ".BarCorrectionB";
					throw ex ;
				}
				this.Refresh() ;
			}
		}
	}
}
