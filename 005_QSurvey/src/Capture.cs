/*
 * Copies the primary screen into a bitmap of the same size and saves it to the given file; the
 * bitmap is disposed even if saving fails.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QSurvey.Utilities
{
    /// <summary>
    /// 截屏：把整个屏幕保存为图片文件
    /// </summary>
    public class Capture
    {
        public void Save(string fileName)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            using (Bitmap bmp = new Bitmap(screen.Width, screen.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(screen.Location, Point.Empty, screen.Size);
                }
                bmp.Save(fileName);
            }
        }
    }
}
