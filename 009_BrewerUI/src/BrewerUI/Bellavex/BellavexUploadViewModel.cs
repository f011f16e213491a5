/*
 * The upload window's state: the share code that the user typed, the codes that the service has
 * refused (each with its message, shown as the code's error), and whether a session is open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;

namespace BrewerUI.Bellavex
{
    public class BellavexUploadViewModel : ViewModelBase, IDataErrorInfo
    {
        private readonly Dictionary<string, string> KnownInvalidCodes = new Dictionary<string, string>();
        private string InternalCodeText;
        private bool InternalValidSesion;

        public BellavexUploadViewModel(Lazy<string> BellavexAddress, Dispatcher Dispatcher)
        {
            this.BellavexAddress = BellavexAddress;
            this.Dispatcher = Dispatcher;
        }

        /// <summary>
        /// The service's address, looked up (or its fallback) on the first read.
        /// </summary>
        public Lazy<string> BellavexAddress { get; }

        /// <summary>
        /// The window's dispatcher, for what must run on its thread.
        /// </summary>
        public Dispatcher Dispatcher { get; }

        public string CodeText
        {
            get => InternalCodeText;
            set { InternalCodeText = value; OnPropertyChanged(); }
        }

        public bool ValidSesion
        {
            get => InternalValidSesion;
            set { InternalValidSesion = value; OnPropertyChanged(); }
        }

        public void AddKnownInvalidCode(string Code, string Message)
        {
            KnownInvalidCodes[Code ?? ""] = Message;
        }

        public string Error => this[nameof(CodeText)];

        public string this[string Column] =>
            Column == nameof(CodeText) && KnownInvalidCodes.TryGetValue(CodeText ?? "", out string Message) ? Message : null;
    }
}
