using System.Collections.Generic;
using System.IO;
using System.Text;
using HtmlAgilityPack;
using IxraTro;
using Xunit;

// The engine stand-in is reached through one process-wide kernel32 shim: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class CustomizeHTMLTests
{
    private static string WriteFile(string Html, Encoding Encoding)
    {
        string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".htm");
        File.WriteAllText(Path, Html, Encoding);
        return Path;
    }

    [Fact]
    public void FixHtml_RewritesSavedMail()
    {
        string Path = WriteFile(
            "<html><head><meta http-equiv=Content-Type content=\"text/html; charset=iso-8859-1\"></head>\n" +
            "<body><p><b>From:</b> <span>Jörg Müller</span></p>\n" +
            "<p><b>To:</b> <span>Ann Lee; Bob Ray</span></p>\n" +
            "<p><b>Cc:</b> <span>Cy Dee</span></p>\n" +
            "<p>Grüße</p>\n" +
            "<table width=\"100%\" style=\"width:100% ;border:none\"><tr>" +
            "<td style=\"width:40.0%\">left</td><td style=\"width:20.0%\"> </td><td style=\"width:40.0%\">right</td></tr></table>\n" +
            "</body></html>", Encoding.GetEncoding("iso-8859-1"));
        var Sender = new MailAddress(MailAddress.AddressType.Sender, "jm@example.com", "Jörg Müller");
        var Recipients = new List<MailAddress>
        {
            new MailAddress(MailAddress.AddressType.Recipient, "ann@example.com", "Ann Lee"),
            new MailAddress(MailAddress.AddressType.Recipient, "bob@example.com", "Bob Ray"),
            new MailAddress(MailAddress.AddressType.CC, "cy@example.com", "Cy Dee"),
        };

        CustomizeHTML.FixHtml(Path, Sender, Recipients);

        string Result = File.ReadAllText(Path, new UTF8Encoding(false, true));
        Assert.Contains("charset=UTF-8", Result);
        Assert.Contains("<p>Grüße</p>", Result);
        Assert.Contains("J&#246;rg M&#252;ller &lt;<a href=\"mailto:jm@example.com\">jm@example.com</a>&gt;", Result);
        Assert.Contains("Ann Lee &lt;<a href=\"mailto:ann@example.com\">ann@example.com</a>&gt;, Bob Ray &lt;", Result);
        Assert.Contains("Cy Dee &lt;<a href=\"mailto:cy@example.com\">cy@example.com</a>&gt;", Result);
        Assert.Contains("style=\"border:none;mso-cellspacing:0\"", Result);
        Assert.Contains("<td style=\"width:40.0%;width: 200px;\">left</td><td style=\"width:20.0%\"></td><td style=\"width:40.0%;width: 200px\">right</td>", Result);
        Assert.Contains("mso-page-orientation:landscape;'></body>", Result);
    }

    [Fact]
    public void FixHtml_ReadsQuotedMetaCharset()
    {
        string Path = WriteFile("<html><head><meta charset=\"iso-8859-1\"></head><body><p>Grüße</p></body></html>", Encoding.GetEncoding("iso-8859-1"));

        CustomizeHTML.FixHtml(Path, null, new List<MailAddress>());

        Assert.Contains("<p>Grüße</p>", File.ReadAllText(Path, new UTF8Encoding(false, true)));
    }

    [Fact]
    public void FixHtml_KeepsRecipientSpan_WhenOneNameIsMissing()
    {
        string Path = WriteFile("<html><body><span>Ann Lee</span></body></html>", Encoding.UTF8);
        var Recipients = new List<MailAddress>
        {
            new MailAddress(MailAddress.AddressType.Recipient, "ann@example.com", "Ann Lee"),
            new MailAddress(MailAddress.AddressType.Recipient, "bob@example.com", "Bob Ray"),
        };

        CustomizeHTML.FixHtml(Path, null, Recipients);

        Assert.Contains("<span>Ann Lee</span>", File.ReadAllText(Path));
    }

    [Fact]
    public void FixHtml_LeavesFile_WhenCharsetIsUnknown()
    {
        const string Html = "<html><head><meta http-equiv=Content-Type content=\"text/html; charset=no-such-charset\"></head><body></body></html>";
        string Path = WriteFile(Html, Encoding.ASCII);

        CustomizeHTML.FixHtml(Path, null, new List<MailAddress>());

        Assert.Equal(Html, File.ReadAllText(Path));
    }

    [Fact]
    public void RemoveInvalidMsoLevelText_DropsDeclarations()
    {
        var Document = new HtmlDocument();
        Document.LoadHtml(
            "<style>p.a{mso-level-text:\"x:\";color:red}</style>" +
            "<p id=a style='mso-list:l0;mso-level-text:\"x:\";color:red'></p>" +
            "<p id=b style='mso-level-text:\"x:\"'></p>");

        CustomizeHTML.RemoveInvalidMsoLevelText(Document);

        Assert.Equal("p.a{color:red}", Document.DocumentNode.SelectSingleNode("//style").InnerHtml);
        Assert.Equal("mso-list:l0;color:red", Document.GetElementbyId("a").GetAttributeValue("style", null));
        Assert.Null(Document.GetElementbyId("b").Attributes["style"]);
    }
}
