using System.Reflection;

[assembly: AssemblyTitle("SQLdoctor")]
[assembly: AssemblyProduct("SQLdoctor")]
[assembly: AssemblyCompany("Melretro")]
[assembly: AssemblyVersion("3.1.0.0")]
[assembly: AssemblyFileVersion("3.1.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SQLdoctor.Tests")]
