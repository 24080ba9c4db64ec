// Stand-in for NotifyClient.NotifyIcon, the Windows CE library that puts an icon in the taskbar's
// notification area and reports taps on it, with the members 008's FrmBlueTooth uses. It works over
// the desktop's System.Windows.Forms.NotifyIcon: Add shows the icon in the system tray, Remove
// takes it away, and a click on it raises Click.
using System;
using System.Drawing;

namespace NotifyClient
{
	public class NotifyIcon
	{
		readonly System.Windows.Forms.NotifyIcon icon = new System.Windows.Forms.NotifyIcon();

		public event EventHandler Click;

		public NotifyIcon()
		{
			icon.Click += delegate (object sender, EventArgs e)
			{
				if (Click != null)
					Click(this, e);
			};
		}

		public Icon Icon
		{
			get { return icon.Icon; }
			set { icon.Icon = value; }
		}

		public void Add()
		{
			icon.Visible = true;
		}

		public void Remove()
		{
			icon.Visible = false;
		}
	}
}
