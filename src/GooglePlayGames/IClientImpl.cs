/*
 * Internal platform hook that builds the platform configuration and a per-player token client, and
 * fetches player stats asynchronously through a status-and-stats callback.
 */
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(
            IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
