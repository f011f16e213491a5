/*
 * An e-invoice alias pairs a display name with an EInvoiceFormat under a generated Id, which is a
 * StringTable prefix followed by either a new GUID or a caller's id. Name and Format are read and
 * written by string key through SetField and GetField. Both methods accept only two keys and throw
 * AccessViolationException for any other key.
 */
using System;
using App.Strings;

namespace AddinRibbon.BrewerSettings
{
    public class EInvoiceAlias : Alvavex.Wrappers.BrewerApi.ArrayBase
    {
        public string Id { get; private set; }
        public string Name { get; private set; }
        public Interfaces.EInvoiceFormat Format { get; private set; }


        public EInvoiceAlias() 
        {
            // Every alias built without an explicit id gets a unique GUID-based id, and the
            // two-argument constructor chains here to get one too.
            this.Id = StringTable.GetString851()  + Guid.NewGuid().ToString();

		}

        public EInvoiceAlias(string Id, string Name, Interfaces.EInvoiceFormat Format)
        {
            this.Id = StringTable.GetString851() + Id;
            this.Name = Name;
            this.Format = Format;
        }

        public EInvoiceAlias(string Name, Interfaces.EInvoiceFormat Format) : this()
        {
            this.Name = Name;
            this.Format = Format;
        }

        internal override void SetField(string index, string value)
        {
            if(index == StringTable.GetString812())
			{
                this.Name = value;

			} else if( index == StringTable.GetString467()) {

               
                // Parsing ignores case, so "xrechnung302" yields XRechnung302; text that names no
                // member raises an exception carrying the rejected value.
                if (Enum.TryParse(value, true, out Interfaces.EInvoiceFormat format))
                {
                    this.Format = format;
                } else {
					throw new Exception(StringTable.GetString852() + value);
				}

			} else {
                throw new AccessViolationException();
			}
		}

        internal override string GetField(string index)
        {
			if (index == StringTable.GetString812())
			{
				return this.Name;

			}
			else if (index == StringTable.GetString467())
			{
				// The enum member name is returned, so the same text fed back through SetField
				// parses to the same format.
				return this.Format.ToString();
			}
			else
			{
				throw new AccessViolationException();
			}
		}


    }
}
