// Stand-in for the product's native trace-log reader (the i3trace_dotnet_reader_interop and norsavio_interop
// SWIG modules that part 048 wraps). It reads the text trace logs of stubs/native/tracelog_format.h, which the
// trace library stand-in (stubs/native/ixvazo_interop) writes: logs, merged logs, filters and their XML,
// persisted bookmarks (<log>.bookmarks), decryption with passphrase keys, and log metadata.
#include "../tracelog_format.h"
#include <algorithm>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <ctime>
#include <fstream>
#include <functional>
#include <map>
#include <memory>
#include <mutex>
#include <regex>
#include <set>
#include <sstream>
#include <vector>

using std::string;
typedef std::vector<std::pair<string, string>> Pairs;
#define E extern "C" __attribute__((visibility("default")))

// Same layout as the CryptoKeyId of the trace library (libixvazo_interop), which deletes the key ids made here.
struct KeyId { string category, instance; };
struct Rec { uint64_t u[3] = {0, 0, 0}; string s[2]; };
struct Obj { virtual ~Obj() {} };
typedef std::shared_ptr<Obj> H;
struct Vec { std::vector<string> s; std::vector<uint64_t> u; std::vector<Rec> r; std::vector<H> p; };

typedef void (*ExcCb)(int, const char *);
static ExcCb g_exc;
static void raise(int kind, const string &m) { if (g_exc) g_exc(kind, m.c_str()); }
static char *dup(const string &s) { return strdup(s.c_str()); }
static std::recursive_mutex g_m;
#define LOCK std::lock_guard<std::recursive_mutex> lk(g_m);

// ---------------------------------------------------------------- text helpers
static string unescape(const string &s) {
    string r;
    for (size_t i = 0; i < s.size(); i++) {
        if (s[i] != '\\' || i + 1 == s.size()) { r += s[i]; continue; }
        char c = s[++i];
        r += c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c == '0' ? '\0' : c;
    }
    return r;
}
static string escape(const string &s) {
    string r;
    for (char c : s) r += c == '\t' ? "\\t" : c == '\n' ? "\\n" : c == '\r' ? "\\r" : c == '\\' ? "\\\\" : string(1, c);
    return r;
}
static std::vector<string> split(const string &s, char sep) {
    std::vector<string> v(1);
    for (size_t i = 0; i < s.size(); i++) {
        if (s[i] == '\\' && i + 1 < s.size()) { v.back() += s[i]; v.back() += s[++i]; }
        else if (s[i] == sep) v.emplace_back();
        else v.back() += s[i];
    }
    return v;
}
static string unhex(const string &h) {
    string r;
    for (size_t i = 0; i + 1 < h.size(); i += 2) r += (char)strtol(h.substr(i, 2).c_str(), nullptr, 16);
    return r;
}
static string hex16(uint64_t v) { char b[17]; snprintf(b, sizeof b, "%016llx", (unsigned long long)v); return b; }
static string lower(string s) { for (char &c : s) c = tolower((unsigned char)c); return s; }
static string expand(const string &fmt, const string &data) {
    std::vector<string> vals;
    size_t b = 0;
    for (size_t i = 0; i < data.size(); i++) if (data[i] == '\0') { vals.push_back(data.substr(b, i - b)); b = i + 1; }
    if (b < data.size()) vals.push_back(data.substr(b));
    string r;
    size_t n = 0;
    std::vector<bool> used(vals.size());
    for (size_t i = 0; i < fmt.size(); i++) {
        size_t e = fmt[i] == '{' ? fmt.find('}', i) : string::npos, k = n;
        string d = e == string::npos ? "" : fmt.substr(i + 1, e - i - 1);
        if (!d.empty()) k = d.find_first_not_of("0123456789") == string::npos ? strtoul(d.c_str(), nullptr, 10) : vals.size();
        if (e != string::npos && k < vals.size()) { r += vals[k]; used[k] = true; n += d.empty(); i = e; }
        else r += fmt[i];
    }
    for (size_t k = 0; k < vals.size(); k++) if (!used[k]) r += (r.empty() ? "" : " ") + vals[k];  // data items with no place
    return r;
}
static bool parseNum(const string &v, uint64_t &out) {
    if (v.empty()) return false;
    char *end;
    bool hex = v.size() > 2 && v[0] == '0' && (v[1] == 'x' || v[1] == 'X');
    out = strtoull(v.c_str(), &end, hex ? 16 : 10);
    return *end == 0;
}

// ---------------------------------------------------------------- context attributes (ids shared by all logs)
enum { CAT_UInt64 = 3, CAT_Pointer = 4, CAT_String = 5 };
struct AttrDef { string name; int type; };
static std::vector<AttrDef> g_attrs;
static int attrId(const string &name, const string &value) {
    uint64_t n;
    bool num = parseNum(value, n);
    for (size_t i = 0; i < g_attrs.size(); i++)
        if (g_attrs[i].name == name) {
            if (!num) g_attrs[i].type = CAT_String;
            return (int)i;
        }
    bool ptr = name == "ThisPointer" || value.compare(0, 2, "0x") == 0;
    g_attrs.push_back({name, !num ? CAT_String : ptr ? CAT_Pointer : CAT_UInt64});
    return (int)g_attrs.size() - 1;
}

// ---------------------------------------------------------------- logs
struct Ctx : Obj { std::map<string, uint64_t> keys; };
struct Entry {
    uint64_t num = 0, us = 0, tid = 0, off = 0;
    uint32_t topic = 0, line = 0;
    int level = 0, type = 0, call = 0;
    string fn, file, key, fmt, data;
    std::vector<std::pair<int, string>> ctx;
};
struct Log {
    string path;
    int src = 0;
    Pairs hdr;
    std::vector<std::pair<uint32_t, std::pair<string, int>>> topics;
    std::vector<Entry> m;
    std::set<string> keys;
    std::vector<int> attrs;
    uint64_t pos = 0;
    std::shared_ptr<Ctx> ctx;
    string app() const { for (auto &h : hdr) if (h.first == "app") return h.second; return ""; }
    const std::pair<string, int> *topic(uint32_t h) const { for (auto &t : topics) if (t.first == h) return &t.second; return nullptr; }
};

// Reads the complete lines added since the last read; false when the file cannot be read.
static bool readMore(Log &L) {
    std::ifstream in(L.path, std::ios::binary);
    if (!in) return false;
    in.seekg((std::streamoff)L.pos);
    string line;
    while (std::getline(in, line)) {
        if (in.eof()) break;  // an unfinished last line is read again on refresh
        uint64_t off = L.pos;
        L.pos += line.size() + 1;
        if (!line.empty() && line.back() == '\r') line.pop_back();
        std::vector<string> f = split(line, '\t');
        if (off == 0) continue;
        if (f[0] == "H" && f.size() >= 3) L.hdr.emplace_back(unescape(f[1]), unescape(f[2]));
        else if (f[0] == "T" && f.size() >= 4) {
            uint32_t h = (uint32_t)strtoul(f[1].c_str(), nullptr, 10);
            if (!L.topic(h)) L.topics.push_back({h, {unescape(f[2]), atoi(f[3].c_str())}});
        } else if (f[0] == "M" && f.size() >= 15) {
            Entry e;
            e.off = off;
            e.num = strtoull(f[1].c_str(), nullptr, 10);
            e.us = strtoull(f[2].c_str(), nullptr, 10);
            e.tid = strtoull(f[3].c_str(), nullptr, 10);
            e.topic = (uint32_t)strtoul(f[4].c_str(), nullptr, 10);
            e.level = atoi(f[5].c_str());
            e.type = atoi(f[6].c_str());
            e.call = atoi(f[7].c_str());
            e.fn = unescape(f[8]);
            e.file = unescape(f[9]);
            e.line = (uint32_t)strtoul(f[10].c_str(), nullptr, 10);
            string ctx = unescape(f[11]);
            if (!ctx.empty())
                for (auto &kv : split(ctx, ';')) {
                    auto p = split(kv, '=');
                    string name = unescape(p[0]), value = p.size() > 1 ? unescape(p[1]) : "";
                    int id = attrId(name, value);
                    e.ctx.emplace_back(id, value);
                    if (std::find(L.attrs.begin(), L.attrs.end(), id) == L.attrs.end()) L.attrs.push_back(id);
                }
            e.key = f[12];
            e.fmt = unescape(f[13]);
            e.data = unescape(f[14]);
            if (!e.key.empty()) L.keys.insert(e.key);
            L.m.push_back(std::move(e));
        }
    }
    return true;
}

// ---------------------------------------------------------------- messages
enum { UT_note, UT_warning, UT_error, UT_assert, UT_enter, UT_exit };
struct Msg {
    std::shared_ptr<Log> log;
    Rec ts;  // u0 time in ns (with offsets), u1 index in the log
    int idx = -1;
    Entry e;
    bool dec = false;
    string note;  // of a persisted bookmark
    int src() const { return log ? log->src : -1; }
};
struct Key { uint64_t ns; int src; int idx; };
// ns - off, kept within the range of uint64_t.
static uint64_t shift(uint64_t ns, int64_t off) { return off > 0 && ns < (uint64_t)off ? 0 : off < 0 && ns > ~0ull + off ? ~0ull : ns - off; }
static bool same(const Msg &a, const Msg &b);
static bool less(const Key &a, const Key &b) {
    return a.ns != b.ns ? a.ns < b.ns : a.src != b.src ? a.src < b.src : a.idx < b.idx;
}
static bool same(const Msg &a, const Msg &b) { return a.log && b.log && a.idx == b.idx && (a.log == b.log || a.log->path == b.log->path); }
static Key keyOf(const Msg &m) { return {m.ts.u[0], m.src(), m.idx}; }
static int subtype(const Entry &e) {
    if (e.type == 1) return UT_enter;
    if (e.type == 2) return UT_exit;
    return e.level > 0 && e.level <= 20 ? UT_error : e.level > 0 && e.level <= 40 ? UT_warning : UT_note;
}
static bool decrypt(Msg &m) {
    if (m.e.key.empty() || m.dec) return m.dec;
    if (!m.log || !m.log->ctx) return false;
    auto k = m.log->ctx->keys.find(m.e.key);
    if (k == m.log->ctx->keys.end()) return false;
    m.e.fmt = unhex(m.e.fmt);
    m.e.data = unhex(m.e.data);
    tracelog_keystream(k->second, m.e.num, m.e.fmt);
    tracelog_keystream(k->second, m.e.num, m.e.data);
    return m.dec = true;
}

