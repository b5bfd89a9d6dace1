using System.Drawing;
using ZXing;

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
			return reader.Decode((Bitmap)image);
		}

		public static string Text(Image image, BarcodeFormat format)
		{
			Result result = Read(image, format);
			return result == null ? null : result.Text;
		}
	}
}
