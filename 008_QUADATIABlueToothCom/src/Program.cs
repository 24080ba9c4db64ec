/*
 * Shows FrmBlueTooth as the main window, turning full-screen mode on for a 240 by 320 rectangle
 * before it runs and off once it closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUADATIA.StaticMethod;


namespace QUADATIA.BlueToothCom
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MTAThread]
        static void Main()
        {
           
            Rectangle rect = new Rectangle(0, 0, 240, 320);
            Win32Wrap.SetFullScreen(true, ref rect);
            Application.Run(new FrmBlueTooth());
            Win32Wrap.SetFullScreen(false, ref rect);
        }
    }

}
