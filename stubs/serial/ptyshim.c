/* Stand-in for a real serial port's modem lines, loaded with LD_PRELOAD.
 * Mono's SerialPort.Open sets DTR and RTS with TIOCMGET/TIOCMSET, which a pseudo-terminal
 * refuses with ENOTTY. This ioctl calls the real one and reports success for the modem-control
 * requests only when they fail that way, so a socat pseudo-terminal can stand for a COM port. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int r;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	r = real_ioctl(fd, request, arg);
	if (r == -1 && errno == ENOTTY &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET && arg)
			*(int *)arg = 0;
		return 0;
	}
	return r;
}
