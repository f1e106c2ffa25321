/*
 * Draws an arithmetic captcha as a JPEG image. CaptchaImage makes a random sum, stores its answer
 * in session under "Captcha" plus the prefix, and passes the question text to Captcha for drawing.
 * Captcha paints a white background, adds optional random circles, draws the text in gray Tahoma,
 * and returns the image bytes.
 */
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class CaptchaController : Controller
    {
        public ActionResult Captcha(string ecv, int width = 130, int height = 30, bool noisy = true)
        {
            Random random = new Random((int)DateTime.Now.Ticks);

            using (var stream = new MemoryStream())
            {
                using (Bitmap surface = new Bitmap(width, height))
                {
                    using (Graphics graphics = Graphics.FromImage(surface))
                    {
                        graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, surface.Width, surface.Height));

                        if (noisy)
                        {
                            Pen pen = new Pen(Color.Yellow);
                            // With i running from 1 through 9, nine circles are drawn.
                            for (int i = 1; i < 10; i++)
                            {
                                pen.Color = Color.FromArgb(
                                (random.Next(0, 255)),
                                (random.Next(0, 255)), (random.Next(0, 255)));

                                // The diameter ranges from 0 to width/3 - 1, so a width of 130
                                // gives 0 to 42. Each circle's bounding box ends at the random
                                // point, so the circle sits above and to the left of it.
                                int diameter = random.Next(0, width / 3);

                                int x = random.Next(0, width);
                                int y = random.Next(0, height);

                                graphics.DrawEllipse(pen, x - diameter, y - diameter, diameter, diameter);
                            }
                        }

                        graphics.DrawString(ecv, new Font("Tahoma", 15), Brushes.Gray, 2, 3);

                        // The bitmap is encoded into the stream before the stream's buffer is
                        // handed to File.
                        surface.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);

                        return File(stream.GetBuffer(), "image/Jpeg");
                    }
                }
            }
        }

        public ActionResult CaptchaImage(string prefix, int width = 130, int height = 30, bool noisy = true)
        {
            Random random = new Random((int)DateTime.Now.Ticks);
            // Next excludes its upper bound, so i is 10 to 98 and j is 0 to 8. For example, i = 42
            // and j = 7 show "42 + 7 = ?" and store 49, and separate prefixes keep separate
            // answers.
            int i = random.Next(10, 99);
            int j = random.Next(0, 9);
            var captchaValue = $"{i} + {j} = ?";
            Session["Captcha" + prefix] = i + j;
            return Captcha(captchaValue, width, height, noisy);
        }
    }
}
