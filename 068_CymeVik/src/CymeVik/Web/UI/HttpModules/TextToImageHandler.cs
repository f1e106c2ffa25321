using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.HttpModules
{
	/// <summary>
	/// Renders query-string text to an image. It is reusable because it keeps no per-request
	/// fields.
	/// </summary>
	public class TextToImageHandler : IHttpHandler
	{
		public void ProcessRequest(HttpContext context)
		{
			HttpResponse response = HttpContext.Current.Response;

			String fontName = GetParam<String>("font", "Verdanda");
			String text = GetParam<String>("text", "TEXT NOT SPECIFIED");
			float width = GetParam<int>("width", 1);
			float height = GetParam<int>("height", 1);
			String colorName = GetParam<String>("color", "FFFFFF");
			String backColorName = GetParam<String>("backColor", "00FFFFFF");	// 00FFFFFF is transparent
			float fontSize = GetParam<int>("fontSize", 12);

			Color color =  ColorTranslator.FromHtml("#" + colorName);
			Color backColor = ColorTranslator.FromHtml("#" + backColorName);
			Font font = new Font(fontName, fontSize );
			Brush textBrush = new SolidBrush(color);

			Bitmap bitmap = new Bitmap((int)width, (int)height);
			Graphics graphics = Graphics.FromImage(bitmap);

			SizeF stringSize = graphics.MeasureString(text, font);
			// Each dimension grows to at least the measured text size. A width of 1 with text 80.5
			// wide becomes 80.5, which is truncated to 80 for the bitmap.
			width = width < stringSize.Width ? stringSize.Width : width;
			height = height < stringSize.Height ? stringSize.Height : height;

			// create a bigger bitmap
			if (width == stringSize.Width || height == stringSize.Height)
			{
				graphics.Dispose();
				bitmap.Dispose();

				bitmap = new Bitmap((int)width, (int)height);
				graphics = Graphics.FromImage(bitmap);
			}

			graphics.FillRegion(new SolidBrush(backColor), new Region(new Rectangle(0, 0, (int)width, (int)height)));

			// Centers the text; where a side was grown to fit, the offset on that side is 0.
			float x = width / 2 - (stringSize.Width / 2);
			float y = height / 2 - (stringSize.Height / 2);

			graphics.DrawString(text, font, textBrush, x, y);

			graphics.Flush();
			graphics.Dispose();

			WriteToResponse(bitmap);

			bitmap.Dispose();
		}

		/// <summary>
		/// Writes bitmap to the response stream using an image format
		/// specified by the contentType request parameter.
		/// </summary>
		/// <param name="bitmap"></param>
		private void WriteToResponse(Bitmap bitmap)
		{
			string contentType = GetParam<String>("contentType", "image/gif");
			HttpResponse response = HttpContext.Current.Response;
            // The image is encoded into memory first, because PNG encoding needs a seekable stream
            // and the response stream is not seekable.
            using (var memoryStream = new MemoryStream())
            {
                // Only "image/png" and "image/jpg" are recognized; anything else, including
                // "image/jpeg", is sent as GIF.
                switch (contentType)
                {
                    case "image/png":
                        response.ContentType = "image/png";
                        bitmap.Save(memoryStream, ImageFormat.Png);
                        break;
                    case "image/jpg":
                        response.ContentType = "image/jpg";
                        bitmap.Save(memoryStream, ImageFormat.Jpeg);
                        break;
                    default:
                        response.ContentType = "image/gif";
                        bitmap.Save(memoryStream, ImageFormat.Gif);
                        break;
                }

                memoryStream.WriteTo(response.OutputStream);
            }
        }

		/// <summary>
		/// Gets a parameter from the query string, if the query string
		/// contains the parameter, use to create the object of type T.
		/// </summary>
		/// <typeparam name="T">Type</typeparam>
		/// <param name="key">Key</param>
		/// <param name="defaultValue">Optional default value if the query string does not contain the specified key.</param>
		/// <returns>Properly typed parameter.</returns>
		private T GetParam<T>(string key, T defaultValue)
		{
			HttpRequest request = HttpContext.Current.Request;
            string value = request[key];
		    // An empty parameter counts as missing. Defaults pass through ToString and the
		    // converter, so they must round-trip as text.
		    value = string.IsNullOrEmpty(value) ? defaultValue.ToString() : value;
            return TypeConvert.ChangeType<T>(value);
		}
		
		public bool IsReusable
        {
			get { return true; }
		}
	}
}
