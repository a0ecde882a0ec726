// Stand-in for winmm PlaySound: this machine has no Windows sound output, so a sound "plays" when
// it is a readable RIFF/WAVE sound (from memory or a file); a null sound stops playback (true).
#include <cstdio>
#include <cstring>
#include <string>

enum { SND_MEMORY = 0x0004, SND_ALIAS = 0x00010000, SND_FILENAME = 0x00020000, SND_RESOURCE = 0x00040004 };

static bool IsWave(const unsigned char *h)
{
    return memcmp(h, "RIFF", 4) == 0 && memcmp(h + 8, "WAVE", 4) == 0;
}

extern "C" bool PlaySound(const void *sound, void *, unsigned flags)
{
    if (!sound) return true;
    if ((flags & SND_RESOURCE) == SND_RESOURCE) return false;
    if (flags & SND_MEMORY) return IsWave(static_cast<const unsigned char *>(sound));
    if ((flags & SND_ALIAS) && !(flags & SND_FILENAME)) return false;
    std::string path(static_cast<const char *>(sound));
    for (char &c : path) if (c == '\\') c = '/'; // a Windows path, read as MONO_IOMAP reads it
    FILE *f = fopen(path.c_str(), "rb");
    if (!f) return false;
    unsigned char h[12];
    bool ok = fread(h, 1, 12, f) == 12 && IsWave(h);
    fclose(f);
    return ok;
}
