using System.Linq;
using System.Net;
using System.Net.Http;

using SolleVex.Configuration;

namespace SolleVex.Configuration
{
    /// <summary>
    /// Proxy settings are copied into statics once, when the type is first used; later changes to
    /// the application settings are not seen until ResetProxyValues runs.
    /// </summary>
    public class ProxyConfig
    {
        // proxy information from app settings
        static bool proxyEnabled = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyEnabled;
        static string proxyServerAddress = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyServer;
        static int proxyServerPort = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyPort;
        static string proxyDomain = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyDomain;
        static string proxyUsername = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyUsername;
        static string proxyPassword = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyPassword;

        /// <summary>
        /// This method will reset the proxy settings in this class to the 
        /// values returned in the SolleVex Application Settings.  You should 
        /// only use this dynamically, by calling this method, if you intend to
        /// alter the user settings programmatically during Add-in 
        /// software execution.
        /// </summary>
        static void ResetProxyValues() {
            proxyEnabled = CanvasApplication.Configuration
                    .DefaultCredentialSet.ProxyEnabled;
            proxyServerAddress = CanvasApplication.Configuration
                    .DefaultCredentialSet.ProxyServer;
            proxyServerPort = CanvasApplication.Configuration
                    .DefaultCredentialSet.ProxyPort;
            proxyDomain = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyDomain;
            proxyUsername = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyUsername;
            proxyPassword = CanvasApplication.Configuration
                .DefaultCredentialSet.ProxyPassword;
        }
        /// <summary>
        /// Constructs a NetworkCredential object using the static proxy 
        /// information contained in this class
        /// </summary>
        /// <returns>NetworkCredential object for using with proxy 
        /// configuration</returns>
        public static ICredentials GetNetworkCredentialForProxy()
        {
            // The credential is built from whatever the statics hold at call time, so a refresh
            // must happen before this to pick up new settings.
            return new NetworkCredential(proxyUsername, proxyPassword,
                proxyDomain);
        }

        /// <summary>
        /// Constructs and populates a WebProxy object with proxy 
        /// configuration values.
        /// The WebProxy object will have its credentials set to the 
        /// NetworkCredential object produced by the ProxyConfig 
        /// GetNetworkCredentialForProxy() method.
        /// </summary>
        /// <returns>A WebProxy object initialized with proxy configuration 
        /// values</returns>
        public static WebProxy GetProxy()
        {
            // Throws if the stored server address is not a valid host for WebProxy; it is only
            // reached when the proxy is enabled or when called directly.
            return new WebProxy(
                proxyServerAddress, proxyServerPort)
                {
                    Credentials = GetNetworkCredentialForProxy()
                };
        }

        /// <summary>
        /// Constructs a HttpClientHandler and initializes it with proxy 
        /// configuration values. Will default to an appropriate configuration 
        /// if the Proxy Enabled setting in proxy configuration has been set 
        /// to false indicating that a proxy shouldn't be used.
        /// </summary>
        /// <returns>A HttpClientHandler properly initialized with proxy 
        /// configuration values</returns>
        public static HttpClientHandler GetHttpClientHandler()
        {
            // The statics are refreshed first so every new handler reflects the current user
            // settings, not the values captured at type load.
            ResetProxyValues();

            // With the proxy off, Proxy is null and UseProxy is false; with it on, the proxy
            // credentials go to the proxy alone. The target server gets the current Windows
            // credentials either way.
            return new HttpClientHandler()
            {
                Credentials = CredentialCache.DefaultCredentials,
                Proxy = proxyEnabled ? GetProxy() : null,
                UseProxy = proxyEnabled,
            };
        }
    }
}
