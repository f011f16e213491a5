/*
 * Declares a contract for handlers of HttpListener requests, plus a seven-member letter code
 * enumeration.
 */
#pragma warning disable CS1591

namespace App.PrintService
{
    interface IListenerHandler
    {
        string GetLabel();
        void HandleRequest(System.Net.HttpListenerContext context);

    }
    enum LetterCode
    {
        /// <summary>
        /// Numbering starts at 1, so a default LetterCode value of 0 matches no named member.
        /// </summary>
        AlphaUpper = 1,
        AlphaLower = 2,
        BetaUpper = 3,
        BetaLower = 4,
        GammaUpper = 5,
        GammaLower = 6,
        Delta = 7,
    }


}
