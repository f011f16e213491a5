using System.Collections.Generic;
namespace Zxcvbn.Matcher
{
    /// <summary>
    /// Implementations may return an empty sequence when nothing matches.
    /// </summary>
    public interface IMatcher
    {
        /// <summary>
        /// returns a list of Matches
        /// </summary>
        IEnumerable<Match> MatchPassword(string password);
    }
}
