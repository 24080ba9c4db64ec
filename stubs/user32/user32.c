/* Stand-in for user32.dll, the desktop Windows window manager, with the entry point that 005's
 * ShowKeyBoard (Win32Wrap.SetFullScreen) calls off Windows CE: FindWindow. No window here is of
 * the Windows taskbar's class (Shell_TrayWnd), so it finds none, and SetFullScreen leaves the
 * screen as it is. Built by the build as libuser32.so and mapped to user32.dll in
 * QSurvey.dll.config. */
int FindWindow(const char *lpClassName, const char *lpWindowName)
{
	return 0;
}
