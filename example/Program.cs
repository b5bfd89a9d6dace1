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
			foreach (BarcodeStudioBase control in panel.Controls)
			{
				control.SizeMode = BSCSizeMode.AutoSize;
			}
			Form form = new Form();
			form.Text = "Lorsavel BarcodeStudio";
			form.ClientSize = new System.Drawing.Size(900, 600);
			form.Controls.Add(panel);
			Application.Run(form);
		}
	}
}
