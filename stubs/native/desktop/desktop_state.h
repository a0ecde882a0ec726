// Stand-in for the Windows desktop (user32): where the desktop keeps its screen saver and lock state.
// The state file is named by PELMEDEX_DESKTOP (default ~/.pelmedex/desktop); it holds the words "screensaver" and/or
// "locked" while the screen saver runs or the workstation is locked. desktopctl writes it; libdesktop reads it.
#pragma once
#include <cstdlib>
#include <fstream>
#include <set>
#include <string>

inline std::string DesktopStatePath()
{
    const char *p = getenv("PELMEDEX_DESKTOP");
    if (p && *p) return p;
    const char *home = getenv("HOME");
    return std::string(home ? home : ".") + "/.pelmedex/desktop";
}

inline std::set<std::string> ReadDesktopState()
{
    std::set<std::string> words;
    std::ifstream in(DesktopStatePath());
    std::string w;
    while (in >> w) words.insert(w);
    return words;
}
