/*
 * Supplies enum member text through the DescriptionAttribute contract, but works it out again on
 * every read. It passes the stored key and enum type to a new LocalizeConverter, so
 * EnumUtils.GetEnumDescription receives the converted text.
 */
using System;

namespace BrewerUI.Localize
{
    /* To be used for models.
    * See https://stackoverflow.com/questions/1415140/can-my-enums-have-friendly-names
    */
    public class LocalizedDescription : System.ComponentModel.DescriptionAttribute
    {
        private readonly string Key;
        private readonly Type Enum;

        public LocalizedDescription(string EnumKey, Type EnumType)
        {
            this.Key = EnumKey;
            this.Enum = EnumType;
        }

        public override string Description
        {
            get
            {
                return (string)new LocalizeConverter().Convert(this.Key, this.Enum, null, null);
            }
        }
    }
}
