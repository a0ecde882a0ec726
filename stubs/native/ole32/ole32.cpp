// Stand-in for ole32's Running Object Table (GetRunningObjectTable, CreateItemMoniker, CreateBindCtx): COM objects
// by vtable, as Mono calls them. The table is shared by the processes of this user: one file per registration in
// $XDG_RUNTIME_DIR/pelmedex-rot (else /tmp/pelmedex-rot-<uid>), holding the moniker's display name; a file whose
// process has ended is not listed. Only item monikers are made; the registered object itself is not kept.
#include <cstdint>
#include <cstdlib>
#include <cstring>
#include <string>
#include <vector>
#include <dirent.h>
#include <signal.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int32_t HRESULT;
enum : HRESULT { S_OK = 0, S_FALSE = 1, E_NOTIMPL = (HRESULT)0x80004001, E_POINTER = (HRESULT)0x80004003,
                 E_FAIL = (HRESULT)0x80004005, MK_E_UNAVAILABLE = (HRESULT)0x800401E3 };

// Every object: a vtable of function pointers (IUnknown first), a reference count, and its data.
struct Obj;
typedef void *Fn;
struct Obj { Fn *vtable; int refs; std::u16string name; std::vector<std::u16string> names; size_t next; };

static HRESULT QueryInterface(Obj *o, const void *, void **out) { *out = o; o->refs++; return S_OK; }
static uint32_t AddRef(Obj *o) { return ++o->refs; }
static uint32_t Release(Obj *o) { int r = --o->refs; if (r == 0) delete o; return r; }
static HRESULT NotImpl() { return E_NOTIMPL; }

static std::string Dir()
{
    const char *run = getenv("XDG_RUNTIME_DIR");
    std::string d = run && *run ? std::string(run) + "/pelmedex-rot" : "/tmp/pelmedex-rot-" + std::to_string(getuid());
    mkdir(d.c_str(), 0700);
    return d;
}

static std::u16string FromWide(const char16_t *s) { return s ? std::u16string(s) : std::u16string(); }

// ---- item moniker: IMoniker (IPersist, IPersistStream, IMoniker); only GetDisplayName and IsEqual do work ----
static HRESULT MonikerGetDisplayName(Obj *o, void *, void *, char16_t **out)
{
    if (!out) return E_POINTER;
    size_t bytes = (o->name.size() + 1) * sizeof(char16_t);
    *out = static_cast<char16_t *>(malloc(bytes));   // CoTaskMem: Mono frees it with free()
    memcpy(*out, o->name.c_str(), bytes);
    return S_OK;
}
static Fn *MonikerVtable();
static HRESULT MonikerIsEqual(Obj *o, Obj *other)
{
    return other && other->vtable == MonikerVtable() && other->name == o->name ? S_OK : S_FALSE;
}
static Fn *MonikerVtable()
{
    static Fn v[23];
    if (!v[0]) {
        for (Fn &f : v) f = (Fn)NotImpl;
        v[0] = (Fn)QueryInterface; v[1] = (Fn)AddRef; v[2] = (Fn)Release;
        v[13] = (Fn)MonikerIsEqual; v[20] = (Fn)MonikerGetDisplayName;
    }
    return v;
}
static Obj *NewMoniker(const std::u16string &name) { return new Obj{MonikerVtable(), 1, name, {}, 0}; }

// ---- IEnumMoniker over the registered names ----
static HRESULT EnumNext(Obj *o, uint32_t count, Obj **out, uint32_t *fetched)
{
    uint32_t n = 0;
    for (; n < count && o->next < o->names.size(); n++) out[n] = NewMoniker(o->names[o->next++]);
    if (fetched) *fetched = n;
    return n == count ? S_OK : S_FALSE;
}
static HRESULT EnumSkip(Obj *o, uint32_t count) { o->next += count; return o->next <= o->names.size() ? S_OK : S_FALSE; }
static HRESULT EnumReset(Obj *o) { o->next = 0; return S_OK; }
static Fn EnumVtable[] = {(Fn)QueryInterface, (Fn)AddRef, (Fn)Release, (Fn)EnumNext, (Fn)EnumSkip, (Fn)EnumReset, (Fn)NotImpl};

