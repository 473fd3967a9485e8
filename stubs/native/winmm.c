/* Stand-in for winmm's PlaySound (the intercom ring): reports on standard output the sound file
 * it would play, looped or once, and when it stops. */
#include <stdio.h>

#define SND_LOOP 0x0008

int PlaySound(const char *sound, void *module, int flags)
{
    (void)module;
    if (sound)
        printf("[sound] play %s%s\n", sound, (flags & SND_LOOP) ? " (loop)" : "");
    else
        printf("[sound] stop\n");
    fflush(stdout);
    return 1;
}
