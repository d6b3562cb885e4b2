using System.Reflection;
using System.Runtime.InteropServices;

// 程序集信息，AboutBox 与 Application.ProductName 读取
[assembly: AssemblyTitle("DcmPrintServer")]
[assembly: AssemblyProduct("DcmPrintServer")]
[assembly: AssemblyCopyright("Copyright ©")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
