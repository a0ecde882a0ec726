/*
 * Extends ICollection of Reminder with lookup by string id, time-based queries and a change event.
 */
using System;
using System.Collections.Generic;
namespace PELMEDEX.ThinClient.Services
{
    public interface IReminderRepository : ICollection<Reminder>
    {
        Reminder this[string id] { get; }
        /// <summary>
        /// Being IDisposable, the returned value can be scoped with a using block.
        /// </summary>
        IDisposable BatchChange { get; }
        event EventHandler RepositoryChanged;
        Reminder GetNextReminder(
            DateTime startingAt,
            bool    futureReminderOnly);
        IList<Reminder> GetReminders(DateTime occuringBefore);
        bool RemindersExist(DateTime occuringBefore);
    }
}
