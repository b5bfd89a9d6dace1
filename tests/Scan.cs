using System.Drawing;
using ZXing;

// Windows Forms under Mono is not safe to drive from several threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Lorsavel.BarcodeStudio.Tests
{
	/// <summary>
	/// Reads a drawn symbol back to text with ZXing.
	/// </summary>
	internal static class Scan
	{
		public static Result Read(Image image, BarcodeFormat format)
		{
			BarcodeReader reader = new BarcodeReader();
			reader.AutoRotate = true;
			reader.Options.TryHarder = true;
			reader.Options.PossibleFormats = new[] { format };
			reader.Options.ReturnCodabarStartEnd = true;
			return reader.Decode((Bitmap)image);
		}

		/// <summary>
		/// The widths of the dark and light runs along row y, from the first dark pixel to the last.
		/// </summary>
		public static string Runs(Image image, int y)
		{
			Bitmap bitmap = (Bitmap)image;
			System.Text.StringBuilder runs = new System.Text.StringBuilder();
			int start = -1;
			bool dark = false;
			for (int x = 0; x < bitmap.Width; x++)
			{
				bool d = bitmap.GetPixel(x, y).GetBrightness() < 0.5f;
				if (d != dark)
				{
					if (start >= 0)
					{
						runs.Append(x - start).Append(',');
					}
					start = x;
					dark = d;
				}
			}
			return runs.ToString().TrimEnd(',');
		}

		/// <summary>
		/// Reads a Code 128 symbol as GS1 data: "]C1" in front when it starts with FNC1, and GS for
		/// each later FNC1.
		/// </summary>
		public static string Gs1(Image image)
		{
			BarcodeReader reader = new BarcodeReader();
			reader.Options.PossibleFormats = new[] { BarcodeFormat.CODE_128 };
			reader.Options.AssumeGS1 = true;
			Result result = reader.Decode((Bitmap)image);
			return result == null ? null : result.Text;
		}

		public static string Text(Image image, BarcodeFormat format)
		{
			Result result = Read(image, format);
			return result == null ? null : result.Text;
		}
	}
}
