using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyProduct("Northwind File Viewer")]
[assembly: AssemblyCopyright("Copyright © 1994 – 2026 Northwind Labs Ltd. All rights reserved.")]

// Program.Main names its single-instance mutex after this GUID.
[assembly: Guid("5b0f3c52-8a4e-4d7b-9f0e-2c6d1a7e4b93")]

[assembly: AssemblyVersion("12.0.3.36")]
