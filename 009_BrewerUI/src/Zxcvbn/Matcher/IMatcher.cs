/*
 * One matching strategy: takes a password and returns the Match results found in it.
 */
using System.Collections.Generic;

namespace Zxcvbn.Matcher
{
    public interface IMatcher
    {
        IEnumerable<Match> MatchPassword(string password);
    }
}
