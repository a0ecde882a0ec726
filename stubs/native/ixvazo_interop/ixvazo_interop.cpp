// Stand-in for the product's native trace library ixvazo_interop (the SWIG module behind 051 swighelper).
// Topics with levels, levelled messages, scopes, context attributes and obfuscated statements,
// written as trace logs in the format of tracelog_format.h.
#include "tracelog_format.h"
#include <chrono>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <ctime>
#include <filesystem>
#include <fstream>
#include <map>
#include <mutex>
#include <set>
#include <sstream>
#include <vector>
#include <sys/syscall.h>
#include <unistd.h>

namespace fs = std::filesystem;
using std::string;

enum { L_No = 0, L_Min = 1, L_Crit = 10, L_Err = 20, L_Warn = 40, L_Status = 60, L_Note = 80, L_Verbose = 99, L_All = 100 };
enum { MT_User = 0, MT_Enter = 1, MT_Exit = 2 };

struct Topic { string name; int level; uint32_t hash; };
struct CryptoCtx { bool obfuscated; };
struct KeyId { string category, instance; };
struct Attr { string name, desc, fmt; bool ptr; };
struct AttrTracer { string name, value; long tid; bool active; };
struct ErrorInfo { string message; int nativeCode = 0; string location; };
struct NestedErrorInfo { std::vector<ErrorInfo> v; };
struct NestedErrorInfoList { std::vector<NestedErrorInfo> v; };

typedef void (*ExcCb)(const char *);
typedef void (*ExcArgCb)(const char *, const char *);
static ExcCb g_appExc;
static ExcArgCb g_argNullExc;

static std::mutex g_mx;
static std::vector<Topic> g_topics;
static std::map<string, int> g_topicIdx, g_levelOverrides;
static std::vector<std::pair<string, string>> g_headers;
static std::map<long, std::vector<AttrTracer *>> g_active;
static string g_app, g_path;
static FILE *g_file;
static uint64_t g_msgNum, g_passHash;
static bool g_hasPass;
static std::set<uint32_t> g_topicsWritten;
static thread_local int t_depth;
static const unsigned short RetentionDays = 7;

static char *dup(const string &s) { return strdup(s.c_str()); }
static long tid() { return (long)syscall(SYS_gettid); }
static string env(const char *n) { const char *v = getenv(n); return v ? v : ""; }

static string escape(const string &s) {
    string r;
    for (char c : s) {
        switch (c) {
        case '\t': r += "\\t"; break; case '\n': r += "\\n"; break; case '\r': r += "\\r"; break;
        case '\\': r += "\\\\"; break; case '\0': r += "\\0"; break; default: r += c;
        }
    }
    return r;
}
static string escAttr(const string &s) {
    string r;
    for (char c : s) { if (c == ';' || c == '=') r += '\\'; r += c; }
    return r;
}
static string hex(const string &s) {
    static const char *d = "0123456789abcdef";
    string r;
    for (unsigned char c : s) { r += d[c >> 4]; r += d[c & 15]; }
    return r;
}
static string date(time_t t, const char *fmt = "%Y-%m-%d") {
    char b[32]; struct tm tmv; localtime_r(&t, &tmv); strftime(b, sizeof b, fmt, &tmv); return b;
}
static string traceDir() {
    string d = env("PELMEDEX_TRACE_DIR");
    return d.empty() ? env("HOME") + "/.pelmedex/logs" : d;
}
// The program's name: the .exe that mono runs, else the process name.
static string defaultApp() {
    std::ifstream in("/proc/self/cmdline", std::ios::binary);
    string arg, first;
    while (std::getline(in, arg, '\0')) {
        if (first.empty()) first = arg;
        if (arg.size() > 4 && strcasecmp(arg.c_str() + arg.size() - 4, ".exe") == 0) return fs::path(arg).stem().string();
    }
    return first.empty() ? "app" : fs::path(first).filename().string();
}
static string topicsFile() { return traceDir() + "/" + g_app + ".topics"; }
static void readLevels(std::istream &in, char sep) {
    string item;
    while (std::getline(in, item, sep)) {
        size_t eq = item.find('=');
        if (eq != string::npos) g_levelOverrides[item.substr(0, eq)] = atoi(item.c_str() + eq + 1);
    }
}
static void raiseArgNull(const char *what) { if (g_argNullExc) g_argNullExc("Attempt to dereference null object", what); }
static void raiseApp(const string &msg) { if (g_appExc) g_appExc(msg.c_str()); }
#define NEED(p, r) if (!(p)) { raiseArgNull(#p); return r; }

static void writeHeader(const string &k, const string &v) {
    if (g_file) fprintf(g_file, "H\t%s\t%s\n", escape(k).c_str(), escape(v).c_str());
}

