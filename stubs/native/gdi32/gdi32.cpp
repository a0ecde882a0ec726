// Stand-in for the Windows GDI calls (gdi32) the log viewer (002) makes to learn a font's pitch and family for its RTF copy.
// Mono maps "gdi32" to libgdiplus, which lacks them; 002's App.config maps the viewer's calls here. There are no outline
// metrics: GetOutlineTextMetrics fails (0), so the viewer leaves the RTF font family unset, as it does when the call fails.
#include <cstdint>

extern "C" void* SelectObject(void* hdc, void* obj) { return nullptr; }
extern "C" int32_t DeleteObject(void* obj) { return 1; }
extern "C" int32_t GetOutlineTextMetrics(void* hdc, int32_t size, void* metrics) { return 0; }
