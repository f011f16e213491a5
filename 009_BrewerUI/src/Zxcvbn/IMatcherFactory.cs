/*
 * Builds the password matchers from a sequence of user input strings.
 */
using System.Collections.Generic;
using Zxcvbn.Matcher;

namespace Zxcvbn
{
    public interface IMatcherFactory
    {
        IEnumerable<IMatcher> CreateMatchers(IEnumerable<string> userInputs);
    }
}
