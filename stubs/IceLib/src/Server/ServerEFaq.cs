// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): e-FAQ servers of the data file:
// <EFaq><Server name=".."><Topic name=".."><Entry id=".." question=".." answer=".."/></Topic></Server></EFaq>.
// A query scores each entry of the chosen topics by the question's words (3+ letters) found in its question and answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public class ServerEFaqEntry { public string Id, Question, Answer; public int Uses; }
    public class ServerEFaqTopic { public string Name; public List<ServerEFaqEntry> Entries = new List<ServerEFaqEntry>(); }
    public class ServerEFaqServer
    {
        public string Name; public List<ServerEFaqTopic> Topics = new List<ServerEFaqTopic>();
        public string TopicKey { get { return string.Join("\n", Topics.Select(t => t.Name).ToArray()); } }
    }

    public static class ServerEFaq
    {
        public static List<ServerEFaqServer> Load(string file)
        {
            return ServerData.Read(file).Root.Elements("EFaq").Elements("Server").Select(s => new ServerEFaqServer { Name = ServerData.AttributeValue(s, "name"),
                Topics = s.Elements("Topic").Select(t => new ServerEFaqTopic { Name = ServerData.AttributeValue(t, "name"),
                    Entries = t.Elements("Entry").Select(e => new ServerEFaqEntry { Id = ServerData.AttributeValue(e, "id"), Question = ServerData.AttributeValue(e, "question"), Answer = ServerData.AttributeValue(e, "answer", e.Value) }).ToList() }).ToList() }).ToList();
        }

        private static string[] Words(string text)
        {
            return text.ToLowerInvariant().Split(" \t\r\n.,;:!?()'\"".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Where(w => w.Length > 2).Distinct().ToArray();
        }

        /// <summary>Entries with grade (5 × share of question words held) and score (words held) at least the limits, best first.</summary>
        public static List<Tuple<ServerEFaqEntry, double, double>> Query(ServerEFaqServer server, string question, List<string> topics, double minimumGrade, double scoreThreshold)
        {
            string[] q = Words(question);
            if (q.Length == 0) throw new IceLibException("The question has no words to search for.");
            return server.Topics.Where(t => topics.Contains(t.Name, StringComparer.OrdinalIgnoreCase)).SelectMany(t => t.Entries).Select(e =>
            {
                string[] have = Words(e.Question + " " + e.Answer);
                double score = q.Count(w => have.Contains(w));
                return Tuple.Create(e, 5.0 * score / q.Length, score);
            }).Where(m => m.Item3 > 0 && m.Item2 >= minimumGrade && m.Item3 >= scoreThreshold).OrderByDescending(m => m.Item2).ToList();
        }
    }
}
