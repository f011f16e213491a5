using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AIAddressService;
using FensaTo.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FensaTo.Tests
{
    /// <summary>
    /// Points the client's settings at a file in a temp folder and its address-recognition setting
    /// at the service stand-in, started once on a free port of this machine.
    /// </summary>
    static class TestSetup
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "FensaTo.Tests." + Guid.NewGuid().ToString("N"));
        static readonly AddressService Service;

        static TestSetup()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("FENSATO_SETTINGS", Path.Combine(Folder, "settings.json"));
            var Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            int Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            Listener.Stop();
            string Address = "http://localhost:" + Port + "/";
            Service = new AddressService(Address);
            Service.Start();
            SettingsManager.Instance.Settings.AIServerAddress = Address;
        }

        public static Settings Settings => SettingsManager.Instance.Settings;

        /// <summary>
        /// A one-page letter PDF with the given lines of text.
        /// </summary>
        public static string WriteLetter(string Name, params string[] Lines)
        {
            string Text = "BT /F1 11 Tf 60 760 Td 14 TL " + string.Join(" ", Array.ConvertAll(Lines, L => "(" + L + ") '")) + " ET";
            string[] Objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + Text.Length + " >>\nstream\n" + Text + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var Pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var Offsets = new int[Objects.Length];
            for (int I = 0; I < Objects.Length; I++)
            {
                Offsets[I] = Pdf.Length;
                Pdf.Append(I + 1).Append(" 0 obj\n").Append(Objects[I]).Append("\nendobj\n");
            }
            int Xref = Pdf.Length;
            Pdf.Append("xref\n0 ").Append(Objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int Offset in Offsets) Pdf.Append(Offset.ToString("D10")).Append(" 00000 n \n");
            Pdf.Append("trailer\n<< /Size ").Append(Objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(Xref).Append("\n%%EOF\n");
            string File = Path.Combine(Folder, Name);
            System.IO.File.WriteAllText(File, Pdf.ToString());
            return File;
        }
    }
}