// ---------------------------------------------------------------- readers
struct Filter;
static bool match(const Filter *f, struct Reader *r, const Msg &m, Rec *ctl);
static bool cancelled(Rec *ctl) { return ctl && ctl->u[0]; }
struct LogReader;
struct Reader : Obj {
    int64_t off = 0;
    virtual int64_t offset() { return off; }
    virtual void setOffset(int64_t o) { off = o; }
    virtual bool after(const Key &k, Msg &m, Rec *ctl) = 0;   // first message with a key above k
    virtual bool before(const Key &k, Msg &m, Rec *ctl) = 0;  // last message with a key below k
    virtual bool seekBm(const Rec &bm, Msg &m, Rec *ctl) { return after({bm.u[0], -1, 0}, m, ctl); }
    virtual bool refresh() = 0;
    virtual void logs(std::vector<LogReader *> &v) = 0;
    bool first(Msg &m, Rec *ctl) { return after({0, -2, 0}, m, ctl); }
    bool last(Msg &m, Rec *ctl) { return before({~0ull, 1 << 30, 0}, m, ctl); }
    bool next(Msg &m, Rec *ctl) { return after(keyOf(m), m, ctl); }
    bool prev(Msg &m, Rec *ctl) { return before(keyOf(m), m, ctl); }
    Key pos{0, -2, 0};  // the reader's cursor: the message last read through the API
    bool has = false;
    bool at(bool found, const Msg &m) { if (found) { pos = keyOf(m); has = true; } return found; }
};
static Reader *RD(H *h) { return h && *h ? dynamic_cast<Reader *>(h->get()) : nullptr; }

struct LogReader : Reader {
    std::shared_ptr<Log> log;
    std::shared_ptr<Ctx> ctx;
    std::vector<Msg> bms;
    uint64_t ns(size_t i) const { return log->m[i].us * 1000 + off; }
    void fill(size_t i, Msg &m) {
        m = Msg();
        m.log = log;
        m.idx = (int)i;
        m.e = log->m[i];
        m.ts.u[0] = ns(i);
        m.ts.u[1] = i;
    }
    Key key(size_t i) const { return {ns(i), log->src, (int)i}; }
    // Index of the first message with a key above k (entries are in time order).
    size_t upper(const Key &k) const {
        size_t lo = 0, hi = log ? log->m.size() : 0;
        while (lo < hi) { size_t mid = (lo + hi) / 2; if (less(k, key(mid))) hi = mid; else lo = mid + 1; }
        return lo;
    }
    size_t lowerB(const Key &k) const {
        size_t lo = 0, hi = log ? log->m.size() : 0;
        while (lo < hi) { size_t mid = (lo + hi) / 2; if (less(key(mid), k)) lo = mid + 1; else hi = mid; }
        return lo;
    }
    bool after(const Key &k, Msg &m, Rec *) override {
        if (!log) return false;
        size_t i = upper(k);
        if (i >= log->m.size()) return false;
        fill(i, m);
        return true;
    }
    bool before(const Key &k, Msg &m, Rec *) override {
        if (!log) return false;
        size_t i = lowerB(k);
        if (i == 0) return false;
        fill(i - 1, m);
        return true;
    }
    bool seekBm(const Rec &bm, Msg &m, Rec *ctl) override {
        if (log && (int)bm.u[2] == log->src && bm.u[1] < log->m.size()) { fill(bm.u[1], m); return true; }
        return Reader::seekBm(bm, m, ctl);
    }
    bool refresh() override {
        if (!log) return false;
        size_t n = log->m.size();
        readMore(*log);
        return log->m.size() > n;
    }
    void logs(std::vector<LogReader *> &v) override { if (log) v.push_back(this); }
    string bmPath() const { return log->path + ".bookmarks"; }
};

struct MergingReader : Reader {
    std::vector<H> src;
    bool after(const Key &k, Msg &m, Rec *ctl) override {
        Key k2 = k;
        k2.ns = shift(k.ns, off);
        bool found = false;
        Msg c;
        for (auto &h : src)
            if (RD(&h)->after(k2, c, ctl) && (!found || less(keyOf(c), keyOf(m)))) { m = c; found = true; }
        if (found) m.ts.u[0] += off;
        return found;
    }
    bool before(const Key &k, Msg &m, Rec *ctl) override {
        Key k2 = k;
        k2.ns = shift(k.ns, off);
        bool found = false;
        Msg c;
        for (auto &h : src)
            if (RD(&h)->before(k2, c, ctl) && (!found || less(keyOf(m), keyOf(c)))) { m = c; found = true; }
        if (found) m.ts.u[0] += off;
        return found;
    }
    bool seekBm(const Rec &bm, Msg &m, Rec *ctl) override {
        for (auto &h : src) {
            std::vector<LogReader *> v;
            RD(&h)->logs(v);
            for (auto *l : v)
                if ((int)bm.u[2] == l->log->src) {
                    Rec b = bm;
                    b.u[0] = shift(b.u[0], off);
                    if (!RD(&h)->seekBm(b, m, ctl)) return false;
                    m.ts.u[0] += off;
                    return true;
                }
        }
        return Reader::seekBm(bm, m, ctl);
    }
    bool refresh() override { bool r = false; for (auto &h : src) r |= RD(&h)->refresh(); return r; }
    void logs(std::vector<LogReader *> &v) override { for (auto &h : src) RD(&h)->logs(v); }
};

struct FilteredReader : Reader {
    H src;
    std::shared_ptr<Obj> filter;
    Reader *s() { return RD(&src); }
    int64_t offset() override { return s() ? s()->offset() : 0; }
    void setOffset(int64_t o) override { if (s()) s()->setOffset(o); }
    bool ok(const Msg &m, Rec *ctl) { return match((Filter *)filter.get(), s(), m, ctl); }
    bool after(const Key &k, Msg &m, Rec *ctl) override {
        if (!s()) return false;
        Msg c;
        if (!s()->after(k, c, ctl)) return false;
        while (!ok(c, ctl)) if (cancelled(ctl) || !s()->next(c, ctl)) return false;
        m = c;
        return true;
    }
    bool before(const Key &k, Msg &m, Rec *ctl) override {
        if (!s()) return false;
        Msg c;
        if (!s()->before(k, c, ctl)) return false;
        while (!ok(c, ctl)) if (cancelled(ctl) || !s()->prev(c, ctl)) return false;
        m = c;
        return true;
    }
    bool seekBm(const Rec &bm, Msg &m, Rec *ctl) override {
        Msg c;
        if (!s() || !s()->seekBm(bm, c, ctl)) return false;
        while (!ok(c, ctl)) if (cancelled(ctl) || !s()->next(c, ctl)) return false;
        m = c;
        return true;
    }
    bool refresh() override { return s() && s()->refresh(); }
    void logs(std::vector<LogReader *> &v) override { if (s()) s()->logs(v); }
};

struct TimeRangeReader : Reader {
    H src;
    Rec lo, hi;  // u0 time in ns, u1 sequence number
    Reader *s() { return RD(&src); }
    int64_t offset() override { return s() ? s()->offset() : 0; }
    void setOffset(int64_t o) override { if (s()) s()->setOffset(o); }
    bool in(const Msg &m) { return m.ts.u[0] >= lo.u[0] && m.ts.u[0] <= hi.u[0]; }
    bool after(const Key &k, Msg &m, Rec *ctl) override {
        Key b{lo.u[0], -2, 0};
        Msg c;
        if (!s() || !s()->after(less(k, b) ? b : k, c, ctl) || !in(c)) return false;
        m = c;
        return true;
    }
    bool before(const Key &k, Msg &m, Rec *ctl) override {
        Key e{hi.u[0], 1 << 30, 0};
        Msg c;
        if (!s() || !s()->before(less(e, k) ? e : k, c, ctl) || !in(c)) return false;
        m = c;
        return true;
    }
    bool seekBm(const Rec &bm, Msg &m, Rec *ctl) override {
        Msg c;
        if (!s() || !s()->seekBm(bm, c, ctl)) return false;
        if (!in(c)) return after({bm.u[0], -1, 0}, m, ctl);
        m = c;
        return true;
    }
    bool refresh() override { return s() && s()->refresh(); }
    void logs(std::vector<LogReader *> &v) override { if (s()) s()->logs(v); }
};

static bool isBookmarked(Reader *r, const Msg &m) {
    std::vector<LogReader *> v;
    if (r) r->logs(v);
    for (auto *l : v)
        for (auto &b : l->bms)
            if (same(b, m)) return true;
    return false;
}

// ---------------------------------------------------------------- filters
struct Filter : Obj {
    string kind = "noop", label, name;
    bool enabled = true;
    int flags = 0;
    uint64_t a = 0, b = 0;
    uint32_t r0 = 0, r1 = 0;
    std::vector<Rec> recs;
    std::vector<string> strs;
    std::vector<uint64_t> nums;
    std::vector<H> subs;
};
static Filter *FL(H *h) { return h && *h ? dynamic_cast<Filter *>(h->get()) : nullptr; }
static Filter *FL(const H &h) { return h ? dynamic_cast<Filter *>(h.get()) : nullptr; }
static H *newF(const string &kind) { auto f = std::make_shared<Filter>(); f->kind = kind; return new H(f); }

