/*
 * Encodes a seven- or eight-digit string in the EAN-8 layout and draws it with GDI+. OutSymbol
 * turns the digits into 67 module values in symbolArray (2 guard bar, 1 data bar, 0 space) and
 * writes the display text, ending in the computed check digit, into strHRCCode. CalcBarcodeSize
 * picks the drawing unit and sets the converted bar width, height, quiet zone and margin that
 * DrawSymbol reads. bEncode makes encoding run once per instance, and Clone copies its buffers so
 * a clone keeps that state without sharing them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace Lorsavel.BarcodeStudio
{
    public class Jan8 : JanBase
    {
        public Jan8()
        {
            intJanLength = 8;
            // 67 modules = 3 start guard + 4 digits × 7 + 5 centre guard + 4 digits × 7 + 3 end
            // guard.
            symbolArray = new byte[67];
            strCode = "49123494";
            strHRCCode = new StringBuilder(8);
        }

        public override object Clone()
        {
            // MemberwiseClone leaves reference fields shared with the source. The font family and
            // the buffers that OutSymbol writes into are replaced, so the clone gets its own.
            Jan8 cloneObj = (Jan8)this.MemberwiseClone();
            cloneObj.fontFamilyHRC = new FontFamily(this.fontFamilyHRC.Name);
            cloneObj.symbolArray = (byte[])this.symbolArray.Clone();
            cloneObj.strHRCCode = new StringBuilder(this.strHRCCode.ToString());

            return cloneObj;
        }

        protected override bool OutSymbol()
        {
            // The early return keeps strCode from being inserted into strHRCCode a second time.
            if (this.bEncode == true)
            {
                return true;
            }
            errorFlag = BS_Error.NOTHING;
            byte[] ichar = new byte[8];
            symbolArray[0] = 2;
            symbolArray[1] = 0;
            symbolArray[2] = 2;
            int i, j, q;
            int symCount = 3;
            for (i = 0; i < 4; i++)
            {
                // byte.Parse throws FormatException on a non-digit character, and a code shorter
                // than seven characters throws on the index.
                ichar[i] = byte.Parse(strCode[i].ToString());
                for (q = 0; q < 7; q++)
                {
                    // Left-half digits take row 0 of the pattern table and right-half digits take
                    // row 2, seven modules each; after this loop symCount is 31.
                    symbolArray[symCount++] = JANChar2Symbol[0, ichar[i], q];
                }
            }
            // Centre guard, taking symCount from 31 to 36.
            symbolArray[symCount++] = 0;
            symbolArray[symCount++] = 2;
            symbolArray[symCount++] = 0;
            symbolArray[symCount++] = 2;
            symbolArray[symCount++] = 0;
            for (i = 4; i < 7; i++)
            {
                ichar[i] = byte.Parse(strCode[i].ToString());
                for (q = 0; q < 7; q++)
                {
                    symbolArray[symCount++] = JANChar2Symbol[2, ichar[i], q];
                }
            }

            // Digits in even positions are weighted 3 and the others 1. For "49123494":
            // (4+1+3+9)×3 + 9+2+4 = 66, so the check digit is 10 − 6 = 4, which matches the eighth
            // character.
            j = (ichar[0] + ichar[2] + ichar[4] +
                ichar[6]) * 3 + ichar[1] +
                ichar[3] + ichar[5];
            j = 10 - (j % 10);
            // When the sum is a multiple of 10, the line above gives 10, and this turns it into 0.
            j %= 10;
            for (q = 0; q < 7; q++)
            {
                symbolArray[symCount++] = JANChar2Symbol[2, j, q];
            }

            // The end guard brings symCount to exactly 67, the array length.
            symbolArray[symCount++] = 2;
            symbolArray[symCount++] = 0;
            symbolArray[symCount++] = 2;
            strHRCCode.Insert(0, strCode);
            // With an eight-character code, the supplied check digit is dropped so the computed
            // one always takes position 7.
            if (strHRCCode.Length == 8)
            {
                strHRCCode.Remove(7, 1);
            }
            strHRCCode.Insert(7, j.ToString());
            if (strCode.Length == 8)
            {
                // A mismatch only sets CHECKSUM. Encoding still finishes and the computed digit is
                // shown.
                if (strHRCCode[7] != strCode[7])
                {
                    errorFlag = BS_Error.CHECKSUM;
                }
            }
            bEncode = true;

            return true;
        }

        protected override bool DrawSymbol(Graphics g)
        {
            SolidBrush blackB = new SolidBrush(barColor);
            // x moves one bar width per module, so 0 modules leave gaps without drawing.
            float x = fltQuietZoneConverted;
            float y = 0f;
            float yy = (float)(ConvertUnit((Decimal)fltHRCFontSize,
                GraphicsUnit.Point, pageUnitConverted));
            int i;
            foreach (byte b in symbolArray)
            {
                if (b == 2)
                {
                    if (bLongGuardBar)
                    {
                        // Long guard bars reach half the font height below the data bars, into the
                        // text row. CalcBarcodeSize leaves room for this.
                        RotationFillRectangle(g, blackB,
                                x, y, fltBarWidthConverted, fltBarHeightConverted + yy / 2);
                    }
                    else
                    {
                        RotationFillRectangle(g, blackB,
                                x, y, fltBarWidthConverted, fltBarHeightConverted);
                    }
                }
                else if (b == 1)
                {
                    RotationFillRectangle(g, blackB,
                        x, y, fltBarWidthConverted, fltBarHeightConverted);
                }
                x += fltBarWidthConverted;
            }

            blackB.Dispose();
            blackB = null;

            RotationForHRC(g);

            if (bShowHRC == true)
            {
                SolidBrush fontB = new SolidBrush(fontColor);
                Font fontHrc = new Font(fontFamilyHRC,
                    fltHRCFontSize, fontStyleHRC, GraphicsUnit.Point);
                x = fltQuietZoneConverted;
                if (x == 0.0f)
                {
                    // With no quiet zone, the text still starts seven bar widths in.
                    x = fltBarWidthConverted * 7;
                }

                    y = fltBarHeightConverted + fltHRCMarginConverted;

                if (bLongGuardBar)
                {
                    // 6.5 = 3 start-guard modules + half of a 7-module digit, so each character is
                    // centred over its digit. The yy × 2/5 shift moves the glyph left by part of
                    // the font height.
                    x += 6.5f * fltBarWidthConverted;
                    for (i = 0; i < 8; i++)
                    {
                            g.DrawString(strHRCCode[i].ToString(), fontHrc, fontB, x - yy * 2 / 5, y);
                            x += 7f * fltBarWidthConverted;
                        if (i == 3)
                        {
                            // After the fourth digit, this skips the 5-module centre guard.
                            x += 5.0f * fltBarWidthConverted;
                        }
                    }
                }
                else
                {
                    // Eight steps of 8.375 widths add up to 67, spreading the text over the whole
                    // symbol width.
                    x += 8.375f * fltBarWidthConverted;
                    for (i = 0; i < 8; i++)
                    {
                        g.DrawString(strHRCCode[i].ToString(), fontHrc, fontB, x - yy * 2 / 3, y);
                        x += 8.375f * fltBarWidthConverted;
                    }
                }

                fontB.Dispose();
                fontHrc.Dispose();
                fontB = null;
                fontHrc = null;
            }

            return true;
        }

        protected override SizeF CalcBarcodeSize()
        {
            if (this.bDrawPixelUnit == true)
            {
                pageUnitConverted = GraphicsUnit.Pixel;
            }
            else
            {
                // Pixel sizes are only used when bDrawPixelUnit is set. Otherwise measurement
                // falls back to millimetres.
                if (this.pageUnit == GraphicsUnit.Pixel)
                {
                    pageUnitConverted = GraphicsUnit.Millimeter;
                }
                else
                {
                    pageUnitConverted = pageUnit;
                }
            }

            if (fltBarWidth == 0.0f)
            {
                // The defaults are a 0.33 mm module, a 10 mm bar height and a quiet zone of 7
                // modules.
                fltBarWidthConverted = (float)ConvertUnit(
                    new Decimal(0.33f), GraphicsUnit.Millimeter, pageUnitConverted);
            }
            else
            {
                fltBarWidthConverted = (float)ConvertUnit((Decimal)fltBarWidth, pageUnit, pageUnitConverted);
            }
            if (fltBarHeight == 0.0f)
            {
                fltBarHeightConverted = (float)ConvertUnit(
                    new Decimal(10f), GraphicsUnit.Millimeter, pageUnitConverted);
            }
            else
            {
                fltBarHeightConverted = (float)ConvertUnit((Decimal)fltBarHeight, pageUnit, pageUnitConverted);
            }
            if (fltQuietZone == 0.0f)
            {
                fltQuietZoneConverted = fltBarWidthConverted * 7;
            }
            else
            {
                fltQuietZoneConverted = (float)ConvertUnit((Decimal)fltQuietZone, pageUnit, pageUnitConverted);
            }
            fltHRCMarginConverted =
                (float)ConvertUnit((Decimal)fltHRCMargin, pageUnit, pageUnitConverted);
            // With the defaults: 67 × 0.33 = 22.11 mm plus 2 × 2.31 mm = 26.73 mm.
            sizeBarcode.Width = 67 * fltBarWidthConverted +
                fltQuietZoneConverted * 2;
            sizeBarcode.Height = fltBarHeightConverted;
            // When text is shown, the font height added below already covers the half-font guard
            // extension. Without text, only that extension is added.
            if (bShowHRC == true)
            {
                sizeBarcode.Height += fltHRCMarginConverted +
                    (float)ConvertUnit((Decimal)fltHRCFontSize,
                    GraphicsUnit.Point, pageUnitConverted);
            }
            else if (bLongGuardBar)
            {
                sizeBarcode.Height += (float)ConvertUnit((Decimal)fltHRCFontSize,
                    GraphicsUnit.Point, pageUnitConverted) / 2;
            }

            if (pageUnitConverted == GraphicsUnit.Pixel)
            {
                // Adding 0.5 before the int cast rounds non-negative sizes to the nearest whole
                // pixel.
                sizeBarcode.Width = (int)(sizeBarcode.Width + 0.5);
                sizeBarcode.Height = (int)(sizeBarcode.Height + 0.5);
            }

            return sizeBarcode;
        }
    }
}
