/*
 * Sends one DNS query for the SRV records of a name to a given server on UDP port 53, then parses
 * the reply by hand. SRVLookup writes the question, waits for a single datagram and skips the
 * questions echoed back. It then turns each SRV answer into an SRVRecord, while ReadName reads
 * names and follows compression pointers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PELMEDEX.SIPSoftStation.Internal
{
    /// <summary>A DNS SRV lookup sent over UDP to one DNS server.</summary>
    public static class Resolver
    {
        public static SRVRecord[] SRVLookup(string name, IPAddress dnsServer)
        {
            List<byte> q = new List<byte> { 0x12, 0x34, 1, 0, 0, 1, 0, 0, 0, 0, 0, 0 };
            // Each dot-separated label is written as a length byte followed by its ASCII
            // characters; a trailing dot on the name is dropped first.
            foreach (string label in name.TrimEnd('.').Split('.')) { q.Add((byte)label.Length); q.AddRange(Encoding.ASCII.GetBytes(label)); }
            q.AddRange(new byte[] { 0, 0, 33, 0, 1 });
            byte[] r;
            using (UdpClient udp = new UdpClient(dnsServer.AddressFamily))
            {
                // A reply that does not arrive within 3000 ms makes Receive throw a
                // SocketException.
                udp.Client.ReceiveTimeout = 3000;
                udp.Send(q.ToArray(), q.Count, new IPEndPoint(dnsServer, 53));
                IPEndPoint from = null;
                r = udp.Receive(ref from);
            }
            // The question and answer counts are big-endian 16-bit values at reply bytes 4-5 and
            // 6-7. Each question is skipped as its name plus four bytes of type and class.
            int pos = 12, answers = r[6] << 8 | r[7];
            for (int i = r[4] << 8 | r[5]; i > 0; i--) { ReadName(r, ref pos); pos += 4; }
            List<SRVRecord> list = new List<SRVRecord>();
            for (; answers > 0; answers--)
            {
                ReadName(r, ref pos);
                // After an answer's name come type (2 bytes), class (2), TTL (4) and data length
                // (2), so the length is read at pos+8 and pos then advances by 10. Answers of
                // other types are skipped by their data length.
                int type = r[pos] << 8 | r[pos + 1], len = r[pos + 8] << 8 | r[pos + 9];
                pos += 10;
                if (type == 33)
                {
                    int p = pos + 6;
                    list.Add(new SRVRecord { Priority = r[pos] << 8 | r[pos + 1], Weight = r[pos + 2] << 8 | r[pos + 3], Port = r[pos + 4] << 8 | r[pos + 5], DomainName = ReadName(r, ref p) });
                }
                pos += len;
            }
            return list.ToArray();
        }

        static string ReadName(byte[] r, ref int pos)
        {
            StringBuilder sb = new StringBuilder();
            int p = pos; bool jumped = false;
            while (r[p] != 0)
            {
                // A byte with both top bits set starts a two-byte pointer. On the first pointer,
                // the caller's pos moves just past those two bytes; without a pointer, pos ends
                // past the zero byte. Example: pointer bytes C0 0C at offset 40 leave pos at 42,
                // and reading continues from offset 12.
                if ((r[p] & 0xC0) == 0xC0) { if (!jumped) pos = p + 2; jumped = true; p = (r[p] & 0x3F) << 8 | r[p + 1]; continue; }
                if (sb.Length > 0) sb.Append('.');
                sb.Append(Encoding.ASCII.GetString(r, p + 1, r[p]));
                p += r[p] + 1;
            }
            if (!jumped) pos = p + 1;
            return sb.ToString();
        }
    }
}
