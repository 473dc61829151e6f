/*
 * Signature for reporting progress on an identifier, with a boolean answer delivered by callback.
 */
using System;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
                                          System.Action<bool> callback);
}
