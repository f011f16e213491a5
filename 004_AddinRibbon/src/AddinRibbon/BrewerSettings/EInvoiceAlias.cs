using AddinRibbon.Interfaces;
using Alvavex.Wrappers.BrewerApi;
using ValbeVio.Properties;
using System;

namespace AddinRibbon.BrewerSettings
{
    /// <summary>
    /// EInvoice alias that can be associated with an eInvoice-File
    /// </summary>
    public class EInvoiceAlias : ArrayBase
    {
        public string Id { get; private set; }
        public string Name { get; private set; }
        public EInvoiceFormat Format { get; private set; } = EInvoiceFormat.Undefined;

        public EInvoiceAlias()
        {
            // Each alias made this way gets a new identifier: the resource prefix followed by a
            // fresh GUID, so two aliases never share an Id.
            Id = Resources.EInvoiceAlias_IDPrefix + Guid.NewGuid().ToString();
        }

        /// <summary>
        /// c'tor of EInvoiceAlias
        /// </summary>
        /// <param name="Id">Identifier that will be used for the alias</param>
        /// <param name="Name">Human readable name</param>
        /// <param name="Format">Format of the referenced eInvoice-File</param>
        public EInvoiceAlias(string Id, string Name, EInvoiceFormat Format)
        {
            // Callers pass the bare identifier; the prefix is always prepended here, so an Id that
            // already carries the prefix would carry it twice.
            this.Id = Resources.EInvoiceAlias_IDPrefix + Id;
            this.Name = Name;
            this.Format = Format;
        }

        /// <summary>
        /// Alias-c'tor
        /// </summary>
        /// <param name="Name">Human readable name</param>
        /// <param name="Format">Format of the referenced eInvoice-File</param>
        public EInvoiceAlias(string Name, EInvoiceFormat Format) : this()
        {
            this.Name = Name;
            this.Format = Format;
        }

        /// <summary>
        /// Only Name and Format can be set by element name; Id is never set here. Any other name
        /// throws AccessViolationException.
        /// </summary>
        internal override void setElement(string name, string value)
        {
            switch (name)
            {
                case Names.Name:
                    Name = value;
                    break;
                case Names.Format:
                    // The enum name is matched case-insensitively. Text that is not a format name
                    // throws instead of leaving Format at its old value.
                    if (Enum.TryParse(value, true, out EInvoiceFormat Format))
                    {
                        this.Format = Format;
                    }
                    else
                    {
                        throw new Exception(Resources.EInvoiceAlias_InternalEntryFormatNotValidText + value);
                    }
                    break;
                default:
                    throw new AccessViolationException();
            }
        }

        /// <summary>
        /// This accepts the same element names as setElement, and any other name throws the same
        /// way.
        /// </summary>
        internal override string getElement(string name)
        {
            switch (name)
            {
                case Names.Name:
                    return Name;
                case Names.Format:
                    return Format.ToString();
                default:
                    throw new AccessViolationException();
            }
        }
    }
}
