// Stand-in for the vendor client SDK (PELMEDEX.IceLib): copies tracker objects to and from the stand-in server's tracker records
// (a record's attributes are the object's property names; its "id" is the object's id property; lists are joined with '|').
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Tracker
{
    internal static class TrackerRecordMapper
    {
        public static Dictionary<string, string> Fields(object o, string idProperty)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach (PropertyInfo p in o.GetType().GetProperties())
            {
                object v = p.GetValue(o, null);
                if (v == null || p.Name == idProperty) continue;
                IEnumerable<string> list = v as IEnumerable<string>;
                f[p.Name] = list != null && !(v is string) ? string.Join("|", list) : Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            return f;
        }

        public static T Read<T>(XElement e, string idProperty) where T : new()
        {
            T o = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                XAttribute a = e.Attribute(p.Name == idProperty ? "id" : p.Name);
                if (a == null || !p.CanWrite) continue;
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                object v;
                if (t == typeof(ReadOnlyCollection<string>))
                    v = new ReadOnlyCollection<string>(a.Value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
                else if (t.IsEnum)
                    v = Enum.Parse(t, a.Value, true);
                else
                    v = TypeDescriptor.GetConverter(t).ConvertFromInvariantString(a.Value);
                p.SetValue(o, v, null);
            }
            foreach (PropertyInfo p in typeof(T).GetProperties())
                if (p.PropertyType == typeof(ReadOnlyCollection<string>) && p.GetValue(o, null) == null && p.CanWrite)
                    p.SetValue(o, new ReadOnlyCollection<string>(new string[0]), null);
            return o;
        }

        public static Collection<T> ReadAll<T>(IEnumerable<XElement> records, string idProperty) where T : new()
        {
            return new Collection<T>(records.Select(r => Read<T>(r, idProperty)).ToList());
        }

        /// <summary>Runs the work on a pool thread and raises the completion where the call was made (the caller's synchronization context).</summary>
        public static void RunAsync<TResult>(Func<TResult> work, Action<TResult, Exception> raise, object userState)
        {
            AsyncOperation op = AsyncOperationManager.CreateOperation(userState);
            ThreadPool.QueueUserWorkItem(delegate
            {
                TResult result = default(TResult);
                Exception error = null;
                try { result = work(); }
                catch (Exception e) { error = e; }
                op.PostOperationCompleted(delegate { raise(result, error); }, null);
            });
        }
    }
}
