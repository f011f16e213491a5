/*
 * Web client whose requests time out after Timeout seconds, converted to milliseconds when each
 * request is created.
 */
using System;
using System.Net;

/// <summary>
/// A WebClient subclass that supports a Timeout property.
/// </summary>
public class TimedWebClient : WebClient
{
    internal int Timeout { get; set; }

    protected override WebRequest GetWebRequest(Uri Address)
    {
        WebRequest Result = base.GetWebRequest(Address);
        Result.Timeout = Timeout * 1000;
        return Result;
    }
}
