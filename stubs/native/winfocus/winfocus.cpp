// Stand-in for the keyboard-focus calls of the Windows user32 library: each thread has one window with the focus
// (as in Windows, focus is per thread's input queue); SetFocus gives it to a window and returns the previous one.
#include <cstdint>

static thread_local void* s_focus = nullptr;

extern "C" void* GetFocus() { return s_focus; }

extern "C" void* SetFocus(void* hWnd)
{
    void* previous = s_focus;
    s_focus = hWnd;
    return previous;
}
