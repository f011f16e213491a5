/*
 * One letter in the job list: its file, its stage and the print and shipping options that the
 * tiles edit. New jobs take their options from the saved settings. The setters may run on
 * thread-pool threads (the headers change all jobs in parallel); WPF marshals the notifications.
 */
using System;
using Alvavex.Wrappers;

namespace FensaTo.UI
{
    public class JobData : ViewModelBase
    {
        public JobData(string FilePath)
        {
            var Settings = SettingsManager.Instance.Settings;
            this.FilePath = FilePath;
            envelope = Settings.Envelope;
            grammage = Settings.Grammage;
            duplex = Settings.Duplex;
            color = Settings.Color;
            certified = Settings.Certified;
            priority = Settings.Priority;
            receiptNotification = Settings.ReceiptNotification;
            deliveryAttempts = Settings.DeliveryAttempts;
            printDate = Settings.PrintDate;
            description = Settings.Description;
        }

        public string FilePath { get; }
        public string Name => System.IO.Path.GetFileName(FilePath);

        private JobState state = JobState.AwaitingPDFACheck;
        public JobState State { get => state; set => Set(ref state, value, nameof(State)); }

        private VellatixPrinterSettings.Envelope envelope;
        public VellatixPrinterSettings.Envelope Envelope { get => envelope; set => Set(ref envelope, value, nameof(Envelope)); }

        private VellatixPrinterSettings.Grammage grammage;
        public VellatixPrinterSettings.Grammage Grammage { get => grammage; set => Set(ref grammage, value, nameof(Grammage)); }

        private bool duplex;
        public bool Duplex { get => duplex; set => Set(ref duplex, value, nameof(Duplex)); }

        private bool color;
        public bool Color { get => color; set => Set(ref color, value, nameof(Color)); }

        private VellatixPrinterSettings.Certified certified;
        public VellatixPrinterSettings.Certified Certified { get => certified; set => Set(ref certified, value, nameof(Certified)); }

        private VellatixPrinterSettings.Priority priority;
        public VellatixPrinterSettings.Priority Priority { get => priority; set => Set(ref priority, value, nameof(Priority)); }

        private VellatixPrinterSettings.ReceiptNotification receiptNotification;
        public VellatixPrinterSettings.ReceiptNotification ReceiptNotification { get => receiptNotification; set => Set(ref receiptNotification, value, nameof(ReceiptNotification)); }

        private int deliveryAttempts;
        public int DeliveryAttempts { get => deliveryAttempts; set => Set(ref deliveryAttempts, value, nameof(DeliveryAttempts)); }

        private DateTime printDate;
        public DateTime PrintDate { get => printDate; set => Set(ref printDate, value, nameof(PrintDate)); }

        private string description;
        public string Description { get => description; set => Set(ref description, value, nameof(Description)); }

        private void Set<T>(ref T Field, T Value, string Name)
        {
            Field = Value;
            OnPropertyChanged(Name);
        }
    }
}
