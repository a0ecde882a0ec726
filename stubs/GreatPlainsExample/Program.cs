// Example host for part 007: plays the accounting application. It creates the add-in's CallControl (as it does
// through COM), hands it its script-running application object (RegisterCallback), runs client commands through
// it and asks it for attributes of the current call; it prints each script the add-in has it run.
// Usage: GreatPlainsExample.exe [command | ?attribute] ...   (with the client running)
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELMEDEX.Integrations.GreatPlains;

static class Program
{
    /// <summary>The application object: runs the add-in's script (product switch, commands, forms, fields).</summary>
    public class DynamicsApplication
    {
        static readonly Dictionary<int, string> Products = new Dictionary<int, string> { { 0, "Microsoft Dynamics GP" }, { 4363, "Minevel Call Control" } };
        object m_Handler;
        public string CurrentProduct { get; set; }
        public void SetParamHandler(object handler) { m_Handler = handler; }
        public short ExecuteSanscript(string script, ref string error)
        {
            const string token = "Utility_SubstituteTokens(\"@PROD";
            int at = script.IndexOf(token);
            if (at >= 0)
            {
                int id = int.Parse(script.Substring(at + token.Length, script.IndexOf('@', at + token.Length) - at - token.Length));
                if (!Products.ContainsKey(id)) { error = "unknown product " + id; return 1; }
                m_Handler.GetType().GetField("ProductName").SetValue(m_Handler, Products[id]);
                return 0;
            }
            Console.WriteLine("[{0}] {1}", CurrentProduct, script.Trim().Replace("\n", " "));
            return 0;
        }
        public short MoveToField(string field) { Console.WriteLine("[{0}] move to {1}", CurrentProduct, field); return 1; }
        public short SetDataValue(string field, string value) { Console.WriteLine("[{0}] {1} = {2}", CurrentProduct, field, value); return 0; }
    }

    [STAThread]
    static void Main(string[] args)
    {
        var app = new DynamicsApplication();
        var form = new Form { Text = "Accounting application" };
        ICallControl control = null;
        int tick = 0, next = 0;
        var timer = new Timer { Interval = 500 };
        timer.Tick += delegate
        {
            tick++;
            if (tick == 1) { control = new CallControl(); control.RegisterCallback(app); }
            else if (tick > 10 && tick % 4 == 0 && next < args.Length)
            {
                string a = args[next++];
                if (a.StartsWith("?")) Console.WriteLine("{0} = '{1}'", a.Substring(1), control.QueryCurrentCallAttribute(a.Substring(1)));
                else { Console.WriteLine("command " + a); control.PerformAction(a); }
            }
            else if (next == args.Length && tick > 14 + 4 * args.Length) form.Close();
        };
        form.Shown += delegate { timer.Start(); };
        Application.Run(form);
    }
}