static string topicName(const Msg &m) {
    auto t = m.log ? m.log->topic(m.e.topic) : nullptr;
    return t ? t->first : "";
}
static std::vector<LogReader *> logsOf(Reader *r) { std::vector<LogReader *> v; if (r) r->logs(v); return v; }
// The log a topic is named after (topic_for_hash): the first of the reader's logs that has its hash.
static const Log *namingLog(Reader *r, uint32_t hash) {
    for (auto *l : logsOf(r)) if (l->log->topic(hash)) return l->log.get();
    return nullptr;
}
// "Subsystem:Topic" matches in the row's own program and in the log the reader names the topic after, so the name
// a merged view offers on a row selects the topic in every log.
static bool topicIs(Reader *r, const Msg &m, const string &name) {
    string t = topicName(m);
    auto in = [&](const Log *l) { return l && (name == l->app() + "::" + t || name == l->app() + ":" + t); };
    return name == t || name == "*:" + t || in(m.log.get()) || in(namingLog(r, m.e.topic));
}
static const string *attrValue(const Msg &m, const string &name) {
    for (auto &c : m.e.ctx) if (c.first < (int)g_attrs.size() && g_attrs[c.first].name == name) return &c.second;
    return nullptr;
}
template <class T> static bool has(const std::vector<T> &v, const T &x) { return std::find(v.begin(), v.end(), x) != v.end(); }

static bool withinScope(const Filter *f, Reader *r, const Msg &m, Rec *ctl) {
    auto isScope = [&](const Msg &x) {
        if (x.e.type != 1) return false;
        for (auto &fl : f->recs) if (fl.s[0] == x.e.file && fl.u[0] == x.e.line) return true;
        return false;
    };
    if (isScope(m)) return true;
    int level = m.e.call;
    Msg c = m;
    for (int n = 0; n < 100000 && level > 0 && r && r->prev(c, ctl); n++) {
        if (c.e.tid != m.e.tid || c.e.type != 1 || c.e.call >= level) continue;
        if (isScope(c)) return true;
        level = c.e.call;
    }
    return false;
}

static bool matchOne(const Filter *f, Reader *r, const Msg &m, Rec *ctl) {
    const string &k = f->kind;
    uint64_t ns = m.ts.u[0];
    if (k == "noop") return true;
    if (k == "operator_AND" || k == "operator_OR") {
        bool any = false, all = true, used = false;
        for (auto &h : f->subs) {
            Filter *s = FL(h);
            if (!s || !s->enabled) continue;
            used = true;
            bool x = matchOne(s, r, m, ctl);
            any |= x;
            all &= x;
        }
        return !used || (k == "operator_AND" ? all : any);
    }
    if (k == "operator_NOT") { Filter *s = f->subs.empty() ? nullptr : FL(f->subs[0]); return !s || !s->enabled || !matchOne(s, r, m, ctl); }
    if (k == "surrounding_context") {
        Filter *s = f->subs.empty() ? nullptr : FL(f->subs[0]);
        if (!s || !s->enabled) return true;
        if (matchOne(s, r, m, ctl)) return true;
        Msg c = m;
        for (uint64_t i = 0; i < f->a && r && r->next(c, ctl); i++) if (matchOne(s, r, c, ctl)) return true;
        c = m;
        for (uint64_t i = 0; i < f->b && r && r->prev(c, ctl); i++) if (matchOne(s, r, c, ctl)) return true;
        return false;
    }
    if (k == "string") {
        Msg d = m;
        decrypt(d);
        string text = expand(d.e.fmt, d.e.data);
        if (f->flags & (1 << 10)) text = d.e.fn + " " + text;
        bool used = false;
        for (auto &sp : f->recs) {
            if (!sp.u[1]) continue;
            used = true;
            bool icase = sp.u[0] & 2;
            if (sp.u[0] & 1) {
                try {
                    if (std::regex_search(text, std::regex(sp.s[0], icase ? std::regex::icase | std::regex::ECMAScript : std::regex::ECMAScript))) return true;
                } catch (std::regex_error &) {}
            } else if ((icase ? lower(text).find(lower(sp.s[0])) : text.find(sp.s[0])) != string::npos)
                return true;
        }
        return !used;
    }
    if (k == "function_name") return has(f->strs, m.e.fn);
    if (k == "call_level") return has(f->nums, (uint64_t)m.e.call);
    if (k == "thread_id") return has(f->nums, m.e.tid);
    if (k == "trace_level") return (uint64_t)m.e.level <= f->a;
    if (k == "trust_level") return 0 <= f->a;
    if (k == "topic_name") { for (auto &s : f->strs) if (topicIs(r, m, s)) return true; return false; }
    if (k == "topic_level") { for (auto &t : f->recs) if (topicIs(r, m, t.s[0])) return (uint64_t)m.e.level <= t.u[0]; return true; }
    if (k == "file_and_line") { for (auto &t : f->recs) if (t.s[0] == m.e.file && t.u[0] == m.e.line) return true; return false; }
    if (k == "this_pointer") { const string *v = attrValue(m, "ThisPointer"); uint64_t n; return v && parseNum(*v, n) && has(f->nums, n); }
    if (k == "user_msgtype") return has(f->nums, (uint64_t)subtype(m.e));
    if (k == "in_exception") return false;
    if (k == "bookmarks") return isBookmarked(r, m);
    if (k == "timestamp_range") {
        if (f->flags == 0) return ns >= f->a && ns <= f->b;
        time_t sec = (time_t)(ns / 1000000000ull);
        int64_t zone = 0;
        if (f->flags == 3) { struct tm tm; localtime_r(&sec, &tm); zone = tm.tm_gmtoff; }
        uint32_t tod = (uint32_t)((((int64_t)(ns / 1000000ull) + zone * 1000) % 86400000 + 86400000) % 86400000);
        return f->r0 <= f->r1 ? tod >= f->r0 && tod <= f->r1 : tod >= f->r0 || tod <= f->r1;
    }
    if (k == "within_scope") return withinScope(f, r, m, ctl);
    if (k == "string_context_attribute") { const string *v = attrValue(m, f->name); return v && has(f->strs, *v); }
    if (k == "value_context_attribute") { const string *v = attrValue(m, f->name); uint64_t n; return v && parseNum(*v, n) && has(f->nums, n); }
    return false;
}
static bool match(const Filter *f, Reader *r, const Msg &m, Rec *ctl) { return !f || !f->enabled || matchOne(f, r, m, ctl); }

// ---------------------------------------------------------------- XML of filters
static string xesc(const string &s) {
    string r;
    for (char c : s)
        r += c == '<' ? "&lt;" : c == '>' ? "&gt;" : c == '&' ? "&amp;" : c == '"' ? "&quot;" : c == '\n' ? "&#10;" : string(1, c);
    return r;
}
static string attr(const char *n, const string &v) { return string(" ") + n + "=\"" + xesc(v) + "\""; }
static string num(uint64_t v) { return std::to_string(v); }
static void toXml(const Filter *f, string &o) {
    if (!f) { o += "<filter kind=\"none\"/>"; return; }
    o += "<filter" + attr("kind", f->kind) + attr("enabled", f->enabled ? "1" : "0") + attr("label", f->label) + attr("name", f->name) +
         attr("flags", num(f->flags)) + attr("a", num(f->a)) + attr("b", num(f->b)) + attr("r0", num(f->r0)) + attr("r1", num(f->r1)) + ">";
    for (auto &r : f->recs) o += "<rec" + attr("u0", num(r.u[0])) + attr("u1", num(r.u[1])) + attr("s0", r.s[0]) + "/>";
    for (auto &s : f->strs) o += "<str" + attr("v", s) + "/>";
    for (auto n : f->nums) o += "<num" + attr("v", num(n)) + "/>";
    for (auto &h : f->subs) toXml(FL(h), o);
    o += "</filter>";
}
struct XNode { string tag; std::map<string, string> a; std::vector<XNode> kids; string get(const char *n) const { auto i = a.find(n); return i == a.end() ? "" : i->second; } };
struct XParser {
    const string &s;
    size_t i = 0;
    void skipTo(const char *end) { size_t e = s.find(end, i); i = e == string::npos ? s.size() : e + strlen(end); }
    void ws() {  // skips text, declarations and comments up to the next tag
        for (;;) {
            while (i < s.size() && s[i] != '<') i++;
            if (s.compare(i, 2, "<?") == 0) skipTo("?>");
            else if (s.compare(i, 4, "<!--") == 0) skipTo("-->");
            else return;
        }
    }
    static string unent(const string &v) {
        string r;
        for (size_t j = 0; j < v.size(); j++) {
            if (v[j] != '&') { r += v[j]; continue; }
            size_t e = v.find(';', j);
            string n = v.substr(j + 1, e - j - 1);
            r += n == "lt" ? '<' : n == "gt" ? '>' : n == "amp" ? '&' : n == "quot" ? '"' : n == "apos" ? '\'' : n[0] == '#' ? (char)atoi(n.c_str() + 1) : '?';
            j = e;
        }
        return r;
    }
    bool node(XNode &n) {
        ws();
        if (i + 1 >= s.size() || s[i + 1] == '/') return false;
        i++;
        while (i < s.size() && !isspace((unsigned char)s[i]) && s[i] != '>' && s[i] != '/') n.tag += s[i++];
        for (;;) {
            while (i < s.size() && isspace((unsigned char)s[i])) i++;
            if (i >= s.size()) return false;
            if (s[i] == '/') { i += 2; return true; }
            if (s[i] == '>') { i++; break; }
            size_t eq = s.find('=', i), q1 = s.find_first_of("\"'", eq), q2 = s.find(s[q1], q1 + 1);
            if (eq == string::npos || q1 == string::npos || q2 == string::npos) return false;
            string name = s.substr(i, eq - i);
            name.erase(name.find_last_not_of(" \t\r\n") + 1);
            n.a[name] = unent(s.substr(q1 + 1, q2 - q1 - 1));
            i = q2 + 1;
        }
        for (;;) {
            XNode k;
            if (!node(k)) break;
            n.kids.push_back(std::move(k));
        }
        ws();
        skipTo(">");
        return true;
    }
};
static H fromXml(const XNode &x) {
    if (x.tag != "filter" || x.get("kind") == "none") return H();
    auto f = std::make_shared<Filter>();
    f->kind = x.get("kind");
    f->enabled = x.get("enabled") != "0";
    f->label = x.get("label");
    f->name = x.get("name");
    f->flags = atoi(x.get("flags").c_str());
    f->a = strtoull(x.get("a").c_str(), nullptr, 10);
    f->b = strtoull(x.get("b").c_str(), nullptr, 10);
    f->r0 = (uint32_t)strtoul(x.get("r0").c_str(), nullptr, 10);
    f->r1 = (uint32_t)strtoul(x.get("r1").c_str(), nullptr, 10);
    for (auto &k : x.kids) {
        if (k.tag == "rec") { Rec r; r.u[0] = strtoull(k.get("u0").c_str(), nullptr, 10); r.u[1] = strtoull(k.get("u1").c_str(), nullptr, 10); r.s[0] = k.get("s0"); f->recs.push_back(r); }
        else if (k.tag == "str") f->strs.push_back(k.get("v"));
        else if (k.tag == "num") f->nums.push_back(strtoull(k.get("v").c_str(), nullptr, 10));
        else if (k.tag == "filter") f->subs.push_back(fromXml(k));
    }
    return f;
}
static const XNode *findFilter(const XNode &n) {
    if (n.tag == "filter") return &n;
    for (auto &k : n.kids) if (auto f = findFilter(k)) return f;
    return nullptr;
}

