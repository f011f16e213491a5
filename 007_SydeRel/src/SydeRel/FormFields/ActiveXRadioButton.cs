using SimpleJSON;
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
namespace SydeRel.FormFields
{
    class ActiveXRadioButton : ActiveXControl
    {
        public const int CheckSideLength = 10;
        public string GroupName { get; }
        public ActiveXRadioButton(OLEFormat OLE, bool Inlined) : base(OLE, Inlined)
        {
            GroupName = OLEObj.GroupName;
            if (string.IsNullOrWhiteSpace(GroupName))
            {
                // A blank group name gets a new GUID, so the button forms a group of its own and
                // never merges with another.
                GroupName = Guid.NewGuid().ToString(); 
            }
            // each radio button may belong to a different group, and it is defined as Group name in VBA
        }

        /// <summary>
        /// Returns an empty list, so this type adds no field here.
        /// </summary>
        public override List<JSONObject> GetPDFRepresentation()
        {
            // do nothing. this is handled in SpellOut, because all buttons in a group must be combined to a single AcroForm field
            return new List<JSONObject>();
        }
    }
}
