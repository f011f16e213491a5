using System;

namespace BrewerUI.Utils
{
    /// <summary>
    /// Thrown by DependencyHandler when no PDF version satisfies all the rules of a profile.
    /// </summary>
    public class VersionException : Exception
    {
    }
}
