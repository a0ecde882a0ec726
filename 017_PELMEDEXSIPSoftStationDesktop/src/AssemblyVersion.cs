using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("SIP Soft Phone")]
[assembly: AssemblyDescription("SIP Soft Phone desktop client")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: ComVisible(false)]
[assembly: Guid("8a488711-cd1b-4f7a-978c-fff2651d15b6")]
[assembly: CLSCompliant(false)]
[assembly: NeutralResourcesLanguageAttribute("en-US")]
