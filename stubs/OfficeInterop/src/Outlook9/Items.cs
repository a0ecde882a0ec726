// Stand-in for the Outlook interop assembly (Outlook9): the items of a folder (1-based), with Add and a Find that
// evaluates Outlook's filter syntax "[Field]=\"value\" or [Field]='value' ..." against the items' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Outlook9
{
	public class Items : IEnumerable
	{
		private readonly MailStore m_store;
		private readonly OlItemType m_type;
		internal readonly List<OutlookItem> List = new List<OutlookItem>();
		private static readonly Regex s_clause = new Regex("^\\s*\\[(\\w+)\\]\\s*=\\s*[\"'](.*)[\"']\\s*$");

		internal Items(MailStore store, OlItemType type) { m_store = store; m_type = type; }
		internal void Append(OutlookItem item) { List.Add(item); }

		public int Count { get { return List.Count; } }
		public object Item(object Index) { return List[Convert.ToInt32(Index) - 1]; }

		/// <summary>Creates a new item of the given type (default: the folder's type) and adds it to the folder.</summary>
		public object Add(object Type)
		{
			OlItemType t = Type == null ? m_type : (OlItemType)Convert.ToInt32(Type);
			OutlookItem item = OutlookItem.Create(m_store, t);
			List.Add(item);
			return item;
		}

		/// <summary>Only limits which fields are cached in Outlook; every field stays readable here.</summary>
		public void SetColumns(string Columns) { }

		/// <summary>First item whose fields satisfy the filter (clauses joined by "or", or all joined by "and").</summary>
		public object Find(string Filter)
		{
			bool and = Regex.IsMatch(Filter, "\\s+and\\s+", RegexOptions.IgnoreCase);
			string[] clauses = Regex.Split(Filter, and ? "\\s+and\\s+" : "\\s+or\\s+", RegexOptions.IgnoreCase);
			foreach (OutlookItem item in List)
			{
				bool match = and;
				foreach (string c in clauses)
				{
					Match m = s_clause.Match(c);
					if (!m.Success) throw new ArgumentException("Cannot parse the filter: " + Filter);
					bool hit = string.Equals(item.GetField(m.Groups[1].Value), m.Groups[2].Value, StringComparison.OrdinalIgnoreCase);
					match = and ? (match && hit) : (match || hit);
				}
				if (match) return item;
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
	}
}
