// Stand-in for the Windows Terminal Services API (wtsapi32): the session of the current desktop login.
// The session id is the login session (XDG_SESSION_ID, 0 when none, like the Windows console);
// the window station name is the X display ($DISPLAY), or "Console" without one.
#include <cstdlib>
#include <cstring>

enum { WTSSessionId = 4, WTSWinStationName = 6 };

extern "C" bool WTSQuerySessionInformation(void *, int, int infoClass, char **buffer, unsigned *bytes)
{
    *buffer = nullptr;
    *bytes = 0;
    if (infoClass == WTSSessionId) {
        const char *s = getenv("XDG_SESSION_ID");
        int *id = static_cast<int *>(malloc(sizeof(int)));
        *id = s ? atoi(s) : 0;
        *buffer = reinterpret_cast<char *>(id);
        *bytes = sizeof(int);
        return true;
    }
    if (infoClass == WTSWinStationName) {
        const char *d = getenv("DISPLAY");
        *buffer = strdup(d && *d ? d : "Console");
        *bytes = strlen(*buffer) + 1;
        return true;
    }
    return false;
}

extern "C" void WTSFreeMemory(void *memory)
{
    free(memory);
}
