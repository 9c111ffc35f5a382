/*
 * Internal factory contract behind the native client: it builds the platform configuration,
 * creates the token client and loads player stats.
 */
using System;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Interface over all of the Impl objects of the Native PlayGames Android client.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Turns the plugin-level PlayGamesClientConfiguration into the PInvoke
        /// PlatformConfiguration.
        /// </summary>
        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        /// <summary>
        /// Creates an implementation of TokenClient for the current 
        /// platform so we have access to the server auth code, OpenID
        /// ID token, email address, etc.
        /// reset indicates whether to clear previously-saved
        /// authorization info during authorization or keep it. We should
        /// clear it when the developer explicitly requests it but not
        /// otherwise to avoid excessive password prompts.
        /// </summary>
        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// Takes a raw pointer to an API client and answers through the callback with a status code
        /// plus the stats.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, BasicApi.PlayerStats> callback);
    }
}
