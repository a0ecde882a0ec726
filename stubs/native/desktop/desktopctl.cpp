// Stand-in for the desktop's own doings (the screen saver starting, the user locking the workstation and coming back):
//   desktopctl screensaver on|off     desktopctl lock|unlock     desktopctl status
// It keeps the state in the desktop state file (desktop_state.h) that libdesktop reads.
#include <cstdio>
#include <string>
#include <sys/stat.h>
#include "desktop_state.h"

int main(int argc, char **argv)
{
    std::string cmd = argc > 1 ? argv[1] : "status", arg = argc > 2 ? argv[2] : "";
    std::set<std::string> state = ReadDesktopState();
    if (cmd == "screensaver" && (arg == "on" || arg == "off")) {
        if (arg == "on") state.insert("screensaver"); else state.erase("screensaver");
    } else if (cmd == "lock") {
        state.insert("locked");
    } else if (cmd == "unlock") {
        state.erase("locked");
    } else if (cmd != "status") {
        fprintf(stderr, "usage: desktopctl screensaver on|off | lock | unlock | status\n");
        return 2;
    }
    if (cmd != "status") {
        std::string path = DesktopStatePath();
        size_t slash = path.rfind('/');
        if (slash != std::string::npos) mkdir(path.substr(0, slash).c_str(), 0700);
        std::ofstream out(path, std::ios::trunc);
        for (const std::string &w : state) out << w << "\n";
        if (!out) { perror(path.c_str()); return 1; }
    }
    printf("screensaver %s, %s\n", state.count("screensaver") ? "on" : "off", state.count("locked") ? "locked" : "unlocked");
    return 0;
}
