// Stand-in for the Zen.Barcode package, which no registry here serves.
// Only what WinPrint calls; the Code 128 encoding and drawing are handed on to ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace Zen.Barcode
{
    public enum BarcodeSymbology
    {
        Code128
    }

    public static class BarcodeDrawFactory
    {
        public static BarcodeDraw GetSymbology(BarcodeSymbology symbology)
        {
            return new BarcodeDraw();
        }
    }

    public class BarcodeDraw
    {
        /// <summary>
        /// Draws the bars of text, maxBarHeight high, without the text itself.
        /// </summary>
        public Image Draw(string text, int maxBarHeight)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Height = maxBarHeight, PureBarcode = true }
            };
            return writer.Write(text);
        }
    }
}
