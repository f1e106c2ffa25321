/*
 * Renders a text string as a transparent, anti-aliased PNG in a named color at a given pixel size,
 * and serves dialog views built from a template string.
 */
namespace CymeVik.Web.Services.Areas.app.Controllers {
	using System.Drawing;
	using System.IO;
	using System.Web.Mvc;
	using System.Drawing.Imaging;
	using System.Drawing.Text;

	public class TinyMceController : ControllerBase {

		/// <summary>
		/// The cast to object makes the template the view's model rather than the name of the view
		/// to render.
		/// </summary>
		public ActionResult Dialog(string template) => View((object) template);

		public ActionResult Images(string text, string color, string imageUrl, int size = 10) {
			Image           image = this.CreateImage(text, color, size);
			MemoryStream memory = new MemoryStream();

			image.Save(memory, ImageFormat.Png);
			// Rewinds the stream so the result sends the PNG from its first byte instead of the
			// end left by Save.
			memory.Seek(0, SeekOrigin.Begin);
			return new FileStreamResult(memory, "image/png");
		}

		private Image CreateImage(string text, string color, int size) {
			// This 1x1 bitmap exists only to measure the text, and the real bitmap is sized from
			// that measurement with its width and height truncated to whole pixels.
			Image     bmp       = new Bitmap(1, 1);
			Graphics  g         = Graphics.FromImage(bmp);
			Font      font      = new Font("Verdana", size, FontStyle.Regular, GraphicsUnit.Pixel);
			SizeF     textSize  = g.MeasureString(text, font);

			bmp.Dispose();
			g.Dispose();

			bmp = new Bitmap((int) textSize.Width, (int) textSize.Height);
			g = Graphics.FromImage(bmp);
			g.Clear(Color.Transparent);
			g.TextRenderingHint = TextRenderingHint.AntiAlias;
			SolidBrush brush = new SolidBrush(Color.FromName(color));
			g.DrawString(text, font, brush, 0, 0);
			g.Save();
			brush.Dispose();
			g.Dispose();

			return bmp;
		}
	}
}
