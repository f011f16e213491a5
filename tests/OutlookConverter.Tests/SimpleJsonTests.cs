using System;
using SimpleJSON;
using Xunit;

namespace OutlookConverter.Tests
{
    /// <summary>
    /// The SimpleJSON parser that the sendEmail settings rest on: values, escapes, and broken text
    /// that must fail rather than give a half-read mail.
    /// </summary>
    public class SimpleJsonTests
    {
        [Fact]
        public void ParseReadsValuesAndEscapesAndRejectsBrokenText()
        {
            var node = JSON.Parse("{ \"a\": { \"b\": [1, 2.5, true, null, \"x\\\"y\\u00e9\\n\"] }, \"c\": -3e2 }");

            var b = node["a"]["b"].AsArray;
            Assert.Equal(5, b.Count);
            Assert.Equal(1, b[0].AsInt);
            Assert.Equal(2.5, b[1].AsDouble);
            Assert.True(b[2].AsBool);
            Assert.Equal(JSONNodeType.NullValue, b[3].Tag);
            Assert.Equal("x\"y\u00e9\n", (string)b[4]);
            Assert.Equal(-300, node["c"].AsInt);

            Assert.Throws<FormatException>(() => JSON.Parse("{ \"a\": 1"));
            Assert.Throws<FormatException>(() => JSON.Parse("{ \"a\" 1 }"));
            Assert.Throws<FormatException>(() => JSON.Parse("[1,]"));
            Assert.Throws<FormatException>(() => JSON.Parse("{} x"));
        }
    }
}
