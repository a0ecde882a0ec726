// Stand-in for the desktop calls of the Windows user32 library: SystemParametersInfo(SPI_GETSCREENSAVERRUNNING) and
// OpenDesktop/SwitchDesktop/CloseDesktop (SwitchDesktop fails while the workstation is locked, as on Windows when the
// secure desktop owns input). The state comes from the desktop state file (desktop_state.h) that desktopctl writes.
#include <cstdint>
#include <cstring>
#include <strings.h>
#include "desktop_state.h"

namespace { const int SPI_GETSCREENSAVERRUNNING = 0x0072; struct Desktop { char name[64]; }; }

extern "C" int32_t SystemParametersInfo(int32_t action, int32_t, int32_t *value, int32_t)
{
    if (action != SPI_GETSCREENSAVERRUNNING || value == nullptr) return 0;
    *value = ReadDesktopState().count("screensaver") ? 1 : 0;
    return 1;
}

// Only the user's desktop "Default" exists (case-insensitive, as desktop names are on Windows).
extern "C" void *OpenDesktop(const char *name, uint32_t, int32_t, uint32_t)
{
    if (name == nullptr || strcasecmp(name, "Default") != 0) return nullptr;
    Desktop *d = new Desktop();
    strncpy(d->name, name, sizeof(d->name) - 1);
    return d;
}

extern "C" int32_t SwitchDesktop(void *desktop)
{
    return desktop != nullptr && !ReadDesktopState().count("locked");
}

extern "C" int32_t CloseDesktop(void *desktop)
{
    if (desktop == nullptr) return 0;
    delete static_cast<Desktop *>(desktop);
    return 1;
}
