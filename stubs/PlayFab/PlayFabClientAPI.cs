// Stands in for the PlayFab service: the client API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab.ClientModels;
using Fail = System.Action<PlayFab.PlayFabError>;
using C = PlayFab.PlayFabErrorCode;
using S = PlayFab.PlayFabStore;

namespace PlayFab;

public enum PlayFabErrorCode { NotAuthenticated, AccountNotFound }

public class PlayFabError
{
    public PlayFabErrorCode Error; public string ErrorMessage;
    public string GenerateErrorReport() => Error + ": " + ErrorMessage;
}

/// <summary>Each call is answered at once and its callback runs on the next frame. All but the login fail (NotAuthenticated) with nobody logged in.</summary>
public static class PlayFabClientAPI
{
    public static void ForgetAllCredentials() => S.LoggedIn = null;

    public static void LoginWithCustomID(LoginWithCustomIDRequest r, Action<LoginResult> ok, Fail fail, object customData = null) => Run(() =>
    {
        S.Player p = S.Players.Find(x => x.CustomId == r.CustomId);
        if (p == null && !r.CreateAccount) throw new Error(C.AccountNotFound, "No account for " + r.CustomId);
        S.LoggedIn = p ??= S.AddPlayer(NewId(), r.CustomId, null, S.NewPlayerCountry);
        return new LoginResult { PlayFabId = p.PlayFabId, SessionTicket = NewId() };
    }, ok, fail, false);

    public static void GetTitleData(GetTitleDataRequest r, Action<GetTitleDataResult> ok, Fail fail, object customData = null) =>
        Run(() => new GetTitleDataResult { Data = S.TitleData.Where(kv => r.Keys?.Contains(kv.Key) ?? true).ToDictionary() }, ok, fail);

    public static void GetPlayerProfile(GetPlayerProfileRequest r, Action<GetPlayerProfileResult> ok, Fail fail, object customData = null) =>
        Run(() => new GetPlayerProfileResult { PlayerProfile = Profile(Need(r.PlayFabId)) }, ok, fail);

    public static void GetUserPublisherData(GetUserDataRequest r, Action<GetUserDataResult> ok, Fail fail, object customData = null) =>
        Run(() => new GetUserDataResult { Data = Need(r.PlayFabId).PublisherData.ToDictionary(kv => kv.Key, kv => new UserDataRecord { Value = kv.Value }) }, ok, fail);

    public static void UpdateUserPublisherData(UpdateUserDataRequest r, Action<UpdateUserDataResult> ok, Fail fail, object customData = null) =>
        Do(() => { foreach (var kv in r.Data ?? new()) S.LoggedIn.PublisherData[kv.Key] = kv.Value; }, ok, fail);

    public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest r, Action<UpdateUserTitleDisplayNameResult> ok, Fail fail, object customData = null) =>
        Run(() => new UpdateUserTitleDisplayNameResult { DisplayName = S.LoggedIn.DisplayName = r.DisplayName }, ok, fail);

    public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest r, Action<UpdatePlayerStatisticsResult> ok, Fail fail, object customData = null) =>
        Do(() => r.Statistics?.ForEach(s => S.LoggedIn.Statistics[s.StatisticName] = s.Value), ok, fail);

    public static void GetLeaderboard(GetLeaderboardRequest r, Action<GetLeaderboardResult> ok, Fail fail, object customData = null) =>
        Run(() => new GetLeaderboardResult { Leaderboard = Board(r.StatisticName).Take(r.MaxResultsCount ?? int.MaxValue).ToList() }, ok, fail);

    public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest r, Action<GetLeaderboardAroundPlayerResult> ok, Fail fail, object customData = null) =>
        Run(() => new GetLeaderboardAroundPlayerResult { Leaderboard = Board(r.StatisticName).Where(e => e.PlayFabId == (r.PlayFabId ?? S.LoggedIn.PlayFabId)).ToList() }, ok, fail);

    public static void WriteTitleEvent(WriteTitleEventRequest r, Action<WriteEventResponse> ok, Fail fail, object customData = null) => Run(() =>
    {
        S.Events.Add(new S.TitleEvent { EventId = NewId(), EventName = r.EventName, PlayFabId = S.LoggedIn.PlayFabId });
        return new WriteEventResponse { EventId = S.Events[^1].EventId };
    }, ok, fail);

    public static void GetContentDownloadUrl(GetContentDownloadUrlRequest r, Action<GetContentDownloadUrlResult> ok, Fail fail, object customData = null) =>
        Run(() => new GetContentDownloadUrlResult { URL = new Uri(Path.Combine(Path.GetFullPath(S.ContentFolder ?? "."), r.Key ?? "")).AbsoluteUri }, ok, fail);

    class Error(C code, string text) : Exception(text) { public C Code = code; }

    static void Run<T>(Func<T> answer, Action<T> ok, Fail fail, bool needLogin = true)
    {
        T result;
        try { result = needLogin && S.LoggedIn == null ? throw new Error(C.NotAuthenticated, "Not logged in") : answer(); }
        catch (Error e) { PlayFabHttp.Reply(() => fail?.Invoke(new PlayFabError { Error = e.Code, ErrorMessage = e.Message })); return; }
        PlayFabHttp.Reply(() => ok?.Invoke(result));
    }

    static void Do<T>(Action act, Action<T> ok, Fail fail) where T : new() => Run(() => { act(); return new T(); }, ok, fail);

    static string NewId() => Guid.NewGuid().ToString("N")[..16].ToUpperInvariant();

    static S.Player Need(string id) => S.Players.Find(p => p.PlayFabId == (id ?? S.LoggedIn.PlayFabId)) ?? throw new Error(C.AccountNotFound, "No player " + id);

    // Highest first, ties in store order. Around-player keeps its own row only.
    static IEnumerable<PlayerLeaderboardEntry> Board(string stat) => S.Players.Where(p => stat != null && p.Statistics.ContainsKey(stat))
        .OrderByDescending(p => p.Statistics[stat]).Select((p, i) => new PlayerLeaderboardEntry
            { PlayFabId = p.PlayFabId, DisplayName = p.DisplayName, StatValue = p.Statistics[stat], Position = i, Profile = Profile(p) });

    static PlayerProfileModel Profile(S.Player p) => new()
    {
        PlayerId = p.PlayFabId, DisplayName = p.DisplayName, AvatarUrl = p.AvatarUrl, Created = p.Created,
        Locations = string.IsNullOrEmpty(p.CountryCode) ? [] : [new LocationModel { CountryCode = p.CountryCode }]
    };
}

/// <summary>Delivers the answers on the next frame, as the service's replies arrive.</summary>
public class PlayFabHttp : UnityEngine.MonoBehaviour
{
    internal static readonly Queue<Action> Replies = new();
    static PlayFabHttp runner;

    internal static void Reply(Action callback)
    {
        if (!runner) runner = new UnityEngine.GameObject("PlayFabHttp").AddComponent<PlayFabHttp>();
        Replies.Enqueue(callback);
    }

    void Update()
    {
        for (int n = Replies.Count; n > 0; n--) Replies.Dequeue()();
    }
}
