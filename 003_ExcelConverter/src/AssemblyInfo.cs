using System.Reflection;

[assembly: AssemblyTitle("TelnoTor")]
[assembly: AssemblyDescription("Encrypts and Decrypts Excel (*.xlsx, *.xlsm, *.xlsb and *.xls) files using passwords.")]
[assembly: AssemblyProduct("TelnoTor")]
[assembly: AssemblyCompany("ALVAVEX software GmbH")]
[assembly: AssemblyCopyright(AssemblyMain.Copyright)]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: AssemblyVersion(AssemblyMain.Version)]
[assembly: AssemblyFileVersion(AssemblyMain.Version)]	