struct Named : Obj { string name; H filter; Pairs props; };
struct NamedSet : Obj { std::vector<H> list; Pairs props; };
static Named *NM(H *h) { return h && *h ? dynamic_cast<Named *>(h->get()) : nullptr; }
static NamedSet *NS(H *h) { return h && *h ? dynamic_cast<NamedSet *>(h->get()) : nullptr; }
static string getProp(const Pairs &p, const string &n) { for (auto &x : p) if (x.first == n) return x.second; return ""; }
static void setProp(Pairs &p, const string &n, const string &v) {
    for (auto &x : p) if (x.first == n) { x.second = v; return; }
    p.emplace_back(n, v);
}
static string propsXml(const Pairs &p) { string o; for (auto &x : p) o += "<property" + attr("name", x.first) + attr("value", x.second) + "/>"; return o; }

// ---------------------------------------------------------------- exported: module, records, vectors
E void SWIGRegisterExceptionCallback(ExcCb cb) { g_exc = cb; }
static string home() { const char *h = getenv("HOME"); return h ? h : "."; }
E char *trace_path_get() { const char *d = getenv("PELMEDEX_TRACE_DIR"); return dup(d && *d ? d : home() + "/.pelmedex/logs"); }
E char *trace_preferences_default_filters_file_get() { return dup(home() + "/.pelmedex/logviewer_default_filters.xml"); }
E char *depot_path_from_file_id(const char *f) { return dup(f ? f : ""); }
E char *expand_format_message(const char *f, const char *d) { return dup(expand(f ? f : "", d ? d : "")); }
E uint64_t as_nsec_from_filetime(uint64_t ft) { return ft < 116444736000000000ull ? 0 : (ft - 116444736000000000ull) * 100; }
E uint64_t AbsoluteTime_as_filetime_value(Rec *r) { return r ? r->u[0] / 100 + 116444736000000000ull : 0; }
E int MessageTimestamp_compare(Rec *a, Rec *b) {
    if (!a || !b) { raise(2, "timestamp"); return 0; }
    return a->u[0] != b->u[0] ? (a->u[0] < b->u[0] ? -1 : 1) : a->u[1] != b->u[1] ? (a->u[1] < b->u[1] ? -1 : 1) : 0;
}

E Rec *new_Rec(uint64_t a, uint64_t b, uint64_t c, const char *s0, const char *s1) {
    Rec *r = new Rec;
    r->u[0] = a; r->u[1] = b; r->u[2] = c;
    r->s[0] = s0 ? s0 : ""; r->s[1] = s1 ? s1 : "";
    return r;
}
E Rec *Rec_copy(Rec *r) { if (!r) { raise(2, "record"); return nullptr; } return new Rec(*r); }
E void delete_Rec(Rec *r) { delete r; }
E uint64_t Rec_u(Rec *r, int i) { return r ? r->u[i] : 0; }
E void Rec_set_u(Rec *r, int i, uint64_t v) { if (r) r->u[i] = v; }
E char *Rec_s(Rec *r, int i) { return dup(r ? r->s[i] : ""); }
E void Rec_set_s(Rec *r, int i, const char *v) { if (r) r->s[i] = v ? v : ""; }
E Rec *new_CryptoKey(const char *pass) { Rec *r = new Rec; r->u[0] = tracelog_fnv1a64(pass ? pass : ""); return r; }

E Vec *new_Vec() { return new Vec; }
E void delete_Vec(Vec *v) { delete v; }
E int Vec_count(Vec *v, char k) { return !v ? 0 : (int)(k == 's' ? v->s.size() : k == 'u' ? v->u.size() : k == 'r' ? v->r.size() : v->p.size()); }
E void Vec_clear(Vec *v) { if (v) *v = Vec(); }
E char *Vec_get_s(Vec *v, int i) { return dup(v->s[i]); }
E uint64_t Vec_get_u(Vec *v, int i) { return v->u[i]; }
E Rec *Vec_get_r(Vec *v, int i) { return new Rec(v->r[i]); }
E H *Vec_get_p(Vec *v, int i) { return v->p[i] ? new H(v->p[i]) : nullptr; }
E KeyId *Vec_get_keyid(Vec *v, int i) { return new KeyId{v->r[i].s[0], v->r[i].s[1]}; }
E void Vec_add_s(Vec *v, const char *s) { v->s.push_back(s ? s : ""); }
E void Vec_add_u(Vec *v, uint64_t u) { v->u.push_back(u); }
E void Vec_add_r(Vec *v, Rec *r) { v->r.push_back(r ? *r : Rec()); }
E void Vec_add_p(Vec *v, H *h) { v->p.push_back(h ? *h : H()); }
E void Vec_add_keyid(Vec *v, KeyId *k) { Rec r; if (k) { r.s[0] = k->category; r.s[1] = k->instance; } v->r.push_back(r); }

// Every handle of a shared native object (filters, readers, contexts, named filters) is deleted alike.
#define DEL(T) E void delete_##T(H *h) { LOCK delete h; }
#define UP(T) E H *T##Upcast(H *h) { return h; }
DEL(ILogFilter) DEL(LogFilterNoop) DEL(LogFilterOnBookmarks) DEL(LogFilterOnCallLevel) DEL(LogFilterOnFileAndLine)
DEL(LogFilterOnFunctionName) DEL(LogFilterOnInException) DEL(LogFilterOnString) DEL(LogFilterOnStringContextAttribute)
DEL(LogFilterOnSurroundingContext) DEL(LogFilterOnThisPointer) DEL(LogFilterOnThreadId) DEL(LogFilterOnTimeRange)
DEL(LogFilterOnTopicLevel) DEL(LogFilterOnTopicName) DEL(LogFilterOnTraceLevel) DEL(LogFilterOnTrustLevel)
DEL(LogFilterOnUserMsgType) DEL(LogFilterOnValueContextAttribute) DEL(LogFilterOnWithinScope) DEL(LogFilterOperatorAnd)
DEL(LogFilterOperatorNot) DEL(LogFilterOperatorOr) DEL(NamedLogFilter) DEL(NamedLogFilters) DEL(ILogReader) DEL(LogReader)
DEL(FilteredReader) DEL(MergingLogReader) DEL(TimeRangeReader) DEL(LogReaderContext)
UP(LogFilterNoop) UP(LogFilterOnBookmarks) UP(LogFilterOnCallLevel) UP(LogFilterOnFileAndLine) UP(LogFilterOnFunctionName)
UP(LogFilterOnInException) UP(LogFilterOnString) UP(LogFilterOnStringContextAttribute) UP(LogFilterOnSurroundingContext)
UP(LogFilterOnThisPointer) UP(LogFilterOnThreadId) UP(LogFilterOnTimeRange) UP(LogFilterOnTopicLevel) UP(LogFilterOnTopicName)
UP(LogFilterOnTraceLevel) UP(LogFilterOnTrustLevel) UP(LogFilterOnUserMsgType) UP(LogFilterOnValueContextAttribute)
UP(LogFilterOnWithinScope) UP(LogFilterOperatorAnd) UP(LogFilterOperatorNot) UP(LogFilterOperatorOr) UP(LogReader)
UP(FilteredReader) UP(MergingLogReader) UP(TimeRangeReader)

// ---------------------------------------------------------------- exported: filters
#define F(h) Filter *f = FL(h); if (!f) { raise(2, "filter"); return
E H *new_ILogFilter() { return newF("noop"); }
E char *filter_kind(H *h) { Filter *f = FL(h); return dup(f ? f->kind : ""); }
E void ILogFilter_internal_swap_impl(H *a, H *b) { LOCK if (a && b) std::swap(*a, *b); }
E int ILogFilter_is_enabled(H *h) { F(h) 0; } return f->enabled; }
E void ILogFilter_set_enabled(H *h, int e) { LOCK F(h); } f->enabled = e; }
E char *ILogFilter_to_xml(H *h) { LOCK string o; toXml(FL(h), o); return dup(o); }
E int ILogFilter_does_match(H *h, H *r, Msg *m) { LOCK F(h) 0; } if (!m) { raise(2, "msg"); return 0; } return match(f, RD(r), *m, nullptr); }
E H *internal_get_filter_from_xml(const char *xml) {
    LOCK string s = xml ? xml : "";
    XParser p{s};
    XNode n;
    if (!p.node(n)) { raise(0, "The filter XML cannot be read."); return nullptr; }
    const XNode *fx = findFilter(n);
    H f = fx ? fromXml(*fx) : H();
    return f ? new H(f) : nullptr;
}