// With no app name, only ensures the sinks run; with one, (re)opens its file and re-reads the settings.
static void startSinks(const char *app) {
    std::lock_guard<std::mutex> lk(g_mx);
    if (!app && g_file) return;
    g_app = (app && *app) ? app : defaultApp();
    string pass = env("PELMEDEX_TRACE_PASSPHRASE");
    g_hasPass = !pass.empty();
    g_passHash = tracelog_fnv1a64(pass);
    g_levelOverrides.clear();
    std::ifstream persisted(topicsFile());
    readLevels(persisted, '\n');
    std::istringstream levels(env("PELMEDEX_TRACE_LEVELS"));
    readLevels(levels, ';');
    for (auto &t : g_topics) {
        auto o = g_levelOverrides.find(t.name);
        if (o != g_levelOverrides.end()) t.level = o->second;
    }
    time_t now = time(nullptr);
    fs::path dir = fs::path(traceDir()) / date(now);
    string path = (dir / (g_app + "_" + std::to_string(getpid()) + ".ininlog")).string();
    if (g_file && path == g_path) return;
    if (g_file) fclose(g_file);
    std::error_code ec;
    fs::create_directories(dir, ec);
    g_file = fopen(path.c_str(), "w");
    g_path = g_file ? path : "";
    g_msgNum = 0;
    g_topicsWritten.clear();
    if (!g_file) return;
    char host[256] = "";
    gethostname(host, sizeof host - 1);
    fprintf(g_file, "I3TRACELOG\t1\n");
    writeHeader("app", g_app);
    writeHeader("pid", std::to_string(getpid()));
    writeHeader("host", host);
    writeHeader("start", date(now, "%Y-%m-%d %H:%M:%S"));
    struct tm lt; localtime_r(&now, &lt);
    writeHeader("TZOFFSET", std::to_string(lt.tm_gmtoff / 60));  // minutes east of UTC
    writeHeader("TZNAME", lt.tm_zone ? lt.tm_zone : "");
    writeHeader("FILENAME", path);
    std::ifstream uuid("/proc/sys/kernel/random/uuid");
    string id; std::getline(uuid, id);
    writeHeader("UUID", id);
    for (auto &h : g_headers) writeHeader(h.first, h.second);
    fflush(g_file);
}

static int initTopic(const char *name, int level) {
    std::lock_guard<std::mutex> lk(g_mx);
    auto it = g_topicIdx.find(name);
    if (it != g_topicIdx.end()) return it->second + 1;
    auto o = g_levelOverrides.find(name);
    g_topics.push_back({name, o != g_levelOverrides.end() ? o->second : level, tracelog_fnv1a32(name)});
    g_topicIdx[name] = (int)g_topics.size() - 1;
    return (int)g_topics.size();
}

static void trace(int hdl, int level, int type, const char *fn, const char *file, int line, string fmt,
                  const unsigned char *data, int len, CryptoCtx *cc) {
    int callLevel = type == MT_Enter ? t_depth++ : type == MT_Exit ? (t_depth > 0 ? --t_depth : 0) : t_depth;
    std::lock_guard<std::mutex> lk(g_mx);
    if (!g_file || hdl < 1 || hdl > (int)g_topics.size()) return;
    Topic &t = g_topics[hdl - 1];
    if (g_topicsWritten.insert(t.hash).second)
        fprintf(g_file, "T\t%u\t%s\t%d\n", t.hash, escape(t.name).c_str(), t.level);
    long id = tid();
    string ctx;
    for (AttrTracer *a : g_active[id]) ctx += (ctx.empty() ? "" : ";") + escAttr(a->name) + "=" + escAttr(a->value);
    string dat(data ? (const char *)data : "", data ? len : 0), key;
    uint64_t num = g_msgNum++;
    if (cc && cc->obfuscated && g_hasPass) {
        char inst[17];
        snprintf(inst, sizeof inst, "%016llx", (unsigned long long)g_passHash);
        key = string("passphrase/") + inst;
        tracelog_keystream(g_passHash, num, fmt);
        tracelog_keystream(g_passHash, num, dat);
        fmt = hex(fmt);
        dat = hex(dat);
    }
    long long us = std::chrono::duration_cast<std::chrono::microseconds>(std::chrono::system_clock::now().time_since_epoch()).count();
    fprintf(g_file, "M\t%llu\t%lld\t%ld\t%u\t%d\t%d\t%d\t%s\t%s\t%d\t%s\t%s\t%s\t%s\n", (unsigned long long)num, us, id, t.hash,
            level, type, callLevel, escape(fn ? fn : "").c_str(), escape(file ? file : "").c_str(), line, escape(ctx).c_str(),
            key.c_str(), escape(fmt).c_str(), escape(dat).c_str());
    fflush(g_file);
}

