using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace OutlookConverter.Tests
{
    /// <summary>
    /// Runs the built OutlookConverter.exe as README starts it (under Mono here), because Main ends
    /// the process through Environment.Exit. The Outlook stand-in writes sent or displayed mail
    /// into the folder that OUTLOOK_STANDIN_OUTBOX names.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "OutlookConverterTests", Guid.NewGuid().ToString("N"));
        private string Outbox => Path.Combine(folder, "outbox");

        public ProgramTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private int Run(params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OutlookConverter.exe");
            var arguments = string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""));
            var onMono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(onMono ? "mono" : exe, onMono ? "\"" + exe + "\" " + arguments : arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = folder
            };
            start.EnvironmentVariables["OUTLOOK_STANDIN_OUTBOX"] = Outbox;
            using (var process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        private string WriteFile(string name, string text)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        private string SendEmail(string mailSettings)
        {
            var settings = WriteFile("mail.json", "{ \"MailSettings\": " + mailSettings + " }");
            Assert.Equal(0, Run("--sendEmail", settings));
            return Directory.Exists(Outbox) && Directory.GetFiles(Outbox).Length == 1 ? File.ReadAllText(Directory.GetFiles(Outbox)[0]) : null;
        }

        private static string Base64(string text) => Convert.ToBase64String(Encoding.ASCII.GetBytes(text));

        [Fact]
        public void ConvertSavesContactAsRtf()
        {
            var vcf = WriteFile("erika.vcf", "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Erika Muster\r\nORG:Example GmbH\r\nEMAIL:erika@example.com\r\nEND:VCARD\r\n");
            var rtf = Path.Combine(folder, "erika.rtf");

            Assert.Equal(0, Run(vcf, rtf));

            var text = File.ReadAllText(rtf);
            Assert.StartsWith(@"{\rtf1", text);
            Assert.Contains("Erika Muster", text);
            Assert.Contains("Example GmbH", text);
            Assert.Contains("erika@example.com", text);
        }

        [Fact]
        public void ConvertErrorsGiveExitCodes()
        {
            var notAContact = WriteFile("notes.txt", "just text");

            Assert.Equal(1, Run(notAContact));
            Assert.Equal(2, Run(Path.Combine(folder, "missing.vcf"), Path.Combine(folder, "out.rtf")));
            Assert.Equal(3, Run(notAContact, Path.Combine(folder, "out.rtf")));
            Assert.False(File.Exists(Path.Combine(folder, "out.rtf")));
        }

        [Fact]
        public void SendEmailSendsHtmlMailWithInlineImageAttachmentsAndRecipients()
        {
            var report = WriteFile("report.txt", "quarterly numbers");
            var mail = SendEmail(@"{
                ""HTMLMail"": true, ""MailSendImmediate"": true, ""MailSubject"": ""Report"",
                ""MailText"": ""<p>Hi</p> <img src=\""data:image/png;base64," + Base64("PNGDATA") + @"\"" /> end"",
                ""MailAttachments"": """ + report.Replace(@"\", @"\\") + @""",
                ""MailRecipient"": ""anna@example.com;ben@example.com"", ""MailCCRecipient"": ""carl@example.com"",
                ""MailBCCRecipient"": ""dora@example.com"" }");

            Assert.NotNull(mail);
            Assert.Contains("X-Outlook-Action: Send", mail);
            Assert.Contains("Subject: Report", mail);
            Assert.Contains("To: anna@example.com, ben@example.com", mail);
            Assert.Contains("Cc: carl@example.com", mail);
            Assert.Contains("Bcc: dora@example.com", mail);
            Assert.Contains("Content-Type: text/html", mail);
            Assert.Contains("<p>Hi</p> <img src=\"cid:cibimage1\" /> end", mail);
            Assert.Contains("Content-ID: <cibimage1>", mail);
            Assert.Contains(Base64("PNGDATA"), mail);
            Assert.Equal("PNGDATA", File.ReadAllText(Path.Combine(folder, "1.data")));
            Assert.Contains("filename=\"report.txt\"", mail);
            Assert.Contains(Base64("quarterly numbers"), mail);
        }

        [Fact]
        public void SendEmailWithoutFormatOrSendFlagDisplaysPlainMail()
        {
            // Keys that are absent read as false and as empty text.
            var mail = SendEmail(@"{ ""MailSubject"": ""Hello"", ""MailText"": ""Plain words"", ""MailRecipient"": ""anna@example.com"" }");

            Assert.NotNull(mail);
            Assert.Contains("X-Outlook-Action: Display", mail);
            Assert.Contains("Content-Type: text/plain", mail);
            Assert.Contains("Plain words", mail);
            Assert.DoesNotContain("Cc:", mail);
        }

        [Fact]
        public void SendEmailKeepsImageWithoutBase64ButUsesUpItsNumber()
        {
            var mail = SendEmail(@"{ ""HTMLMail"": true, ""MailSendImmediate"": true,
                ""MailText"": ""<p><img src=\""https://example.com/logo.png\""> <img src=\""data:image/gif;base64," + Base64("GIF") + @"\""></p>"" }");

            Assert.NotNull(mail);
            Assert.Contains("<img src=\"https://example.com/logo.png\"> <img src=\"cid:cibimage2\">", mail);
            Assert.Contains("Content-ID: <cibimage2>", mail);
            Assert.True(File.Exists(Path.Combine(folder, "2.data")));
            Assert.False(File.Exists(Path.Combine(folder, "1.data")));
        }

        [Fact]
        public void SendEmailEmbedsImageAtTheStartOfTheBody()
        {
            var mail = SendEmail(@"{ ""HTMLMail"": true, ""MailSendImmediate"": true,
                ""MailText"": ""<img src=\""data:image/png;base64," + Base64("PNG") + @"\""> text"" }");

            Assert.NotNull(mail);
            Assert.Contains("<img src=\"cid:cibimage1\"> text", mail);
            Assert.Contains("Content-ID: <cibimage1>", mail);
        }

        [Fact]
        public void SendEmailWithBrokenSettingsSendsNothing()
        {
            var settings = WriteFile("mail.json", @"{ ""MailSettings"": { ""MailSendImmediate"": true, ""MailText"": ""unclosed }");

            Assert.Equal(3, Run("--sendEmail", settings));
            Assert.False(Directory.Exists(Outbox) && Directory.GetFiles(Outbox).Length > 0);
        }
    }
}
