/* Stand-in for coredll.dll, the Windows CE system library, with the entry points the program calls
 * outside its own Windows CE checks. SetLocalTime (005 CGbParas.SetSystemTime, when the work screen
 * takes the time from the receiver): the handheld's clock is not this machine's: the time is not
 * set, and the call reports failure (0) as the API does when it cannot set it; the program does
 * not read the result. Built by the build as libcoredll.so and mapped to coredll.dll in the
 * program's .config. */
#include <string.h>

int SetLocalTime(const void *lpSystemTime)
{
	return 0;
}

/* RAS, the dial-up manager (005 RasManager, used by the network window FrmGPRSSet): this machine
 * is already on its network, so the phone book holds one entry, "GPRS", whose dial connects at
 * once as session 1 with nothing to dial; hanging up ends it. RasDial's progress messages go to a
 * window this machine has not (MessageWindow's Hwnd is zero), so none are sent. */
#define ERROR_INVALID_HANDLE 6
#define ERROR_BUFFER_TOO_SMALL 603
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define RASCS_Connected 0x2000
#define RASCS_Disconnected 0x2001

static const unsigned short entry_name[] = { 'G', 'P', 'R', 'S', 0 };
static int session;

/* RasManager.CheckNetStatus: the open session, if any, as one connection. */
unsigned int RasEnumConnections(void *lprasconn, unsigned int *lpcb, unsigned int *lpcConnections)
{
	*lpcConnections = session ? 1 : 0;
	return 0;
}

/* RasManager.GetRASEntries: RASENTRYNAME is a DWORD size and 21 UTF-16 characters. */
unsigned int RasEnumEntries(void *reserved, void *phonebook, unsigned char *entries, unsigned int *lpcb, unsigned int *lpcEntries)
{
	if (entries == 0 || *lpcb < 4 + sizeof entry_name)
	{
		*lpcb = 48;
		*lpcEntries = 0;
		return ERROR_BUFFER_TOO_SMALL;
	}
	memset(entries + 4, 0, 42);
	memcpy(entries + 4, entry_name, sizeof entry_name);
	*lpcEntries = 1;
	return 0;
}

/* RasManager.DialUp: the RASDIALPARAMS buffer holds the entry's name from byte 4 (UTF-16). */
int RasGetEntryDialParams(void *phonebook, unsigned char *params, unsigned int *lpfPassword)
{
	*lpfPassword = 0;
	return memcmp(params + 4, entry_name, sizeof entry_name) == 0 ? 0 : ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
}

int RasDial(void *extensions, void *phonebook, unsigned char *params, unsigned int notifierType, void *hwnd, int *rasConn)
{
	session = 1;
	*rasConn = session;
	return 0;
}

int RasHangUp(int rasConn)
{
	if (rasConn != session || session == 0)
		return ERROR_INVALID_HANDLE;
	session = 0;
	return 0;
}

/* RASCONNSTATUS: a DWORD size, then the state. */
unsigned int RasGetConnectStatus(int rasConn, unsigned char *status)
{
	int state = rasConn == session && session ? RASCS_Connected : RASCS_Disconnected;
	if (rasConn == 0)
		return ERROR_INVALID_HANDLE;
	memcpy(status + 4, &state, sizeof state);
	return 0;
}
