using System.Reflection;

[assembly: AssemblyVersion("3.0.0.0")]
[assembly: AssemblyFileVersionAttribute("3.0.0.0")]
[assembly: AssemblyInformationalVersionAttribute("3.0.0.0")]