// The kinds that hold a list: which member of Filter holds it, and how a vector item maps to it.
static void getList(Filter *f, Vec *v, char k) {
    if (!f || !v) { raise(2, "argument"); return; }
    if (k == 'r') v->r = f->recs; else if (k == 's') v->s = f->strs; else v->u = f->nums;
}
static void setList(Filter *f, Vec *v, char k) {
    if (!f || !v) { raise(2, "argument"); return; }
    if (k == 'r') f->recs = v->r; else if (k == 's') f->strs = v->s; else f->nums = v->u;
}
static uint32_t listSize(Filter *f) { return f ? (uint32_t)(f->recs.size() + f->strs.size() + f->nums.size()) : 0; }
#define LIST(T, KIND, GET, SET, K)                                                                      \
    E H *new_##T##__SWIG_0() { return newF(KIND); }                                                     \
    E void T##_##GET(H *h, Vec *v) { LOCK getList(FL(h), v, K); }                                       \
    E void T##_##SET(H *h, Vec *v) { LOCK setList(FL(h), v, K); }                                       \
    E void T##_clear(H *h) { LOCK if (Filter *f = FL(h)) { f->recs.clear(); f->strs.clear(); f->nums.clear(); } } \
    E uint32_t T##_size(H *h) { return listSize(FL(h)); }
LIST(LogFilterOnString, "string", get_strings, set_strings, 'r')
LIST(LogFilterOnFunctionName, "function_name", get_function_names, set_function_names, 's')
LIST(LogFilterOnCallLevel, "call_level", get_call_levels, set_call_levels, 'u')
LIST(LogFilterOnFileAndLine, "file_and_line", get_file_and_lines, set_file_and_lines, 'r')
LIST(LogFilterOnThisPointer, "this_pointer", get_this_pointers, set_this_pointers, 'u')
LIST(LogFilterOnThreadId, "thread_id", get_thread_ids, set_thread_ids, 'u')
LIST(LogFilterOnTopicLevel, "topic_level", get_topic_levels, set_topic_levels, 'r')
LIST(LogFilterOnTopicName, "topic_name", get_topic_names, set_topic_names, 's')
LIST(LogFilterOnUserMsgType, "user_msgtype", get_user_msgtypes, set_user_msgtypes, 'u')
LIST(LogFilterOnWithinScope, "within_scope", get_file_and_lines, set_file_and_lines, 'r')
static H *withList(H *h, Vec *v, char k) { setList(FL(h), v, k); return h; }
static H *with(const char *kind, std::function<void(Filter *)> init) { H *h = newF(kind); init(FL(h)); return h; }
static Rec rec(const string &s, uint64_t u0, uint64_t u1 = 0) { Rec r; r.s[0] = s; r.u[0] = u0; r.u[1] = u1; return r; }
E H *new_LogFilterOnString__SWIG_1(const char *s, int mode, int fmt) { return with("string", [&](Filter *f) { f->recs = {rec(s ? s : "", mode, 1)}; f->flags = fmt; }); }
E H *new_LogFilterOnString__SWIG_2(const char *s, int mode) { return new_LogFilterOnString__SWIG_1(s, mode, 0); }
E H *new_LogFilterOnString__SWIG_3(const char *s) { return new_LogFilterOnString__SWIG_1(s, 0, 0); }
E H *new_LogFilterOnString__SWIG_4(Vec *v, int fmt) { return with("string", [&](Filter *f) { if (v) for (auto &s : v->s) f->recs.push_back(rec(s, 0, 1)); f->flags = fmt; }); }
E H *new_LogFilterOnString__SWIG_5(Vec *v) { return new_LogFilterOnString__SWIG_4(v, 0); }
E H *new_LogFilterOnString__SWIG_6(Vec *v, int fmt) { H *h = withList(newF("string"), v, 'r'); FL(h)->flags = fmt; return h; }
E H *new_LogFilterOnString__SWIG_7(Vec *v) { return new_LogFilterOnString__SWIG_6(v, 0); }
E int LogFilterOnString_get_format_flags(H *h) { F(h) 0; } return f->flags; }
E void LogFilterOnString_set_format_flags(H *h, int v) { LOCK F(h); } f->flags = v; }
E H *new_LogFilterOnFunctionName__SWIG_1(const char *s) { return with("function_name", [&](Filter *f) { f->strs = {s ? s : ""}; }); }
E H *new_LogFilterOnFunctionName__SWIG_2(Vec *v) { return withList(newF("function_name"), v, 's'); }
E H *new_LogFilterOnCallLevel__SWIG_1(uint32_t l) { return with("call_level", [&](Filter *f) { f->nums = {l}; }); }
E H *new_LogFilterOnCallLevel__SWIG_2(Vec *v) { return withList(newF("call_level"), v, 'u'); }
E H *new_LogFilterOnFileAndLine__SWIG_1(const char *s, uint32_t l) { return with("file_and_line", [&](Filter *f) { f->recs = {rec(s ? s : "", l)}; }); }
E H *new_LogFilterOnFileAndLine__SWIG_2(Vec *v) { return withList(newF("file_and_line"), v, 'r'); }
E H *new_LogFilterOnWithinScope__SWIG_1(const char *s, uint32_t l) { return with("within_scope", [&](Filter *f) { f->recs = {rec(s ? s : "", l)}; }); }
E H *new_LogFilterOnWithinScope__SWIG_2(Vec *v) { return withList(newF("within_scope"), v, 'r'); }
E H *new_LogFilterOnThisPointer__SWIG_1(uint64_t p) { return with("this_pointer", [&](Filter *f) { f->nums = {p}; }); }
E H *new_LogFilterOnThisPointer__SWIG_2(Vec *v) { return withList(newF("this_pointer"), v, 'u'); }
E H *new_LogFilterOnThreadId__SWIG_1(uint64_t t) { return with("thread_id", [&](Filter *f) { f->nums = {t}; }); }
E H *new_LogFilterOnThreadId__SWIG_2(Vec *v) { return withList(newF("thread_id"), v, 'u'); }
static string topicArg(const char *sub, const char *t) { string s = sub ? sub : "", n = t ? t : ""; return s.empty() ? n : s + "::" + n; }
E H *new_LogFilterOnTopicName__SWIG_1(const char *sub, const char *t) { return with("topic_name", [&](Filter *f) { f->strs = {topicArg(sub, t)}; }); }
E H *new_LogFilterOnTopicName__SWIG_2(Vec *v) { return withList(newF("topic_name"), v, 's'); }
E H *new_LogFilterOnTopicLevel__SWIG_1(const char *sub, const char *t, uint8_t l) { return with("topic_level", [&](Filter *f) { f->recs = {rec(topicArg(sub, t), l)}; }); }
E H *new_LogFilterOnTopicLevel__SWIG_2(const char *t, uint8_t l) { return new_LogFilterOnTopicLevel__SWIG_1(nullptr, t, l); }
E H *new_LogFilterOnTopicLevel__SWIG_3(Vec *v) { return withList(newF("topic_level"), v, 'r'); }
E H *new_LogFilterOnUserMsgType__SWIG_1(int t) { return with("user_msgtype", [&](Filter *f) { f->nums = {(uint64_t)t}; }); }
E H *new_LogFilterOnUserMsgType__SWIG_2(Vec *v) { return withList(newF("user_msgtype"), v, 'u'); }
E H *new_LogFilterNoop__SWIG_0() { return newF("noop"); }
E H *new_LogFilterOnInException__SWIG_0() { return newF("in_exception"); }
E H *new_LogFilterOnBookmarks__SWIG_0() { return newF("bookmarks"); }
E H *new_LogFilterOnTraceLevel__SWIG_0() { return newF("trace_level"); }
E H *new_LogFilterOnTraceLevel__SWIG_1(uint8_t l) { return with("trace_level", [&](Filter *f) { f->a = l; }); }
E uint8_t LogFilterOnTraceLevel_get_trace_level(H *h) { F(h) 0; } return (uint8_t)f->a; }
E void LogFilterOnTraceLevel_set_trace_level(H *h, uint8_t l) { LOCK F(h); } f->a = l; }
E H *new_LogFilterOnTrustLevel__SWIG_0() { return newF("trust_level"); }
E H *new_LogFilterOnTrustLevel__SWIG_1(uint8_t l) { return with("trust_level", [&](Filter *f) { f->a = l; }); }
E uint8_t LogFilterOnTrustLevel_get_trust_level(H *h) { F(h) 0; } return (uint8_t)f->a; }
E void LogFilterOnTrustLevel_set_trust_level(H *h, uint8_t l) { LOCK F(h); } f->a = l; }
E H *new_LogFilterOnStringContextAttribute__SWIG_0() { return newF("string_context_attribute"); }
E H *new_LogFilterOnStringContextAttribute__SWIG_1(const char *n, const char *v) { return with("string_context_attribute", [&](Filter *f) { f->name = n ? n : ""; f->strs = {v ? v : ""}; }); }
E H *new_LogFilterOnStringContextAttribute__SWIG_2(const char *n, Vec *v) { H *h = withList(newF("string_context_attribute"), v, 's'); FL(h)->name = n ? n : ""; return h; }
E H *new_LogFilterOnValueContextAttribute__SWIG_0() { return newF("value_context_attribute"); }
E H *new_LogFilterOnValueContextAttribute__SWIG_1(const char *n, uint64_t v) { return with("value_context_attribute", [&](Filter *f) { f->name = n ? n : ""; f->nums = {v}; }); }
E H *new_LogFilterOnValueContextAttribute__SWIG_2(const char *n, Vec *v) { H *h = withList(newF("value_context_attribute"), v, 'u'); FL(h)->name = n ? n : ""; return h; }
#define ATTR(T, K)                                                                               \
    E char *T##_get_attribute_name(H *h) { Filter *f = FL(h); return dup(f ? f->name : ""); }     \
    E void T##_set_attribute_name(H *h, const char *n) { LOCK if (Filter *f = FL(h)) f->name = n ? n : ""; } \
    E void T##_get_attribute_values(H *h, Vec *v) { LOCK getList(FL(h), v, K); }                  \
    E void T##_set_attribute_values(H *h, Vec *v) { LOCK setList(FL(h), v, K); }
