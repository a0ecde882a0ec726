// Stand-in for the Windows shell library shell32: SHChangeNotify tells the shell that something changed (for example the file
// associations). There is no shell here: the notification is written to stderr so a person can see it was sent.
// ShellExecuteA runs a program (found on PATH) with its parameters as one argument, without waiting for it.
#include <cstdio>
#include <cstdint>
#include <cstring>
#include <string>
#include <spawn.h>
extern char** environ;

extern "C" void SHChangeNotify(int32_t eventId, uint32_t flags, const void* item1, const void* item2)
{
    std::fprintf(stderr, "shell32 stand-in: SHChangeNotify(event 0x%x, flags 0x%x)\n", (unsigned)eventId, (unsigned)flags);
}

// Returns above 32 when the program was started, else 2 (SE_ERR_FNF). A parameter string in double quotes is passed
// without them.
extern "C" intptr_t ShellExecuteA(void* hwnd, const char* operation, const char* file, const char* parameters,
                                  const char* directory, int32_t showCmd)
{
    std::string params = parameters ? parameters : "";
    if (params.size() >= 2 && params.front() == '"' && params.back() == '"') params = params.substr(1, params.size() - 2);
    std::fprintf(stderr, "shell32 stand-in: ShellExecuteA(%s, %s)\n", file ? file : "", params.c_str());
    if (!file || !*file) return 2;
    char* argv[] = { const_cast<char*>(file), params.empty() ? nullptr : const_cast<char*>(params.c_str()), nullptr };
    pid_t pid;
    return posix_spawnp(&pid, file, nullptr, nullptr, argv, environ) == 0 ? 42 : 2;
}
