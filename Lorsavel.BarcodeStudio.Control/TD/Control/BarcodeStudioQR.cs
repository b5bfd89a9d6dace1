/*
 * Specializes the base barcode control for QR codes. The constructor puts a QRCode object in
 * barcode, and each added property casts it to QRCode, forwards the value, turns a setter failure
 * into an argument exception naming the property, and repaints on success. QRClassDesigner adds to
 * the base designer's filtering, so the grid also drops the HRC settings and BinaryCode. Code and
 * QuietZone are restated with the same forwarding as the base control.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using Lorsavel.BarcodeStudio;
using Lorsavel.BarcodeStudio.TD;
using Lorsavel.BarcodeStudio.Control;


namespace Lorsavel.BarcodeStudio.TD.Control
{
	/// <summary>
	/// Replaces the base class's designer attribute; QRClassDesigner calls the base filter, so the
	/// base removals still apply.
	/// </summary>
	[Designer(typeof(QRClassDesigner))]
	public class BarcodeStudioQR : Lorsavel.BarcodeStudio.Control.BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;

		#region 標準
		public BarcodeStudioQR()
		{
			this.InitializeComponent();

			// Every QRCode cast in this class depends on barcode holding a QRCode; any other
			// object would make those casts throw InvalidCastException.
			barcode = new QRCode();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		/// <summary>
		/// Only calls the base paint, so drawing and AutoSize sizing are exactly those of
		/// BarcodeStudioBase.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
		#endregion

		#region QRCodeだけのプロパティ
		#region 型番
		/// <summary>
		/// The 0–40 in the message is text only; QRCode.Type performs the actual check, and any
		/// failure is reported as ArgumentOutOfRangeException.
		/// </summary>
		[Category("QRコード設定"),
		Description("QRコードの型番を設定します。。\r\n範囲 : 0～40"),
		Browsable(true)]
		public int Type
		{
			get { return ((QRCode)barcode).Type; }
			set
			{
				try
				{
					((QRCode)barcode).Type = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Type\r\n範囲 : 0～40");
					ex.Source = this.GetType().ToString() + ".Type";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
		#region マスク
		/// <summary>
		/// DefaultValue affects only the designer's reset and serialization; the starting mask is
		/// whatever QRCode sets, and the same applies to Level, Mode and Model.
		/// </summary>
		[Category("QRコード設定"),
		Description("QRコードのマスク処理パターンを設定します。"),
		DefaultValue(QR_MASK.QR_MASK_AUTO),
		Browsable(true)]
		public QR_MASK Mask
		{
			get { return ((QRCode)barcode).Mask; }
			set
			{
				try
				{
					((QRCode)barcode).Mask = value;
				}
				catch
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("Mask", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Mask";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
		#region 誤り訂正レベル
		[Category("QRコード設定"),
		Description("QRコードの誤り訂正レベルを設定します。"),
		DefaultValue(QR_LEVEL.QR_LEVEL_M),
		Browsable(true)]
		public QR_LEVEL Level
		{
			get { return ((QRCode)barcode).Level; }
			set
			{
				try
				{
					((QRCode)barcode).Level = value;
				}
				catch
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("Level", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Level";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
		#region モード
		[Category("QRコード設定"),
		Description("QRコードのモードを設定します。"),
		DefaultValue(QR_MODE.QR_MODE_AUTO),
		Browsable(true)]
		public QR_MODE Mode
		{
			get { return ((QRCode)barcode).Mode; }
			set
			{
				try
				{
					((QRCode)barcode).Mode = value;
				}
				catch
				{
					InvalidEnumArgumentException ex =  new InvalidEnumArgumentException("Mode", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Mode";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
		#region モデル
		[Category("QRコード設定"),
		Description("QRコードのモデルを設定します。\r\nBarcodeStudioではModel2にのみ対応しています。"),
		DefaultValue(QR_MODEL.QR_MODEL_2),
		Browsable(true)]
		public QR_MODEL Model
		{
			get { return ((QRCode)barcode).Model; }
			set
			{
				try
				{
					((QRCode)barcode).Model = value;
				}
				catch
				{
					InvalidEnumArgumentException ex = new InvalidEnumArgumentException("Model", (int)value, value.GetType());
					ex.Source = this.GetType().ToString() + ".Model";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
		#region 分割情報(分子)
		/// <summary>
		/// Position and count are set through separate calls, each validated by QRCode and each
		/// followed by its own repaint.
		/// </summary>
		[Category("QRコード設定"),
		Description("QRコードの分割時の分子の値を設定します。"),
		Browsable(true)]
		public int SegmentPosition
		{
			get { return ((QRCode)barcode).SegmentPosition; }
			set
			{
				try
				{
					((QRCode)barcode).SegmentPosition = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".SegmentPosition\r\n範囲 : 1～16");
					ex.Source = this.GetType().ToString() + ".SegmentPosition";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
		#region 分割情報(分母)
		[Category("QRコード設定"),
		Description("QRコードのモ分割時の分母の値を設定します。"),
		Browsable(true)]
		public int SegmentCount
		{
			get { return ((QRCode)barcode).SegmentCount; }
			set
			{
				try
				{
					((QRCode)barcode).SegmentCount = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".SegmentCount\r\n範囲 : 1～16");
					ex.Source = this.GetType().ToString() + ".SegmentCount";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
		#endregion

		#region バーコードプロパティ
		/// <summary>
		/// Same forwarding and error handling as the base property; only the description differs,
		/// describing a margin on all sides.
		/// </summary>
		[Category("バーコード設定"),
		Description("バーコードの周囲の余白です。\r\n0の場合は既定の幅になります。\r\n単位はPageUnitで指定した単位系です。\r\n範囲 : 0～1000"),
		Browsable(true)]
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
					throw ex;
				}
				this.Refresh();
			}
		}

		/// <summary>
		/// Declared without override or new, so it hides the base Code; both forward to
		/// barcode.Code the same way, so either one gives the same result.
		/// </summary>
		[Category("バーコード設定"),
		Description("バーコードのコードです。"),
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
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("コードが不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Code");
					ex.Source = this.GetType().ToString() + ".Code";
					throw ex;
				}
				this.Refresh();
			}
		}

		/// <summary>
		/// Only ArgumentNullException is rewrapped; any other exception from QRCode.BinaryCode
		/// propagates unchanged and skips the repaint.
		/// </summary>
		public byte[] BinaryCode
		{
			get { return ((QRCode)barcode).BinaryCode; }
			set
			{
				try
				{
					((QRCode)barcode).BinaryCode = value;
				}
				catch (ArgumentNullException)
				{
					ArgumentNullException ex = new ArgumentNullException("BinaryCode");
					ex.Source = this.GetType().ToString() + ".BinaryCode";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion
	}

	internal class QRClassDesigner : Lorsavel.BarcodeStudio.Control.BSClassDesigner
	{
		protected override void PostFilterProperties(System.Collections.IDictionary properties)
		{
			// Runs the base removals first, then also hides the HRC settings and BinaryCode.
			base.PostFilterProperties(properties);
			properties.Remove("HRCColor");
			properties.Remove("HRCFont");
			properties.Remove("HRCFontFamily");
			properties.Remove("HRCFontSize");
			properties.Remove("HRCFontStyle");
			properties.Remove("HRCMargin");
			properties.Remove("IsShowHRC");
			properties.Remove("BinaryCode");
		}
	}
}