ATTR(LogFilterOnStringContextAttribute, 's')
ATTR(LogFilterOnValueContextAttribute, 'u')
E H *new_LogFilterOnTimeRange__SWIG_0() { return newF("timestamp_range"); }
E H *new_LogFilterOnTimeRange__SWIG_1(Rec *a, Rec *b) { return with("timestamp_range", [&](Filter *f) { f->a = a ? a->u[0] : 0; f->b = b ? b->u[0] : ~0ull; }); }
E H *new_LogFilterOnTimeRange__SWIG_2(Rec *a, Rec *b) { return new_LogFilterOnTimeRange__SWIG_1(a, b); }
E H *new_LogFilterOnTimeRange__SWIG_3(int mode, uint32_t a, uint32_t b) { return with("timestamp_range", [&](Filter *f) { f->flags = mode; f->r0 = a; f->r1 = b; }); }
E int LogFilterOnTimeRange_get_mode(H *h) { F(h) 0; } return f->flags; }
E void LogFilterOnTimeRange_set_mode(H *h, int m) { LOCK F(h); } f->flags = m; }
E Rec *LogFilterOnTimeRange_get_abs_time_start(H *h) { F(h) nullptr; } return new_Rec(f->a, 0, 0, nullptr, nullptr); }
E Rec *LogFilterOnTimeRange_get_abs_time_stop(H *h) { F(h) nullptr; } return new_Rec(f->b, 0, 0, nullptr, nullptr); }
E void LogFilterOnTimeRange_set_abs_time_start(H *h, Rec *t) { LOCK F(h); } f->a = t ? t->u[0] : 0; }
E void LogFilterOnTimeRange_set_abs_time_stop(H *h, Rec *t) { LOCK F(h); } f->b = t ? t->u[0] : 0; }
E uint32_t LogFilterOnTimeRange_get_rel_time_start_ms(H *h) { F(h) 0; } return f->r0; }
E uint32_t LogFilterOnTimeRange_get_rel_time_stop_ms(H *h) { F(h) 0; } return f->r1; }
E void LogFilterOnTimeRange_set_rel_time_start_ms(H *h, uint32_t v) { LOCK F(h); } f->r0 = v; }
E void LogFilterOnTimeRange_set_rel_time_stop_ms(H *h, uint32_t v) { LOCK F(h); } f->r1 = v; }
#define OPER(T, KIND)                                                                                   \
    E H *new_##T() { return newF(KIND); }                                                              \
    E char *T##_get_label(H *h) { Filter *f = FL(h); return dup(f ? f->label : ""); }                  \
    E void T##_set_label(H *h, const char *l) { LOCK if (Filter *f = FL(h)) f->label = l ? l : ""; }  \
    E void T##_internal_clear(H *h) { LOCK if (Filter *f = FL(h)) f->subs.clear(); }                 \
    E uint32_t T##_size(H *h) { Filter *f = FL(h); return f ? (uint32_t)f->subs.size() : 0; }         \
    E void T##_internal_get_sub_operations(H *h, Vec *v) { LOCK F(h); } if (v) v->p = f->subs; }       \
    E void T##_internal_set_sub_operations(H *h, Vec *v) { LOCK F(h); } if (v) f->subs = v->p; }
OPER(LogFilterOperatorAnd, "operator_AND")
OPER(LogFilterOperatorOr, "operator_OR")
static H *getSub(H *h) { Filter *f = FL(h); return f && !f->subs.empty() && f->subs[0] ? new H(f->subs[0]) : nullptr; }
static void setSub(H *h, H *s) { if (Filter *f = FL(h)) f->subs = {s ? *s : H()}; }
E H *new_LogFilterOperatorNot() { return newF("operator_NOT"); }
E H *LogFilterOperatorNot_internal_get_sub_operation(H *h) { LOCK return getSub(h); }
E void LogFilterOperatorNot_internal_set_sub_operation(H *h, H *s) { LOCK setSub(h, s); }
E H *new_LogFilterOnSurroundingContext() { return newF("surrounding_context"); }
E H *LogFilterOnSurroundingContext_internal_get_sub_operation(H *h) { LOCK return getSub(h); }
E void LogFilterOnSurroundingContext_internal_set_sub_operation(H *h, H *s) { LOCK setSub(h, s); }
E uint32_t LogFilterOnSurroundingContext_get_leading_context(H *h) { F(h) 0; } return (uint32_t)f->a; }
E uint32_t LogFilterOnSurroundingContext_get_trailing_context(H *h) { F(h) 0; } return (uint32_t)f->b; }
E void LogFilterOnSurroundingContext_set_leading_context(H *h, uint32_t n) { LOCK F(h); } f->a = n; }
E void LogFilterOnSurroundingContext_set_trailing_context(H *h, uint32_t n) { LOCK F(h); } f->b = n; }

// ---------------------------------------------------------------- exported: named filters
E H *new_NamedLogFilter() { return new H(std::make_shared<Named>()); }
E char *NamedLogFilter_name(H *h) { Named *n = NM(h); return dup(n ? n->name : ""); }
E void NamedLogFilter_set_name(H *h, const char *s) { LOCK if (Named *n = NM(h)) n->name = s ? s : ""; }
E void NamedLogFilter_internal_get_filter(H *h, Vec *v) { LOCK Named *n = NM(h); if (n && v) { v->p.clear(); if (n->filter) v->p.push_back(n->filter); } }
E void NamedLogFilter_internal_set_filter(H *h, Vec *v) { LOCK if (Named *n = NM(h)) n->filter = v && !v->p.empty() ? v->p[0] : H(); }
E void NamedLogFilter_internal_clear(H *h) { LOCK if (Named *n = NM(h)) n->filter = H(); }
E char *NamedLogFilter_get_property(H *h, const char *p) { Named *n = NM(h); return dup(n ? getProp(n->props, p ? p : "") : ""); }
E void NamedLogFilter_set_property(H *h, const char *p, const char *v) { LOCK if (Named *n = NM(h)) setProp(n->props, p ? p : "", v ? v : ""); }
E H *new_NamedLogFilters() { return new H(std::make_shared<NamedSet>()); }
E void NamedLogFilters_internal_get_filters(H *h, Vec *v) { LOCK NamedSet *s = NS(h); if (s && v) v->p = s->list; }
E void NamedLogFilters_internal_set_filters(H *h, Vec *v) { LOCK NamedSet *s = NS(h); if (s && v) s->list = v->p; }
E void NamedLogFilters_internal_clear(H *h) { LOCK if (NamedSet *s = NS(h)) { s->list.clear(); s->props.clear(); } }
E char *NamedLogFilters_get_property(H *h, const char *p) { NamedSet *s = NS(h); return dup(s ? getProp(s->props, p ? p : "") : ""); }
E void NamedLogFilters_set_property(H *h, const char *p, const char *v) { LOCK if (NamedSet *s = NS(h)) setProp(s->props, p ? p : "", v ? v : ""); }
E int NamedLogFilters_get_property_count(H *h) { NamedSet *s = NS(h); return s ? (int)s->props.size() : 0; }
E char *NamedLogFilters_get_property_name_at(H *h, int i) { NamedSet *s = NS(h); return dup(s && i >= 0 && i < (int)s->props.size() ? s->props[i].first : ""); }
E char *NamedLogFilters_get_property_value_at(H *h, int i) { NamedSet *s = NS(h); return dup(s && i >= 0 && i < (int)s->props.size() ? s->props[i].second : ""); }
E char *internal_get_xml_from_filters(H *h) {
    LOCK NamedSet *s = NS(h);
    if (!s) { raise(2, "filters"); return nullptr; }
    string o = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<named_filters>" + propsXml(s->props);
    for (auto &x : s->list) {
        Named *n = dynamic_cast<Named *>(x.get());
        if (!n) continue;
        o += "<named_filter" + attr("name", n->name) + ">" + propsXml(n->props);
        if (n->filter) toXml(FL(n->filter), o);
        o += "</named_filter>";
    }
    return dup(o + "</named_filters>\n");
}
E void internal_get_filters_from_xml(const char *xml, H *h) {
    LOCK NamedSet *s = NS(h);
    if (!s) { raise(2, "filters"); return; }
    string str = xml ? xml : "";
    XParser p{str};
    XNode root;
    if (!p.node(root) || root.tag != "named_filters") { raise(0, "The named filters XML cannot be read."); return; }
    for (auto &k : root.kids) {
        if (k.tag == "property") setProp(s->props, k.get("name"), k.get("value"));
        if (k.tag != "named_filter") continue;
        auto n = std::make_shared<Named>();
        n->name = k.get("name");
        for (auto &c : k.kids) {
            if (c.tag == "property") setProp(n->props, c.get("name"), c.get("value"));
            else if (c.tag == "filter") n->filter = fromXml(c);
        }
        s->list.push_back(n);
    }
}

