/*
 * Contract for the outcome of an API call, which exposes its Status through getStatus.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.Native.Cwrapper;
using Types = GooglePlayGames.Native.Cwrapper.Types;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus ();
    }
}
