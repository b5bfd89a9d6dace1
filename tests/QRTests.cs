/*
 * Checks the QR control: Shift_JIS text read back at each error level, fixed types and every mask,
 * each input mode, structured append, data too long for a type, and refusal of an out-of-range
 * type or Model 1. Data goes in as Shift_JIS bytes and is read back with ZXing using the same
 * character set.
 */
using System;
using System.Drawing;
using System.Text;
using Lorsavel.BarcodeStudio.TD;
using Lorsavel.BarcodeStudio.TD.Control;
using Xunit;
using ZXing;

namespace Lorsavel.BarcodeStudio.Tests
{
	public class QRTests
	{
		private static readonly Encoding ShiftJis = Encoding.GetEncoding("Shift_JIS");

		private static string Read(BarcodeStudioQR qr)
		{
			BarcodeReader reader = new BarcodeReader();
			reader.Options.PossibleFormats = new[] { BarcodeFormat.QR_CODE };
			// The reader decodes with Shift_JIS, the encoding the tests write with, so kana and
			// kanji come back as written; PureBarcode reads the image as a bare symbol.
			reader.Options.CharacterSet = "Shift_JIS";
			reader.Options.PureBarcode = true;
			Result result = reader.Decode((Bitmap)qr.Image);
			// A failed read gives null, which fails the equality check rather than throwing.
			return result == null ? null : result.Text;
		}

		private static BarcodeStudioQR Control(string text)
		{
			BarcodeStudioQR qr = new BarcodeStudioQR();
			qr.BinaryCode = ShiftJis.GetBytes(text);
			return qr;
		}

		[Fact]
		public void TextScansBackAtEachLevel()
		{
			foreach (string text in new[] { "Lorsavel BarcodeStudio 0123", "バーコード読み取り試験" })
			{
				BarcodeStudioQR qr = Control(text);
				foreach (QR_LEVEL level in Enum.GetValues(typeof(QR_LEVEL)))
				{
					qr.Level = level;
					Assert.Equal(BS_Error.NOTHING, qr.GetError());
					Assert.Equal(text, Read(qr));
				}
			}
		}

		[Fact]
		public void FixedTypesAndEveryMaskScan()
		{
			BarcodeStudioQR qr = Control("Structured data 0123456789 ｶﾀｶﾅ 漢字");
			foreach (int type in new[] { 0, 4, 7, 20 })
			{
				qr.Type = type;
				Assert.Equal("Structured data 0123456789 ｶﾀｶﾅ 漢字", Read(qr));
			}
			// Type goes back to 0, the control's starting value, before the masks are tried.
			qr.Type = 0;
			for (int mask = 0; mask < 8; mask++)
			{
				qr.Mask = (QR_MASK)mask;
				Assert.Equal("Structured data 0123456789 ｶﾀｶﾅ 漢字", Read(qr));
			}
		}

		[Theory]
		[InlineData(QR_MODE.QR_LEVEL_NUM, "31415926535897932384626")]
		[InlineData(QR_MODE.QR_LEVEL_ALPHNUM, "HELLO WORLD $%*+-./:")]
		[InlineData(QR_MODE.QR_LEVEL_8BIT, "bytes: {}[]~ ﾊﾞｲﾄ")]
		[InlineData(QR_MODE.QR_LEVEL_KANJI, "漢字の読み取り")]
		[InlineData(QR_MODE.QR_MODE_AUTO, "AUTO 0123456789 mixed 漢字 text")]
		public void EachModeScans(QR_MODE mode, string text)
		{
			BarcodeStudioQR qr = Control(text);
			qr.Mode = mode;
			Assert.Equal(BS_Error.NOTHING, qr.GetError());
			Assert.Equal(text, Read(qr));
		}

		[Fact]
		public void StructuredAppendSegmentsScanAsTheTwoHalves()
		{
			BarcodeStudioQR qr = Control("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789");
			qr.SegmentCount = 2;
			qr.SegmentPosition = 1;
			string first = Read(qr);
			qr.SegmentPosition = 2;
			string second = Read(qr);
			Assert.False(string.IsNullOrEmpty(first));
			Assert.False(string.IsNullOrEmpty(second));
			// Each of the two segments must carry part of the text, and reading position 1 then
			// position 2 joins back to the whole.
			Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", first + second);
		}

		[Fact]
		public void DataTooLongForAFixedTypeIsFlaggedAndCorrectedDataClearsIt()
		{
			BarcodeStudioQR qr = Control(new string('x', 40));
			qr.Type = 1;
			// Forty bytes of this data do not fit type 1, so CODELENGTH is set; short data clears
			// it.
			Assert.Equal(BS_Error.CODELENGTH, qr.GetError());
			qr.BinaryCode = ShiftJis.GetBytes("short");
			Assert.Equal(BS_Error.NOTHING, qr.GetError());
			Assert.Equal("short", Read(qr));
		}

		[Fact]
		public void CodeKeepsTheSampleTextAndTypeOutOfRangeOrModel1IsRefused()
		{
			BarcodeStudioQR qr = new BarcodeStudioQR();
			string sample = qr.Code;
			qr.Code = "changed";
			Assert.Equal(sample, qr.Code);
			Assert.Equal(sample, Read(qr));
			Assert.Throws<ArgumentOutOfRangeException>(() => qr.Type = 41);
			// The refused 41 leaves Type at 0.
			Assert.Equal(0, qr.Type);
			// The engine draws only Model 2; its refusal of Model 1 is flagged.
			qr.Model = QR_MODEL.QR_MODEL_1;
			Assert.Equal(BS_Error.OTHER, qr.GetError());
		}
	}
}
