/* Stand-in for coredll.dll, the Windows CE system library, with the entry point the program calls
 * outside its own Windows CE checks. SetLocalTime (005 CGbParas.SetSystemTime, when the work screen
 * takes the time from the receiver): the handheld's clock is not this machine's: the time is not
 * set, and the call reports failure (0) as the API does when it cannot set it; the program does
 * not read the result. Built by the build as libcoredll.so and mapped to coredll.dll in the
 * program's .config. */
int SetLocalTime(const void *lpSystemTime)
{
	return 0;
}

/* RasEnumConnections (005 RasManager.CheckNetStatus, when the network window opens): this
 * machine has no dial-up link, so there are none. */
unsigned int RasEnumConnections(void *lprasconn, unsigned int *lpcb, unsigned int *lpcConnections)
{
	*lpcConnections = 0;
	return 0;
}
