/*
 * Draws text onto an image and writes it to the response. Font, text, size, colors and output type
 * come from query values with defaults; the bitmap is enlarged when the text does not fit the
 * requested size, the background is filled, the text is centered, and the image is encoded as GIF,
 * PNG or JPEG.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using CymeVik.Common.Core;

#endregion

namespace CymeVik.Web.UI.HttpModules
{
    public class TextToImageHandler : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = HttpContext.Current.Response;

            string font = GetParam("font", "Verdana");
            string text = GetParam("text", "TEXT NOT SPECIFIED");
            // T is inferred from the default, so width, height and fontSize are converted as int
            // and then widened to float.
            float width = GetParam("width", 1);
            float height = GetParam("height", 1);
            string color = GetParam("color", "FFFFFF");
            // Colors are hex without the hash; the eight-digit default puts alpha first, and its
            // 00 alpha gives a fully transparent background.
            string backColor = GetParam("backColor", "00FFFFFF");
            float fontSize = GetParam("fontSize", 12);

            //Get real color value
            Color colorRgb = ColorTranslator.FromHtml("#" + color);
            Color backColorRgb = ColorTranslator.FromHtml("#" + backColor);

            //Define font and the type of brush used for drawing
            var textFont = new Font(font, fontSize);
            Brush textBrush = new SolidBrush(colorRgb);

            //Used to measure text width/height
            var bitmap = new Bitmap((int) width, (int) height);
            // This first bitmap serves only to measure the text with the chosen font.
            Graphics graphics = Graphics.FromImage(bitmap);
            SizeF size = graphics.MeasureString(text, textFont);

            // Each dimension grows to the measured text size when smaller, so width 1 with text
            // 80.6 wide becomes 80.6 and the new bitmap is 80 pixels wide after the int cast.
            width = width < size.Width ? size.Width : width;
            height = height < size.Height ? size.Height : height;
            // The bitmap is rebuilt when either dimension now equals the measured size, which
            // includes a requested size that already matched exactly.
            if (width == size.Width || height == size.Height)
            {
                graphics.Dispose();
                bitmap.Dispose();

                bitmap = new Bitmap((int) width, (int) height);
                graphics = Graphics.FromImage(bitmap);
            }

            //Fill the image with background color
            graphics.FillRegion(new SolidBrush(backColorRgb), new Region(new Rectangle(0, 0, (int) width, (int) height)));

            //Draw the string in the center passing the colors, fonts. etc
            float x = (width / 2) - (size.Width / 2);
            float y = (height / 2) - (size.Height / 2);

            graphics.DrawString(text, textFont, textBrush, x, y);

            graphics.Flush();
            graphics.Dispose();
            WriteToResponse(bitmap);
            bitmap.Dispose();
        }

        private void WriteToResponse(Bitmap bitmap)
        {
            string type = GetParam("contentType", "image/gif");

            HttpResponse response = HttpContext.Current.Response;

            using (var outputStream = new MemoryStream())
            {
                response.ContentType = type;
                // Any other contentType still sets the header but encodes nothing, so the body is
                // empty.
                switch (type)
                {
                    case "image/gif":
                        bitmap.Save(outputStream, ImageFormat.Gif);
                        break;
                    case "image/png":
                        bitmap.Save(outputStream, ImageFormat.Png);
                        break;
                    case "image/jpg":
                        bitmap.Save(outputStream, ImageFormat.Jpeg);
                        break;
                    default:
                        break;
                }

                outputStream.WriteTo(response.OutputStream);
            }
        }

        private T GetParam<T>(string key, T defaultValue)
        {
            string value = HttpContext.Current.Request[key];
            // A missing or empty value falls back to the default's ToString, and TypeConvert then
            // converts that string to T.
            value = String.IsNullOrEmpty(value) ? defaultValue.ToString() : value;

            return TypeConvert.ChangeType<T>(value);
        }

        public bool IsReusable
        {
            get { return true; }
        }
    }
}
