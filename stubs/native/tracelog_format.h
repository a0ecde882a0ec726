// Stand-in for the product's native trace log format (the real binary format is not available).
// Shared by the trace writer stand-in (stubs/native/ixvazo_interop) and the trace-log reader
// stand-in (stubs/native/i3trace_reader), so that the log viewer opens the logs the programs write.
//
// A trace log is a UTF-8 text file, one record per line, fields separated by TAB.
// In every field TAB, LF, CR, backslash and NUL are written as \t, \n, \r, \\ and \0.
//
//   line 1:  I3TRACELOG<TAB>1
//   H  <key> <value>                     header entry (app, pid, host, start, TZOFFSET (minutes east of
//                                        UTC), TZNAME, FILENAME, UUID, and I3Trace::header_entry)
//   T  <hash> <topic name> <level>       a topic, written once before its first message
//   M  <fields below>                    one trace message
//
// Fields of an M record, in order:
//   0  M
//   1  message number in the file, from 0
//   2  timestamp: microseconds since 1970-01-01 UTC
//   3  thread id (decimal)
//   4  topic hash (decimal; FNV-1a 32 of the topic name)
//   5  trace level (0..100, as the TraceLevel_* constants)
//   6  message type: 0 user message, 1 scope enter, 2 scope exit
//   7  call level (scope depth of the thread when the message was written)
//   8  function name
//   9  file name
//  10  line number
//  11  context attributes active on the thread: name=value pairs joined by ';' (';' and '=' in a
//      name or value written as \; and \=, before the field escape), empty when none
//  12  crypto key id "category/instance", empty when the message is not encrypted
//  13  format message (plain, or hex of the encrypted bytes when field 12 is set)
//  14  data message: the argument values, each followed by a NUL (written \0), that replace the
//      {} in the format message in turn (plain, or hex of the encrypted bytes when field 12 is set)
//
// Encryption (I3Trace::obfuscated): the writer takes a passphrase from the environment variable
// PELMEDEX_TRACE_PASSPHRASE. Without it, obfuscated statements are written in plain text. With it,
// the key id is category "passphrase", instance = 16 hex digits of FNV-1a 64 of the passphrase, and
// the bytes are XORed with the keystream of tracelog_keystream() below, seeded by that hash and the
// message number (fields 13 and 14 each from the start of the keystream).
//
// Log files: <trace dir>/<yyyy-mm-dd>/<app>_<pid>.ininlog, where the trace dir is the environment
// variable PELMEDEX_TRACE_DIR, else $HOME/.pelmedex/logs.
#pragma once
#include <cstdint>
#include <string>

inline uint32_t tracelog_fnv1a32(const std::string &s) {
    uint32_t h = 2166136261u;
    for (unsigned char c : s) { h ^= c; h *= 16777619u; }
    return h;
}

inline uint64_t tracelog_fnv1a64(const std::string &s) {
    uint64_t h = 14695981039346656037ull;
    for (unsigned char c : s) { h ^= c; h *= 1099511628211ull; }
    return h;
}

// XOR keystream (xorshift64*) for message number msgNum under a passphrase hash.
inline void tracelog_keystream(uint64_t passHash, uint64_t msgNum, std::string &bytes) {
    uint64_t x = passHash ^ (msgNum * 0x9E3779B97F4A7C15ull);
    if (x == 0) x = 0x2545F4914F6CDD1Dull;
    for (char &c : bytes) {
        x ^= x >> 12; x ^= x << 25; x ^= x >> 27;
        c = static_cast<char>(c ^ static_cast<char>((x * 0x2545F4914F6CDD1Dull) >> 56));
    }
}