static AttrTracer *createAttr(Attr *a, const string &value) {
    string f = a->fmt;
    size_t p = f.find("{}");
    AttrTracer *t = new AttrTracer{a->name, p == string::npos ? value : f.replace(p, 2, value), tid(), true};
    std::lock_guard<std::mutex> lk(g_mx);
    g_active[t->tid].push_back(t);
    return t;
}
static void releaseAttr(AttrTracer *t) {
    std::lock_guard<std::mutex> lk(g_mx);
    if (!t->active) return;
    auto &v = g_active[t->tid];
    for (size_t i = 0; i < v.size(); i++) if (v[i] == t) { v.erase(v.begin() + i); break; }
    t->active = false;
}

#define E extern "C" __attribute__((visibility("default")))
#define MSG_ARGS const char *fn, const char *file, int line, const char *fmt, const unsigned char *data, int len, CryptoCtx *cc
#define LEVEL_FN(name, lvl) E void I3Trace_##name(int h, MSG_ARGS) { trace(h, lvl, MT_User, fn, file, line, fmt, data, len, cc); }
#define AT_LEVEL_FN(name, type) E void I3Trace_##name(int h, int lvl, MSG_ARGS) { trace(h, lvl, type, fn, file, line, fmt, data, len, cc); }
#define LEVEL_GET(name, v) E int I3Trace_TraceLevel_##name##_get() { return v; }

E void SWIGRegisterExceptionCallbacks_ixvazo_interop(ExcCb app, ExcArgCb argNull) { g_appExc = app; g_argNullExc = argNull; }

LEVEL_GET(Default, L_Status) LEVEL_GET(DefaultForDebug, L_Note) LEVEL_GET(DefaultForRelease, L_Status)
LEVEL_GET(NoTracing, L_No) LEVEL_GET(MinLevel, L_Min) LEVEL_GET(CritError, L_Crit) LEVEL_GET(Error, L_Err)
LEVEL_GET(Warning, L_Warn) LEVEL_GET(Status, L_Status) LEVEL_GET(Note, L_Note) LEVEL_GET(VerboseNote, L_Verbose) LEVEL_GET(All, L_All)

E int initialize_topic__SWIG_0(const char *name) { return initTopic(name, L_Status); }
E int initialize_topic__SWIG_1(const char *name, int level) { return initTopic(name, level); }
E void initialize_default_sinks__SWIG_0(const char *app) { startSinks(app); }
E void initialize_default_sinks__SWIG_1() { startSinks(nullptr); }
E char *get_subsystem_name() { std::lock_guard<std::mutex> lk(g_mx); return dup(g_app.empty() ? defaultApp() : g_app); }
E char *get_trace_path_for_today() { return dup((fs::path(traceDir()) / date(time(nullptr))).string()); }
E char *get_current_sink_filename() { std::lock_guard<std::mutex> lk(g_mx); return dup(g_path); }
E unsigned short get_log_retention_days() { return RetentionDays; }
E char *I3BUILD_THIS_FILE_ID_get() { return dup("ixvazo_interop.cpp (stand-in)"); }

// Writes the topics and their levels as "Name=level" lines; startSinks reads them back.
E void persist_topics() {
    std::lock_guard<std::mutex> lk(g_mx);
    std::error_code ec;
    fs::create_directories(traceDir(), ec);
    std::ofstream out(topicsFile());
    if (!out) { raiseApp("cannot write " + topicsFile()); return; }
    for (auto &t : g_topics) out << t.name << '=' << t.level << '\n';
}

// Deletes the day folders (yyyy-mm-dd) older than the retention days; returns what could not be deleted.
E NestedErrorInfoList *cleanup_log_dirs() {
    auto *list = new NestedErrorInfoList;
    string cutoff = date(time(nullptr) - (time_t)RetentionDays * 86400);
    std::error_code ec;
    for (fs::directory_iterator it(traceDir(), ec), end; !ec && it != end; it.increment(ec)) {
        string n = it->path().filename().string();
        int y, m, d;
        if (!it->is_directory() || n.size() != 10 || sscanf(n.c_str(), "%4d-%2d-%2d", &y, &m, &d) != 3 || n >= cutoff) continue;
        std::error_code rc;
        fs::remove_all(it->path(), rc);
        if (rc) list->v.push_back({{{"Cannot delete old log folder: " + rc.message(), rc.value(), it->path().string()}}});
    }
    return list;
}

