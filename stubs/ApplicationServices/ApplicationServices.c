/*
 * Stands in for macOS's ApplicationServices framework on a machine without macOS: the
 * accessibility trust that the Mac app asks for at start. No accessibility exists here, so the
 * trust is never granted; the line printed stands for the system's request to the user.
 */
#include <unistd.h>

int AXIsProcessTrustedWithOptions(const void *options)
{
    static const char line[] = "[accessibility] trust asked: not granted here\n";

    (void)options;
    write(STDOUT_FILENO, line, sizeof line - 1);
    return 0;
}
