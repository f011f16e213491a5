internal class AssemblyMain
{
    public const string Copyright = "Copyright © 2020 ALVAVEX software GmbH";
    public const string Version = "3.8.0.0";
}
