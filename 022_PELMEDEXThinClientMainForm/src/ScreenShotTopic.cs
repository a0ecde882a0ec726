/*
 * Captures the main form's screen area in Initialize and saves it as a PNG in the temp folder in
 * ConstructTopic. It returns the path, or null when Initialize never ran.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
    class ScreenShotTopic : IProblemTopic
    {
        private Bitmap screenshot;

        public void Initialize()
        {
            // The bitmap matches the form's size, and the copy starts at the form's screen
            // position, so any window covering the form is captured too.
            screenshot = new Bitmap(PrimeForm.Form.Bounds.Width, PrimeForm.Form.Bounds.Height, PixelFormat.Format24bppRgb);

            Graphics graphics = Graphics.FromImage(screenshot);
            graphics.CopyFromScreen(PrimeForm.Form.Bounds.X, PrimeForm.Form.Bounds.Y, 0, 0, PrimeForm.Form.Bounds.Size, CopyPixelOperation.SourceCopy);
        }

        public string ConstructTopic(Incident incident)
        {
            if (screenshot != null)
            {
                // The name is fixed, so each report overwrites the previous screenshot.
                string file = Path.Combine(Path.GetTempPath(), @"ProblemScreenshot.png");
                screenshot.Save(file, ImageFormat.Png);
                
                return file;
            }
            return null;
        }
    }
}
