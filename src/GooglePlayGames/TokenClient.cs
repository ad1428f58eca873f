/*
 * Declares a progress-report delegate and a token client whose email can be read directly or
 * through a status callback.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);

    internal interface TokenClient
    {
        string GetEmail();

        void GetEmail(Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