E int I3Trace_should_trace(int h, int lvl) {
    std::lock_guard<std::mutex> lk(g_mx);
    return h >= 1 && h <= (int)g_topics.size() && lvl > L_No && lvl <= g_topics[h - 1].level;
}
LEVEL_FN(always, L_Min) LEVEL_FN(crit_error, L_Crit) LEVEL_FN(error, L_Err) LEVEL_FN(warning, L_Warn)
LEVEL_FN(status, L_Status) LEVEL_FN(note, L_Note) LEVEL_FN(verbose, L_Verbose)
AT_LEVEL_FN(error_at_level, MT_User) AT_LEVEL_FN(warning_at_level, MT_User) AT_LEVEL_FN(note_at_level, MT_User)
AT_LEVEL_FN(enter_scope, MT_Enter) AT_LEVEL_FN(exit_scope, MT_Exit)
E void I3Trace_assert(int h, MSG_ARGS) { trace(h, L_Err, MT_User, fn, file, line, string("Assert: ") + fmt, data, len, cc); }
E void I3Trace_assert_at_level(int h, int lvl, MSG_ARGS) { trace(h, lvl, MT_User, fn, file, line, string("Assert: ") + fmt, data, len, cc); }
E void I3Trace_header_entry(const char *k, const char *v) {
    std::lock_guard<std::mutex> lk(g_mx);
    g_headers.emplace_back(k, v);
    writeHeader(k, v);
    if (g_file) fflush(g_file);
}
E void *new_I3Trace() { return new char[1]; }
E void delete_I3Trace(void *p) { delete[] (char *)p; }
E CryptoCtx *I3Trace_obfuscated() { return new CryptoCtx{true}; }
E CryptoCtx *new_CryptoContextPtr_t() { return new CryptoCtx{false}; }
E void delete_CryptoContextPtr_t(CryptoCtx *p) { delete p; }
E KeyId *new_CryptoKeyId(const char *c, const char *i) { return new KeyId{c, i}; }
E char *CryptoKeyId_category(KeyId *k) { NEED(k, nullptr) return dup(k->category); }
E char *CryptoKeyId_instance(KeyId *k) { NEED(k, nullptr) return dup(k->instance); }
E void delete_CryptoKeyId(KeyId *k) { delete k; }

#define ATTR(T, CT, EXPR, PTR) \
    E Attr *new_ContextAttribute_##T(const char *n, const char *d, const char *f) { return new Attr{n, d, f, PTR}; } \
    E void delete_ContextAttribute_##T(Attr *a) { delete a; } \
    E AttrTracer *ContextAttribute_##T##_create(Attr *a, CT v) { NEED(a, nullptr) return createAttr(a, EXPR); }
static string hexPtr(unsigned long long v) { char b[24]; snprintf(b, sizeof b, "0x%llx", v); return b; }
ATTR(Int32, int, std::to_string(v), false)
ATTR(Int64, long long, std::to_string(v), false)
ATTR(UInt32, unsigned, std::to_string(v), false)
ATTR(UInt64, unsigned long long, std::to_string(v), false)
ATTR(Pointer, unsigned long long, hexPtr(v), true)
ATTR(String, const char *, string(v), false)
E void ContextAttributeTracer_release(AttrTracer *t) { NEED(t, ) releaseAttr(t); }
E void delete_ContextAttributeTracer(AttrTracer *t) { releaseAttr(t); delete t; }

E ErrorInfo *new_ErrorInfo() { return new ErrorInfo; }
E void delete_ErrorInfo(ErrorInfo *e) { delete e; }
E void ErrorInfo_message_set(ErrorInfo *e, const char *v) { NEED(e, ) e->message = v; }
E char *ErrorInfo_message_get(ErrorInfo *e) { NEED(e, nullptr) return dup(e->message); }
E void ErrorInfo_nativeCode_set(ErrorInfo *e, int v) { NEED(e, ) e->nativeCode = v; }
E int ErrorInfo_nativeCode_get(ErrorInfo *e) { NEED(e, 0) return e->nativeCode; }
E void ErrorInfo_location_set(ErrorInfo *e, const char *v) { NEED(e, ) e->location = v; }
E char *ErrorInfo_location_get(ErrorInfo *e) { NEED(e, nullptr) return dup(e->location); }

#define LIST(T, ITEM) \
    E T *new_##T() { return new T; } \
    E void delete_##T(T *l) { delete l; } \
    E unsigned T##_size(T *l) { NEED(l, 0) return (unsigned)l->v.size(); } \
    E ITEM *T##_get_at(T *l, unsigned i) { \
        NEED(l, nullptr) if (i >= l->v.size()) { raiseApp("index out of range"); return nullptr; } return new ITEM(l->v[i]); }
LIST(NestedErrorInfo, ErrorInfo)
LIST(NestedErrorInfoList, NestedErrorInfo)