// ---- IRunningObjectTable: a registration is a file "<pid>-<n>" holding the moniker's display name ----
static HRESULT RotRegister(Obj *, uint32_t, void *, Obj *moniker, uint32_t *cookie)
{
    static uint32_t counter;
    if (!moniker || !cookie) return E_POINTER;
    char16_t *name = nullptr;
    typedef HRESULT (*GetName)(Obj *, void *, void *, char16_t **);
    if (((GetName)moniker->vtable[20])(moniker, nullptr, nullptr, &name) != S_OK) return E_FAIL;
    *cookie = ((uint32_t)getpid() << 12) | (++counter & 0xfff);
    std::string file = Dir() + "/" + std::to_string(getpid()) + "-" + std::to_string(*cookie);
    FILE *f = fopen(file.c_str(), "wb");
    if (!f) { free(name); return E_FAIL; }
    fwrite(name, sizeof(char16_t), std::char_traits<char16_t>::length(name), f);
    fclose(f);
    free(name);
    return S_OK;
}
static HRESULT RotRevoke(Obj *, uint32_t cookie)
{
    std::string file = Dir() + "/" + std::to_string(cookie >> 12) + "-" + std::to_string(cookie);
    return unlink(file.c_str()) == 0 ? S_OK : E_FAIL;
}
static std::vector<std::u16string> Registered()
{
    std::vector<std::u16string> names;
    std::string dir = Dir();
    if (DIR *d = opendir(dir.c_str())) {
        while (dirent *e = readdir(d)) {
            int pid = atoi(e->d_name);
            if (pid <= 0 || kill(pid, 0) != 0) continue;   // the registering process has ended
            FILE *f = fopen((dir + "/" + e->d_name).c_str(), "rb");
            if (!f) continue;
            std::u16string name;
            char16_t c;
            while (fread(&c, sizeof c, 1, f) == 1) name += c;
            fclose(f);
            names.push_back(name);
        }
        closedir(d);
    }
    return names;
}
static HRESULT RotIsRunning(Obj *, Obj *moniker)
{
    for (const std::u16string &n : Registered()) if (moniker && n == moniker->name) return S_OK;
    return S_FALSE;
}
static HRESULT RotGetObject(Obj *, Obj *, void **out) { if (out) *out = nullptr; return MK_E_UNAVAILABLE; }
static HRESULT RotEnumRunning(Obj *, Obj **out)
{
    if (!out) return E_POINTER;
    *out = new Obj{EnumVtable, 1, u"", Registered(), 0};
    return S_OK;
}
static Fn RotVtable[] = {(Fn)QueryInterface, (Fn)AddRef, (Fn)Release, (Fn)RotRegister, (Fn)RotRevoke, (Fn)RotIsRunning,
                         (Fn)RotGetObject, (Fn)NotImpl, (Fn)NotImpl, (Fn)RotEnumRunning};

// ---- bind context: made, not used by the monikers above ----
static Fn BindCtxVtable[] = {(Fn)QueryInterface, (Fn)AddRef, (Fn)Release, (Fn)NotImpl, (Fn)NotImpl, (Fn)NotImpl,
                             (Fn)NotImpl, (Fn)NotImpl, (Fn)NotImpl, (Fn)NotImpl, (Fn)NotImpl, (Fn)NotImpl, (Fn)NotImpl};

extern "C" HRESULT GetRunningObjectTable(uint32_t, Obj **rot)
{
    if (!rot) return E_POINTER;
    *rot = new Obj{RotVtable, 1, u"", {}, 0};
    return S_OK;
}

extern "C" HRESULT CreateItemMoniker(const char16_t *delim, const char16_t *item, Obj **moniker)
{
    if (!moniker) return E_POINTER;
    *moniker = NewMoniker(FromWide(delim) + FromWide(item));
    return S_OK;
}

extern "C" HRESULT CreateBindCtx(uint32_t, Obj **ctx)
{
    if (!ctx) return E_POINTER;
    *ctx = new Obj{BindCtxVtable, 1, u"", {}, 0};
    return S_OK;
}
