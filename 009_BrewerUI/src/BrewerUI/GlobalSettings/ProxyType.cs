/*
 * Proxy protocols for settings. Only HTTP_1_0, SOCKS4A and SOCKS5_HOSTNAME have localized
 * descriptions. Values follow declaration order from 0.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.GlobalSettings
{
    public enum ProxyType
    {
        [LocalizedDescription("SettingsProxyHTTP10", typeof(ProxyType))]
        HTTP_1_0,
        HTTP,
        HTTPS,
        SOCKS4,
        [LocalizedDescription("SettingsProxySOCKS4HOSTNAME", typeof(ProxyType))]
        SOCKS4A,
        SOCKS5,
        [LocalizedDescription("SettingsProxySOCKS5HOSTNAME", typeof(ProxyType))]
        SOCKS5_HOSTNAME
    }
}
