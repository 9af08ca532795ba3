/*
 * Stand-in for Windows' user32.dll MessageBeep, which Mono lacks. Built into libuser32.so and found
 * through LD_LIBRARY_PATH, it writes the BEL character to standard error and reports success.
 */
#include <stdio.h>

int MessageBeep(int type)
{
    (void)type;
    fputc('\a', stderr);
    return 1;
}
