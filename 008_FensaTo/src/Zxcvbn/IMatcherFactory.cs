/*
 * Contract that turns a sequence of user input strings into a set of password matchers.
 */
namespace Zxcvbn
{
    using System.Collections.Generic;

    using Zxcvbn.Matcher;

    public interface IMatcherFactory
    {
        IEnumerable<IMatcher> CreateMatchers(IEnumerable<string> userInputs);
    }
}
