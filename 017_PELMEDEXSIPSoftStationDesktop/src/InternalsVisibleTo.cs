// Lets the shared test project reach internals (GenerateAssemblyInfo is off, so the csproj item does not emit it).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PELMEDEX.Tests")]
