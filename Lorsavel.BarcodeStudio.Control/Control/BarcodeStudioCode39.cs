/*
 * Specializes the base barcode control for Code39: the constructor puts a Code39 object in
 * barcode, and two Code39-only settings cast barcode to Code39, forward the value and repaint
 * after each change.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Lorsavel.BarcodeStudio;
using Lorsavel.BarcodeStudio.Control;

namespace Lorsavel.BarcodeStudio.Control
{
	public class BarcodeStudioCode39 : BarcodeStudioBase
	{
		private System.ComponentModel.Container components = null;


		#region 標準
		public BarcodeStudioCode39() {
			this.InitializeComponent();

			// Must be assigned before any inherited member is used, because they all read barcode.
			barcode = new Code39();
		}
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		protected override void OnPaint(PaintEventArgs pe) {
			base.OnPaint(pe);
		}
		#endregion
		#region Code39だけのプロパティ
		[Category("バーコード設定"),
		Description("Code39のスタート、ストップキャラクタを付加するかを示します"),
		Browsable(true)]
		public bool IsAddChar
		{
			get { return ((Code39)barcode).IsAddChar; }
			set
			{
				((Code39)barcode).IsAddChar = value;
				this.Refresh();
			}
		}
		[Category("バーコード設定"),
		Description("細いバーと太いバーの比です。\r\n範囲 : 2.0～3.0"),
		Browsable(true)]
		public float Ratio
		{
			// Any Ratio failure surfaces as ArgumentOutOfRangeException; the 2.0–3.0 is message
			// text, and Code39 does the actual check.
			get { return ((Code39)barcode).Ratio;}
			set
			{
				try
				{
					((Code39)barcode).Ratio = value;
				}
				catch
				{
					ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("範囲が不正です。\r\nプロパティ : " + this.GetType().ToString() + ".Ratio\r\n範囲 : 2.0～3.0");
					ex.Source = this.GetType().ToString() + ".Ratio";
					throw ex;
				}
				this.Refresh();
			}
		}
		#endregion

	}
}
