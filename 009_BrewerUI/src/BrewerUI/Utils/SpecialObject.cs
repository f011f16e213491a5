/*
 * Two interfaces: one flags an object as special, the other exposes a read-only integer N.
 */
using System.Windows;

namespace BrewerUI.Utils
{
    public interface ISpecialObject
    {
        bool IsSpecial { get; set; }
    }

    public interface ISpecialObjectSkipN
    {
        int N { get; }
    }
}
