/*
 * Declares an internal token client. It has getters for the email, auth code and id token, and
 * setters for what to request, the web client id, the account name, OAuth scopes and popup hiding.
 * It also has FetchTokens, silent or not, which reports an int to its callback, a request for
 * another server auth code, and sign-out.
 */
using System;
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames {
  internal interface TokenClient {
    string GetEmail();
    string GetAuthCode();
    string GetIdToken();
    void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback);
    void Signout();
    void SetRequestAuthCode(bool flag, bool forceRefresh);
    void SetRequestEmail(bool flag);
    void SetRequestIdToken(bool flag);
    void SetWebClientId(string webClientId);
    void SetAccountName(string accountName);
    void AddOauthScopes(params string[] scopes);
    void SetHidePopups(bool flag);
    void FetchTokens(bool silent, System.Action<int> callback);
  }
}
