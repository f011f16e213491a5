/*
 * An empty marker attribute with no members. With no AttributeUsage given, it can be applied to
 * any target.
 */
using System;

namespace Alvavex.Wrappers
{
    public class EnabledInGermany : Attribute
    {
    }
}