// ---------------------------------------------------------------- exported: messages
E Msg *new_LogMessage() { return new Msg; }
E Msg *LogMessage_copy(Msg *m) { if (!m) { raise(2, "msg"); return nullptr; } return new Msg(*m); }
E void delete_LogMessage(Msg *m) { LOCK delete m; }
#define M(m) if (!m) { raise(2, "msg"); return
E void LogMessage_clear(Msg *m) { LOCK M(m); } *m = Msg(); }
E uint8_t LogMessage_log_source_id(Msg *m) { M(m) 0; } return (uint8_t)m->src(); }
E uint32_t LogMessage_location_in_file(Msg *m) { M(m) 0; } return (uint32_t)m->e.off; }
E uint32_t LogMessage_message_num_in_file(Msg *m) { M(m) 0; } return (uint32_t)m->e.num; }
E Rec *LogMessage_bookmark(Msg *m) { M(m) nullptr; } return new_Rec(m->ts.u[0], m->ts.u[1], (uint64_t)m->src(), nullptr, nullptr); }
E Msg *LogMessage_persistable_bookmark(Msg *m) { return LogMessage_copy(m); }
E char *PersistedBookmark_message_get(Msg *m) { return dup(m ? m->note : ""); }
E void PersistedBookmark_message_set(Msg *m, const char *n) { if (m) m->note = n ? n : ""; }
E int LogMessage_msg_type(Msg *m) { M(m) 0; } return m->log ? 0 : 2; }
E int LogMessage_ctrl_msg_type(Msg *) { return 0; }
E int LogMessage_user_msg_type(Msg *m) { M(m) 0; } return subtype(m->e); }
E uint32_t LogMessage_topic_hash(Msg *m) { M(m) 0; } return m->e.topic; }
E char LogMessage_trace_level(Msg *m) { M(m) 0; } return (char)m->e.level; }
E Rec *LogMessage_timestamp(Msg *m) { M(m) nullptr; } return &m->ts; }
E uint8_t LogMessage_call_level(Msg *m) { M(m) 0; } return (uint8_t)m->e.call; }
E uint64_t LogMessage_thread_id(Msg *m) { M(m) 0; } return m->e.tid; }
E int LogMessage_in_exception_unwind(Msg *) { return 0; }
E uint8_t LogMessage_trust_level(Msg *) { return 0; }
E char *LogMessage_function_name(Msg *m) { M(m) nullptr; } return dup(m->e.fn); }
E char *LogMessage_file_name(Msg *m) { M(m) nullptr; } return dup(m->e.file); }
E uint32_t LogMessage_line_number(Msg *m) { M(m) 0; } return m->e.line; }
E char *LogMessage_format_msg(Msg *m) { M(m) nullptr; } return dup(m->e.fmt); }
E char *LogMessage_data_msg(Msg *m) { M(m) nullptr; } return dup(m->e.data); }
E char *LogMessage_expand_format_message(Msg *m) { M(m) nullptr; } return dup(expand(m->e.fmt, m->e.data)); }
E Vec *LogMessage_get_active_context_attributes(Msg *m) {
    M(m) nullptr; }
    Vec *v = new Vec;
    for (auto &c : m->e.ctx) { Rec r; r.u[0] = c.first; v->r.push_back(r); }
    return v;
}
E Vec *LogMessage_get_active_context_attribute_values(Msg *m) {
    M(m) nullptr; }
    Vec *v = new Vec;
    for (auto &c : m->e.ctx) { Rec r; r.s[0] = c.second; parseNum(c.second, r.u[0]); v->r.push_back(r); }
    return v;
}
E int LogMessage_is_encrypted(Msg *m) { M(m) 0; } return !m->e.key.empty(); }
E int LogMessage_is_decrypted(Msg *m) { M(m) 0; } return m->dec; }
E KeyId *LogMessage_crypto_key_id(Msg *m) {
    M(m) nullptr; }
    size_t s = m->e.key.find('/');
    return new KeyId{m->e.key.substr(0, s), s == string::npos ? "" : m->e.key.substr(s + 1)};
}
E int LogMessage_decrypt(Msg *m) { LOCK M(m) 0; } return decrypt(*m); }
E int LogMessage_equals(Msg *a, Msg *b) { return a && b && same(*a, *b); }

// ---------------------------------------------------------------- exported: context, properties
E H *new_LogReaderContext() { return new H(std::make_shared<Ctx>()); }
static Ctx *CX(H *h) { return h && *h ? dynamic_cast<Ctx *>(h->get()) : nullptr; }
E int LogReaderContext_set_crypto_key(H *h, KeyId *id, Rec *key) {
    LOCK Ctx *c = CX(h);
    if (!c || !id || !key) { raise(2, "argument"); return 0; }
    if (id->category == "passphrase" && id->instance != hex16(key->u[0])) return 0;
    c->keys[id->category + "/" + id->instance] = key->u[0];
    return 1;
}
E int LogReaderContext_remove_crypto_key(H *h, KeyId *id) { LOCK Ctx *c = CX(h); return c && id && c->keys.erase(id->category + "/" + id->instance); }
E Vec *LogReaderContext_get_keyed_crypto_key_ids(H *h) {
    LOCK Ctx *c = CX(h);
    Vec *v = new Vec;
    if (c)
        for (auto &k : c->keys) { size_t s = k.first.find('/'); Rec r; r.s[0] = k.first.substr(0, s); r.s[1] = k.first.substr(s + 1); v->r.push_back(r); }
    return v;
}
struct Props { Pairs p; };
E Props *new_LogProperties() { return new Props; }
E void delete_LogProperties(Props *p) { delete p; }
E int LogProperties_has_property(Props *p, const char *n) { if (p) for (auto &x : p->p) if (x.first == (n ? n : "")) return 1; return 0; }
E Rec *LogProperties_get_property(Props *p, const char *n) { return new_Rec(0, 0, 0, n, p ? getProp(p->p, n ? n : "").c_str() : ""); }
E void LogProperties_set_property(Props *p, Rec *r) { if (p && r) setProp(p->p, r->s[0], r->s[1]); }
E Vec *LogProperties_properties(Props *p) { Vec *v = new Vec; if (p) for (auto &x : p->p) { Rec r; r.s[0] = x.first; r.s[1] = x.second; v->r.push_back(r); } return v; }

