/*
 * Wraps an NW7 barcode object in a Windows Forms control for the designer's property grid. The
 * constructor puts a new NW7 into the inherited barcode field, and each property forwards to it
 * through a cast and then calls Refresh to repaint. Ratio turns an inner failure into an
 * ArgumentOutOfRangeException with the allowed range. StartChar and StopChar check the enum value
 * through its type converter before assigning and throw InvalidEnumArgumentException, with a
 * Source naming this control and property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio;
using System.ComponentModel.Design ;

namespace Lorsavel.BarcodeStudio.Control
{
	public class BarcodeStudioNW7 : BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;

		public BarcodeStudioNW7()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			// Every accessor below casts this field to NW7, so it has to hold an NW7 before the
			// control is used.
			barcode = new NW7();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent here never creates a Container, so components stays null and
				// this check skips the Dispose call.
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
			this.Name = "BarcodeStudioNW7";
			this.Load += new System.EventHandler(this.BarcodeStudioNW7_Load);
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

		private void BarcodeStudioNW7_Load(object sender, System.EventArgs e)
		{	
		}

		[CategoryAttribute("バーコード設定"),
        Browsable(true),
		Description("NW-7のスタート、ストップキャラクタを付加するかを示します。")]
		public bool IsAddChar
		{
			get{return ((NW7)barcode).IsAddChar;}
			set
			{
				((NW7)barcode).IsAddChar = value ;
				// IsAddChar has no range to check, so the value is passed through as given and the
				// control redraws.
				this.Refresh();
			}
		}

		[Browsable(true),
		CategoryAttribute("バーコード設定"),
		Description("細いバーと太いバーの比です。\r\n範囲 : 2.0～3.0")]
		public float Ratio
		{
			get{return ((NW7)barcode).Ratio;}
			set 
			{
				// If the inner setter throws, the catch below replaces the exception and Refresh
				// is skipped, so the old ratio stays on screen.
				try
				{
					((NW7)barcode).Ratio = value ;
				}
				catch
				{
					// The range is 2.0 to 3.0, so a value of 2.5 makes a wide bar 2.5 times as
					// wide as a narrow one.
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Ratio\r\n範囲 : 2.0～3.0");
					ex.Source = this.GetType().ToString() + ".Ratio";
					throw ex ;
				}
				this.Refresh() ;
			}
		}
		
		[Browsable(true),
		Description("NW-7のスタートキャラクタです。"),
		CategoryAttribute("バーコード設定")]
		public NW7StartAndStopChar StartChar
		{
			get{return ((NW7)barcode).StartChar;}
			set
			{
				// The start and stop characters share the NW7StartAndStopChar enum, and undefined
				// values are rejected before assignment.
				if (!TypeDescriptor.GetConverter (typeof (NW7StartAndStopChar)).IsValid ( value ) ) 
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("StartChar",(int)value,value.GetType());
					ex.Source = this.GetType().ToString() + ".StartChar";
					throw ex;
				}
				else
				{
					((NW7)barcode).StartChar = value;
					this.Refresh();
				}
			}
		}

		[Browsable(true),
		CategoryAttribute("バーコード設定"),
        Description("NW-7のストップキャラクタです。")]
		public NW7StartAndStopChar StopChar
		{
			get{return ((NW7)barcode).StopChar;}
			set
			{
				// Because this check runs first, a rejected value leaves the previous StopChar in
				// the barcode and skips the redraw.
				if (!TypeDescriptor.GetConverter (typeof (NW7StartAndStopChar)).IsValid ( value ) ) 
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("StopChar",(int)value,value.GetType());
					ex.Source = this.GetType().ToString() + ".StopChar";
					throw ex;
				}
				else
				{
					((NW7)barcode).StopChar = value;
					this.Refresh();
				}
			}
		}
	}
}
