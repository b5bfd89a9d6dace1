/*
 * Fills a scrolling flow panel with one of each barcode control, each holding its default code,
 * and shows it in a 900 by 600 form. Two EAN128CVS controls appear: one from the main library and
 * one from the assembly reached through the cvs alias. Once the form is shown, every control
 * switches to auto size so it fits its barcode.
 */
extern alias cvs;
using System;
using System.Windows.Forms;
using Lorsavel.BarcodeStudio.Control;

namespace Lorsavel.BarcodeStudio.Example
{
	/// <summary>
	/// Shows each barcode control with its default code, sized to its barcode.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.AutoScroll = true;
			panel.Controls.Add(new BarcodeStudioJAN());
			panel.Controls.Add(new BarcodeStudioITF());
			panel.Controls.Add(new BarcodeStudioCode39());
			panel.Controls.Add(new BarcodeStudioNW7());
			panel.Controls.Add(new BarcodeStudioIndustrial());
			panel.Controls.Add(new BarcodeStudioCode128());
			panel.Controls.Add(new BarcodeStudioEAN128());
			panel.Controls.Add(new BarcodeStudioCustomer());
			panel.Controls.Add(new Lorsavel.BarcodeStudio.TD.Control.BarcodeStudioQR());
			panel.Controls.Add(new Lorsavel.BarcodeStudio.TD.Control.BarcodeStudioPDF417());
			panel.Controls.Add(new BarcodeStudioEAN128CVS());
			// This control's SizeMode takes the BSCSizeMode of its own assembly, so it is kept in
			// a variable and set on its own after the loop.
			cvs::Lorsavel.BarcodeStudio.EAN128CVS.Control.BarcodeStudioEAN128CVS cvsControl = new cvs::Lorsavel.BarcodeStudio.EAN128CVS.Control.BarcodeStudioEAN128CVS();
			panel.Controls.Add(cvsControl);
			Form form = new Form();
			form.Text = "Lorsavel BarcodeStudio";
			form.ClientSize = new System.Drawing.Size(900, 600);
			form.Controls.Add(panel);
			// AutoSize resizes a control inside its paint, so it is set once the form is up.
			form.Shown += delegate
			{
				foreach (System.Windows.Forms.Control control in panel.Controls)
				{
					if (control is BarcodeStudioBase)
					{
						((BarcodeStudioBase)control).SizeMode = BSCSizeMode.AutoSize;
					}
				}
				cvsControl.SizeMode = cvs::Lorsavel.BarcodeStudio.EAN128CVS.Control.BSCSizeMode.AutoSize;
			};
			Application.Run(form);
		}
	}
}
