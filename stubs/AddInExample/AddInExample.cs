// Example (plays an add-in of the main client, loaded by 023 from out/AddIns): registers the screen pop "AddInExample",
// writes what each pop and its My Interactions queue give it to AddInExample.txt beside it, shows a notification per
// pop and dials the pop data's CallBack number.
using System;
using System.Collections.Generic;
using System.IO;
using PELMEDEX.InteractionClient.AddIn;

[assembly: AddInVersion("1.0")]

public class AddInExample : IAddIn, IScreenPop
{
    private readonly string _log = Path.Combine(Path.GetDirectoryName(typeof(AddInExample).Assembly.Location), "AddInExample.txt");
    private IServiceProvider _services;
    private static readonly object _writing = new object();
    private IQueue _queue;

    public string Name { get { return "AddInExample"; } }
    public IEnumerable<string> AdditionalAttributes { get { return new[] { "Eic_RemoteName", "Eic_RemoteTn" }; } }

    public void Load(IServiceProvider serviceProvider)
    {
        _services = serviceProvider;
        Get<IScreenPopService>().Add(this);
        _queue = Get<IQueueService>().GetMyInteractions(new[] { "Eic_State" });
        _queue.InteractionAdded += (s, e) => Write("added " + e.Interaction.InteractionId + " state " + e.Interaction.GetAttribute("Eic_State"));
        _queue.InteractionRemoved += (s, e) => Write("removed " + e.Interaction.InteractionId);
        Write("loaded; " + _queue.Name + " holds " + _queue.Interactions.Count);
    }

    public void Unload()
    {
        Get<IScreenPopService>().Remove(this);
        _queue.Dispose();
    }

    public void Pop(IDictionary<string, string> attributes)
    {
        var text = new List<string>();
        foreach (KeyValuePair<string, string> a in attributes) text.Add(a.Key + "=" + a.Value);
        Write("pop " + string.Join(", ", text));
        Get<INotificationService>().Notify(string.Join("\n", text), Name, NotificationType.Info, TimeSpan.FromSeconds(10));
        string number;
        if (attributes.TryGetValue("CallBack", out number)) Get<IDialService>().Dial(number);
    }

    private T Get<T>() { return (T)_services.GetService(typeof(T)); }

    // The client raises the queue's events and the pops on several threads: one write at a time, so none finds the file open.
    private void Write(string line) { lock (_writing) File.AppendAllText(_log, DateTime.Now.ToString("HH:mm:ss ") + line + Environment.NewLine); }
}
