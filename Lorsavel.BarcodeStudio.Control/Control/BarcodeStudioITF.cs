/*
 * A Windows Forms barcode control that draws one of three ITF variants. It keeps two things in
 * step: the itftype enum and the concrete object held in the inherited barcode field.
 * IsShowBarerBar and Ratio choose their cast from itftype, so the two must always describe the
 * same variant. Changing _ITF builds a new variant object and copies into it the shared Barcode
 * settings, the bearer-bar flag and the ratio. The new object then replaces barcode and the
 * control repaints.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lorsavel.BarcodeStudio.Control
{
	/// <summary>
	/// BarcodeStudioITF の概要の説明です。
	/// </summary>
	public class BarcodeStudioITF : Lorsavel.BarcodeStudio.Control.BarcodeStudioBase
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts as ITF14 to match the ITF14 object the constructor creates.
		/// </summary>
		private ITF itftype = ITF.ITF14;

		public BarcodeStudioITF() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			barcode = new  ITF14();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}


		// プロパティ BarcodeStudioBase
		#region プロパティ
		[Browsable(true),Category("バーコード設定"),Description("ITFの標準バージョン(ITF14)か拡張バージョン(ITF16)、アドオンバージョン(ITF6)を選択します。")]
		public ITF _ITF
		{
			get
			{
				return itftype;
			}
			set
			{
				// 無効な列挙型値に対する InvalidEnumArgumentException エラーをスローします
				TypeConverter converter = TypeDescriptor.GetConverter( typeof(ITF) );
				// Only the defined members ITF6, ITF14 and ITF16 pass this check. An undefined
				// value throws before any state changes.
				if( !converter.IsValid(value)){
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("ITF", (int)value, value.GetType());
					ex.Source = this.GetType().ToString()+ ".ITF";
					throw ex;
				}
				// Assigning the current variant again rebuilds nothing and does not repaint.
				if (itftype != value)
				{
					Barcode temp;
					// 共通部分
					bool isShowBarerBar = true ;
					// These defaults are overwritten by whichever of the three cases matches the
					// current itftype.
					float ratio = 2.5f;
					// Reads from the old object using the old itftype, before itftype is updated.
					switch (itftype )
					{
						case ITF.ITF14 : 
							isShowBarerBar = ((ITF14)barcode).IsShowBarerBar;
							ratio = ((ITF14)barcode).Ratio;
							break ;
						case ITF.ITF16 : 
							isShowBarerBar = ((ITF16)barcode).IsShowBarerBar;
							ratio = ((ITF16)barcode).Ratio;
							break ;
						case ITF.ITF6 : 
							isShowBarerBar = ((ITF6)barcode).IsShowBarerBar;
							ratio = ((ITF6)barcode).Ratio;
							break ;
					}

					switch (value)
					{
						case ITF.ITF14 : 
							temp = new ITF14();
							((ITF14)temp).IsShowBarerBar = isShowBarerBar;
							((ITF14)temp).Ratio = ratio;
							break;
						case ITF.ITF16:
							temp = new ITF16();
							((ITF16)temp).IsShowBarerBar = isShowBarerBar;
							((ITF16)temp).Ratio = ratio;
							break;
						case ITF.ITF6:
							temp = new ITF6();
							((ITF6)temp).IsShowBarerBar = isShowBarerBar;
							((ITF6)temp).Ratio = ratio;
							break;
						// Reachable only for values outside the three cases, which the validity
						// check above already rejects.
						default:
							temp = new ITF14();
							break;
					}
					// From here on, itftype names the new variant, and barcode is switched to
					// match at the end of this block.
					itftype = value;
					// Copies the common appearance and unit settings from the old object, so
					// switching variants keeps the colors, sizes, fonts and rotation.
					temp.BackColor = this.barcode.BackColor;
					temp.BarColor = this.barcode.BarColor;
					temp.BarHeight = this.barcode.BarHeight;
					temp.BarWidth = this.barcode.BarWidth;
					temp.HRCColor = this.barcode.HRCColor;
					temp.HRCFontFamily = this.barcode.HRCFontFamily;
					temp.HRCFontSize = this.barcode.HRCFontSize;
					temp.HRCFontStyle = this.barcode.HRCFontStyle;
					temp.HRCMargin = this.barcode.HRCMargin;
					temp.IsDrawPixelUnit = this.barcode.IsDrawPixelUnit;
					temp.IsShowHRC = this.barcode.IsShowHRC;
					temp.PageUnit = this.barcode.PageUnit;
					temp.PrinterDPI = this.barcode.PrinterDPI;
					temp.QuietZone = this.barcode.QuietZone;
					temp.Rotation = this.barcode.Rotation;
					// The new object replaces the old one only after it is fully configured.
					barcode = temp;
					this.Refresh();
				}
			}
		}

		[Browsable(true),Category("バーコード設定"),Description("ITFのBarerBarを表示するかを示します"),DefaultValue(true)]
		public bool IsShowBarerBar
		{
			get
			{
				// The cast follows itftype. The final return true applies only when itftype
				// matches none of the cases.
				switch (itftype )
				{
					case ITF.ITF14 : 
						return ((ITF14)barcode).IsShowBarerBar;
					case ITF.ITF16 : 
						return ((ITF16)barcode).IsShowBarerBar;
					case ITF.ITF6 : 
						return ((ITF6)barcode).IsShowBarerBar;
				}
				return true;
			}
			set
			{
				switch (itftype )
				{
					case ITF.ITF14 : 
						((ITF14)barcode).IsShowBarerBar = value;
						break ;
					case ITF.ITF16 : 
						((ITF16)barcode).IsShowBarerBar = value;
						break ;
					case ITF.ITF6 : 
						((ITF6)barcode).IsShowBarerBar = value;
						break ;
				}
				// Repaints after every assignment, because this setter has no failure path.
				this.Refresh();
			}
		}
		[Browsable(true),Category("バーコード設定"),Description("細いバーと太いバーの比です。\r\n範囲 : 2.0～3.0")]
		public float Ratio
		{
			get
			{
				switch (itftype )
				{
					case ITF.ITF14 : 
						return ((ITF14)barcode).Ratio;
					case ITF.ITF16 : 
						return ((ITF16)barcode).Ratio;
					case ITF.ITF6 : 
						return ((ITF6)barcode).Ratio;
				}
				// Fallback value used only when itftype matches none of the three variants.
				return 2.5f;
			}
			set
			{
				// The variant's own setter enforces the range. Any failure it raises is turned
				// into an ArgumentOutOfRangeException that states the range 2.0 to 3.0.
				try
				{
					switch (itftype )
					{
						case ITF.ITF14 : 
							((ITF14)barcode).Ratio = value;
							break ;
						case ITF.ITF16 : 
							((ITF16)barcode).Ratio = value;
							break ;
						case ITF.ITF6 : 
							((ITF6)barcode).Ratio = value;
							break ;
					}
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : "+ this.GetType().ToString() +".Ratio\r\n範囲 : 2.0～3.0");
					ex.Source = this.GetType().ToString()+ ".Ratio";
					throw ex;
				}
				// Reached only after a successful assignment, so a rejected ratio leaves the
				// drawing unchanged.
				this.Refresh ();
			}
		}
		#endregion
	}
}
