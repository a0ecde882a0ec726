using System.Runtime.CompilerServices;

// The process-automation part (035) builds its script-aware actions and its work-items page on this
// assembly's internal interaction actions.
[assembly: InternalsVisibleTo("PELMEDEX.ThinClient.ProcessAutomation")]
