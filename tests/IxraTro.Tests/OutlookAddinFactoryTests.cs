using IxraTro;
using Microsoft.Office.Interop.Outlook;
using Xunit;

public class OutlookAddinFactoryTests
{
    [Fact]
    public void Build_NormalizesEachItemKind()
    {
        var Sender = new AddressEntry { Name = "Ann Lee", Address = "ann@example.com" };
        var Mail = new MailItem { Subject = "Mail", Sender = Sender, SenderName = "Ann Lee", SenderEmailAddress = "ann@example.com", BodyFormat = OlBodyFormat.olFormatHTML };
        var Meeting = new MeetingItem { Subject = "Meeting", SenderName = "Bob Ray", SenderEmailAddress = "bob@example.com" };
        var Appointment = new AppointmentItem { Subject = "Appointment", OrganizerEntry = new AddressEntry { Name = "Cy Dee", Address = "cy@example.com" } };

        IOutlookItem FromMail = OutlookAddinFactory.Build(Mail);
        IOutlookItem FromMeeting = OutlookAddinFactory.Build(Meeting);
        IOutlookItem FromAppointment = OutlookAddinFactory.Build(Appointment);

        Assert.IsType<MailItemWrapper>(FromMail);
        Assert.Same(Sender, FromMail.Sender);
        Assert.Equal(OlBodyFormat.olFormatHTML, FromMail.BodyFormat);
        Assert.IsType<MeetingItemWrapper>(FromMeeting);
        Assert.Null(FromMeeting.Sender);
        Assert.Equal("bob@example.com", FromMeeting.SenderEmailAddress);
        Assert.Equal(OlBodyFormat.olFormatPlain, FromMeeting.BodyFormat);
        Assert.IsType<AppointmentItemWrapper>(FromAppointment);
        Assert.Equal("Cy Dee", FromAppointment.SenderName);
        Assert.Equal("cy@example.com", FromAppointment.SenderEmailAddress);
        Assert.Equal(OlBodyFormat.olFormatPlain, FromAppointment.BodyFormat);
        Assert.Null(OutlookAddinFactory.Build(new AppointmentItem()).SenderName);
    }

    [Fact]
    public void Build_ReturnsNull_ForOtherObjects()
    {
        Assert.Null(OutlookAddinFactory.Build("not an item"));
        Assert.Null(OutlookAddinFactory.Build(null));
    }
}