// ---------------------------------------------------------------- exported: readers
static LogReader *LR(H *h) { return h && *h ? dynamic_cast<LogReader *>(h->get()) : nullptr; }
#define R(h) LOCK Reader *r = RD(h); if (!r) { raise(2, "reader"); return
E H *new_LogReader(H *ctx) { auto r = std::make_shared<LogReader>(); if (ctx && *ctx) r->ctx = std::dynamic_pointer_cast<Ctx>(*ctx); return new H(r); }
E int ILogReader_refresh_persisted_bookmarks(H *h);
E void LogReader_open_log(H *h, const char *file, Props *) {
    LOCK LogReader *r = LR(h);
    if (!r || !file) { raise(2, "reader or file"); return; }
    auto L = std::make_shared<Log>();
    L->path = file;
    L->ctx = r->ctx;
    std::ifstream in(file, std::ios::binary);
    string first;
    if (!in || !std::getline(in, first)) { raise(1, string("Unable to open the log file ") + file); return; }
    if (first.compare(0, 12, "I3TRACELOG\t1") != 0) { raise(0, string("Not a trace log: ") + file); return; }
    readMore(*L);
    r->log = L;
    r->bms.clear();
    ILogReader_refresh_persisted_bookmarks(h);  // the bookmarks saved beside the log come back with it
}
E void LogReader_close(H *h) { LOCK if (LogReader *r = LR(h)) { r->log.reset(); r->bms.clear(); } }
E int LogReader_is_open(H *h) { LogReader *r = LR(h); return r && r->log; }
E char *LogReader_filename(H *h) { LogReader *r = LR(h); return dup(r && r->log ? r->log->path : ""); }
E Vec *LogReader_registered_sources() { Vec *v = new Vec; Rec r; r.s[0] = "PELMEDEX trace logs"; r.s[1] = ".ininlog"; v->r.push_back(r); return v; }
E H *new_MergingLogReader() { return new H(std::make_shared<MergingReader>()); }
static MergingReader *MR(H *h) { return h && *h ? dynamic_cast<MergingReader *>(h->get()) : nullptr; }
E void MergingLogReader_set_sources(H *h, Vec *v) { LOCK if (MergingReader *m = MR(h)) { m->src.clear(); if (v) for (auto &p : v->p) if (RD(&p)) m->src.push_back(p); std::vector<LogReader *> l; m->logs(l); for (size_t i = 0; i < l.size(); i++) l[i]->log->src = (int)(i % 256); } }
E void MergingLogReader_close(H *h) { LOCK if (MergingReader *m = MR(h)) for (auto &s : m->src) LogReader_close(&s); }
E Vec *MergingLogReader_get_log_time_offsets(H *h) {
    LOCK Vec *v = new Vec;
    if (MergingReader *m = MR(h)) for (auto &s : m->src) { Rec r; r.u[0] = (uint64_t)RD(&s)->offset(); v->r.push_back(r); }
    return v;
}
E void MergingLogReader_set_log_time_offsets(H *h, Vec *v) {
    LOCK MergingReader *m = MR(h);
    if (m && v) for (size_t i = 0; i < m->src.size() && i < v->r.size(); i++) RD(&m->src[i])->setOffset((int64_t)v->r[i].u[0]);
}
E H *new_TimeRangeReader() { auto r = std::make_shared<TimeRangeReader>(); r->hi.u[0] = ~0ull; return new H(r); }
static TimeRangeReader *TR(H *h) { return h && *h ? dynamic_cast<TimeRangeReader *>(h->get()) : nullptr; }
E void TimeRangeReader_set_source(H *h, H *s) { LOCK if (TimeRangeReader *t = TR(h)) t->src = s ? *s : H(); }
E Rec *TimeRangeReader_timestamp(H *h, int end) { TimeRangeReader *t = TR(h); return t ? new Rec(end ? t->hi : t->lo) : new Rec; }
E void TimeRangeReader_set_timestamp(H *h, int end, Rec *ts) { LOCK TimeRangeReader *t = TR(h); if (t && ts) (end ? t->hi : t->lo) = *ts; }
E H *new_FilteredReader() { return new H(std::make_shared<FilteredReader>()); }
static FilteredReader *FR(H *h) { return h && *h ? dynamic_cast<FilteredReader *>(h->get()) : nullptr; }
E void FilteredReader_set_source(H *h, H *s) { LOCK if (FilteredReader *f = FR(h)) f->src = s ? *s : H(); }
E void FilteredReader_internal_set_filter(H *h, H *f) { LOCK if (FilteredReader *r = FR(h)) r->filter = f ? *f : H(); }
E int FilteredReader_search_bookmark(H *h, Rec *bm, Msg *m, int forward, Rec *ctl) {
    LOCK FilteredReader *r = FR(h);
    if (!r || !bm || !m) { raise(2, "argument"); return 0; }
    Msg c;
    if (!r->s() || !r->s()->seekBm(*bm, c, ctl)) return 0;
    do if (cancelled(ctl) || !(forward ? r->s()->next(c, ctl) : r->s()->prev(c, ctl))) return 0; while (!r->ok(c, ctl));
    *m = c;
    r->at(true, c);
    return 1;
}
E int ILogReader_refresh_log(H *h) { R(h) 0; } return r->refresh(); }
E int ILogReader_seek_first(H *h, Msg *m, Rec *ctl) { R(h) 0; } return m && r->at(r->first(*m, ctl), *m); }
E int ILogReader_seek_last(H *h, Msg *m, Rec *ctl) { R(h) 0; } return m && r->at(r->last(*m, ctl), *m); }
E int ILogReader_next(H *h, Msg *m, Rec *ctl) { R(h) 0; } return m && r->at(r->has ? r->after(r->pos, *m, ctl) : r->first(*m, ctl), *m); }
E int ILogReader_prev(H *h, Msg *m, Rec *ctl) { R(h) 0; } return m && r->at(r->has ? r->before(r->pos, *m, ctl) : r->last(*m, ctl), *m); }
E int ILogReader_bookmark(H *h, Msg *m, Rec *bm) { if (!m || !bm) return 0; bm->u[0] = m->ts.u[0]; bm->u[1] = m->ts.u[1]; bm->u[2] = (uint64_t)m->src(); return m->log != nullptr; }
E int ILogReader_seek_timestamp(H *h, Rec *ts, Msg *m, Rec *ctl) {
    R(h) 0; }
    if (!ts || !m) return 0;
    return r->at(r->after({ts->u[0], -1, 0}, *m, ctl) || r->before({ts->u[0], -1, 0}, *m, ctl), *m);
}
E int ILogReader_seek_bookmark(H *h, Rec *bm, Msg *m, Rec *ctl) { R(h) 0; } return bm && m && r->at(r->seekBm(*bm, *m, ctl), *m); }
E uint32_t ILogReader_nested_log_count(H *h) { R(h) 0; } return (uint32_t)logsOf(r).size(); }
static Vec *header(LogReader *l) {
    Vec *v = new Vec;
    if (l) for (auto &x : l->log->hdr) { Rec e; e.s[0] = x.first; e.s[1] = x.second; v->r.push_back(e); }
    return v;
}
E Vec *ILogReader_nested_log_header_at_idx(H *h, uint32_t i) { R(h) nullptr; } auto v = logsOf(r); return header(i < v.size() ? v[i] : nullptr); }
E Vec *ILogReader_nested_log_header_for_id(H *h, uint8_t id) { R(h) nullptr; } for (auto *l : logsOf(r)) if (l->log->src == id) return header(l); return header(nullptr); }
static std::vector<std::pair<const Log *, uint32_t>> topicsOf(Reader *r) {
    std::vector<std::pair<const Log *, uint32_t>> t;
    std::set<uint32_t> seen;
    for (auto *l : logsOf(r))
        for (auto &x : l->log->topics) if (seen.insert(x.first).second) t.emplace_back(l->log.get(), x.first);
    return t;
}
static int fillTopic(const Log *l, uint32_t hash, Rec *t) {
    auto p = l->topic(hash);
    if (!t || !p) return 0;
    t->s[0] = l->app(); t->s[1] = p->first; t->u[0] = hash; t->u[1] = (uint64_t)p->second;
    return 1;
}
E uint32_t ILogReader_topic_count(H *h) { R(h) 0; } return (uint32_t)topicsOf(r).size(); }
E int ILogReader_topic_at_idx(H *h, uint32_t i, Rec *t) { R(h) 0; } auto v = topicsOf(r); return i < v.size() && fillTopic(v[i].first, v[i].second, t); }
E int ILogReader_topic_for_hash(H *h, uint32_t hash, Rec *t) { R(h) 0; } const Log *l = namingLog(r, hash); return l && fillTopic(l, hash, t); }
static std::vector<int> attrsOf(Reader *r) {
    std::vector<int> v;
    for (auto *l : logsOf(r)) for (int a : l->log->attrs) if (!has(v, a)) v.push_back(a);
    return v;
}
static Rec *attrDef(int id) {
    Rec *d = new Rec;
    if (id < 0 || id >= (int)g_attrs.size()) return d;
    d->u[0] = id; d->u[1] = g_attrs[id].type; d->u[2] = 1; d->s[0] = g_attrs[id].name; d->s[1] = "{}";
    return d;
}
E uint32_t ILogReader_context_attribute_count(H *h) { R(h) 0; } return (uint32_t)attrsOf(r).size(); }
E Rec *ILogReader_context_attribute_at_idx(H *h, uint32_t i) { R(h) nullptr; } auto v = attrsOf(r); return attrDef(i < v.size() ? v[i] : -1); }
E Rec *ILogReader_context_attribute_for_id(H *h, uint8_t id) { R(h) nullptr; } return attrDef(has(attrsOf(r), (int)id) ? id : -1); }
static std::vector<string> keysOf(Reader *r) {
    std::vector<string> v;
    for (auto *l : logsOf(r)) for (auto &k : l->log->keys) if (!has(v, k)) v.push_back(k);
    return v;
}
E uint32_t ILogReader_crypto_key_id_count(H *h) { R(h) 0; } return (uint32_t)keysOf(r).size(); }
E KeyId *ILogReader_crypto_key_id_at_idx(H *h, uint32_t i) {
    R(h) nullptr; }
    auto v = keysOf(r);
    string k = i < v.size() ? v[i] : "/";
    size_t s = k.find('/');
    return new KeyId{k.substr(0, s), k.substr(s + 1)};
}
E Rec *ILogReader_get_log_time_offset(H *h) { R(h) nullptr; } return new_Rec((uint64_t)r->offset(), 0, 0, nullptr, nullptr); }
E void ILogReader_set_log_time_offset(H *h, Rec *o) { R(h); } r->setOffset(o ? (int64_t)o->u[0] : 0); }
E void ILogReader_clear_persisted_bookmarks(H *h) { R(h); } for (auto *l : logsOf(r)) l->bms.clear(); }
E int ILogReader_refresh_persisted_bookmarks(H *h) {
    R(h) 0; }
    bool any = false;
    for (auto *l : logsOf(r)) {
        l->bms.clear();
        std::ifstream in(l->bmPath());
        string line;
        while (std::getline(in, line)) {
            auto f = split(line, '\t');
            uint64_t idx = strtoull(f[0].c_str(), nullptr, 10);
            if (f[0].empty() || idx >= l->log->m.size()) continue;
            Msg m;
            l->fill(idx, m);
            m.note = f.size() > 2 ? unescape(f[2]) : "";
            l->bms.push_back(m);
            any = true;
        }
    }
    return any;
}
E void ILogReader_save_persisted_bookmarks(H *h) {
    R(h); }
    for (auto *l : logsOf(r)) {
        if (l->bms.empty()) { remove(l->bmPath().c_str()); continue; }
        std::ofstream out(l->bmPath());
        for (auto &b : l->bms) out << b.idx << '\t' << b.e.us << '\t' << escape(b.note) << '\n';
        if (!out) raise(0, "Unable to write " + l->bmPath());
    }
}
E uint32_t ILogReader_persisted_bookmark_count(H *h) { R(h) 0; } uint32_t n = 0; for (auto *l : logsOf(r)) n += (uint32_t)l->bms.size(); return n; }
E Msg *ILogReader_persisted_bookmark_at_idx(H *h, uint32_t i) {
    R(h) nullptr; }
    for (auto *l : logsOf(r)) { if (i < l->bms.size()) return new Msg(l->bms[i]); i -= (uint32_t)l->bms.size(); }
    raise(0, "No persisted bookmark at this index.");
    return nullptr;
}
E int ILogReader_remove_persisted_bookmark(H *h, Msg *m) {
    R(h) 0; }
    if (!m) return 0;
    for (auto *l : logsOf(r))
        for (size_t i = 0; i < l->bms.size(); i++)
            if (same(l->bms[i], *m)) { l->bms.erase(l->bms.begin() + i); return 1; }
    return 0;
}
E void ILogReader_add_persisted_bookmark(H *h, Msg *m) {
    R(h); }
    if (!m) return;
    for (auto *l : logsOf(r))
        if (m->log && l->log->path == m->log->path && m->idx < (int)l->log->m.size()) {
            for (auto &b : l->bms) if (b.idx == m->idx) return;
            Msg c;
            l->fill(m->idx, c);
            c.note = m->note;
            l->bms.push_back(c);
            std::sort(l->bms.begin(), l->bms.end(), [](const Msg &a, const Msg &b) { return a.idx < b.idx; });
        }
}
