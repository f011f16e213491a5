/*
 * Carries one mail's prepared data: where its HTML was written, its subject and addresses, and its
 * attachment summary.
 */
using System.Collections.Generic;

namespace IxraTro
{
    internal class PreparedMailItem
    {
        public string HtmlPath { get; set; }

        public string Subject { get; set; }

        public MailAddress Sender { get; set; }

        /// <summary>
        /// These lists start empty rather than null, so entries can be added directly.
        /// </summary>
        public List<MailAddress> Recipients { get; set; } = new List<MailAddress>();

        public List<string> EmbeddedFiles { get; set; } = new List<string>();

        public List<string> TempFolders { get; set; } = new List<string>();

        public string MailAttachments { get; set; }

        public int AttachmentCount { get; set; }
    }
}
