/*
 * Shows a message box at most once per process, tracked by a static flag.
 */
namespace Notifications
{
	using System.Windows.Forms;

	internal class StartupNotice
	{
		private static bool shown = false;

		internal static void ShowNoticeOnce()
		{
			if (!shown)
			{
				// Set before showing, so a call made while the modal box is open skips it.
				shown = true;
				MessageBox.Show(MessageTexts.E9VEmTJ6Q(32806));
			}
		}
	}
}
