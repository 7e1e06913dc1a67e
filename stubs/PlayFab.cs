// Stand-in for the PlayFab client SDK, the game's server. Accounts are kept in memory for the run:
// a login gets one PlayFabId per login id, NewlyCreated the first time. Cloud script calls succeed
// with no FunctionResult unless a test queued one; a test may make the next call fail.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            // Here the report is only the message. The real SDK's report also names the API call
            // and the error details.
            return ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
        static readonly Queue<object> functionResults = new Queue<object>();
        static string failNext;
        static string loggedIn;

        /// <summary>
        /// Kept for tests: every cloud script call made, in order.
        /// </summary>
        public static readonly List<ExecuteCloudScriptRequest> cloudScriptCalls = new List<ExecuteCloudScriptRequest>();

        public static void FailNextCall(string message)
        {
            failNext = message;
        }

        public static void QueueFunctionResult(object functionResult)
        {
            functionResults.Enqueue(functionResult);
        }

        internal static void ResetState()
        {
            accounts.Clear();
            functionResults.Clear();
            cloudScriptCalls.Clear();
            failNext = null;
            loggedIn = null;
        }

        static bool Fails(Action<PlayFabError> errorCallback, string error)
        {
            if (failNext != null)
            {
                error = failNext;
                failNext = null;
            }
            if (error == null)
                return false;
            errorCallback?.Invoke(new PlayFabError { ErrorMessage = error });
            return true;
        }

        static void Login(string loginId, bool createAccount, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            bool known = loginId != null && accounts.ContainsKey(loginId);
            string error = string.IsNullOrEmpty(loginId) ? "Invalid input parameters" : (!known && !createAccount ? "User not found" : null);
            if (Fails(errorCallback, error))
                return;
            if (!known)
                accounts[loginId] = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
            loggedIn = accounts[loginId];
            resultCallback?.Invoke(new LoginResult { PlayFabId = loggedIn, NewlyCreated = !known });
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Login(request.CustomId, request.CreateAccount, resultCallback, errorCallback);
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Here the auth code itself is the account key, so the same code always reaches the
            // same account. Real PlayFab trades each single-use code with Google and matches the
            // Google account.
            Login(request.ServerAuthCode, request.CreateAccount, resultCallback, errorCallback);
        }

        public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string error = loggedIn == null ? "Must be logged in to call this method" : (string.IsNullOrEmpty(request.ServerAuthCode) ? "Invalid input parameters" : null);
            if (Fails(errorCallback, error))
                return;
            accounts[request.ServerAuthCode] = loggedIn;
            resultCallback?.Invoke(new LinkGoogleAccountResult());
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (Fails(errorCallback, loggedIn == null ? "Must be logged in to call this method" : null))
                return;
            Debug.Log("PlayFab: cloud script " + request.FunctionName);
            cloudScriptCalls.Add(request);
            // No script runs here. The result is whatever a test queued, or null. Real PlayFab
            // runs the named function on the server.
            object functionResult = functionResults.Count > 0 ? functionResults.Dequeue() : null;
            resultCallback?.Invoke(new ExecuteCloudScriptResult { FunctionName = request.FunctionName, FunctionResult = functionResult });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool CreateAccount;
    }

    public class LoginWithGoogleAccountRequest
    {
        public string ServerAuthCode;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class LinkGoogleAccountRequest
    {
        public string ServerAuthCode;
    }

    public class LinkGoogleAccountResult
    {
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public object FunctionResult;
    }
}

namespace PlayFab.PlayStreamModels
{
    // Named by the game's PlayStream models only to compile.
    public enum MetricUnit
    {
    }
}
