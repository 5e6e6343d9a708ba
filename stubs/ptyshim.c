/*
 * Stand-in help for the serial line, not part of the program: a pseudo-terminal has no modem
 * lines, so the ioctl calls with which Mono's SerialPort reads and sets DTR and RTS (TIOCMGET,
 * TIOCMSET) fail on it. Put in front of the program with LD_PRELOAD, this lets those two calls
 * succeed where the line refuses them, with no lines set; every other call goes to the real ioctl.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result < 0 && (errno == ENOTTY || errno == EINVAL) && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        result = 0;
    }

    return result;
}
