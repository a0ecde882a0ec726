// Stand-in for the Windows shell library shell32: SHChangeNotify tells the shell that something changed (for example the file
// associations). There is no shell here: the notification is written to stderr so a person can see it was sent.
#include <cstdio>
#include <cstdint>

extern "C" void SHChangeNotify(int32_t eventId, uint32_t flags, const void* item1, const void* item2)
{
    std::fprintf(stderr, "shell32 stand-in: SHChangeNotify(event 0x%x, flags 0x%x)\n", (unsigned)eventId, (unsigned)flags);
}
