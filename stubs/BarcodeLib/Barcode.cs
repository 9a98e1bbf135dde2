// Stand-in for the BarcodeLib barcode library: only what USBPrinterHandler calls,
// Barcode.Encode(TYPE.CODE128, text, foreColor, backColor). The drawing is done by ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace BarcodeLib
{
    public enum TYPE
    {
        CODE128
    }

    public class Barcode
    {
        /// <summary>
        /// Draws the text as a barcode of the given type, bars only, in the given colours.
        /// </summary>
        public Image Encode(TYPE type, string data, Color foreColor, Color backColor)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { PureBarcode = true, Margin = 0, Height = 60 },
                Renderer = new BitmapRenderer { Foreground = foreColor, Background = backColor }
            };
            return writer.Write(data);
        }
    }
}
