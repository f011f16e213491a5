/*
 * Names three login modes: Normal, SSO, and Both.
 */
namespace FensaTo.Utils
{
    public enum LoginMode
    {
        Normal,
        SSO,
        Both
    }
}
