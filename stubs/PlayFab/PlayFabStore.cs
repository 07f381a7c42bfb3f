// Stands in for the PlayFab service: its in-memory data.
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab.Json;

namespace PlayFab;

/// <summary>Starts empty; Load fills it from a JSON file.</summary>
public static class PlayFabStore
{
    public class Player
    {
        public string PlayFabId, CustomId, DisplayName, CountryCode, AvatarUrl;
        public DateTime Created = DateTime.UtcNow;
        public Dictionary<string, int> Statistics = new();
        public Dictionary<string, string> PublisherData = new();
    }

    public class TitleEvent { public string EventId, EventName, PlayFabId; }

    class DataFile { public string NewPlayerCountry { get; set; } public Dictionary<string, string> TitleData = new(); public List<Player> Players = new(); }

    public static readonly List<Player> Players = new();
    public static readonly Dictionary<string, string> TitleData = new();
    public static readonly List<TitleEvent> Events = new();
    public static string NewPlayerCountry, ContentFolder;
    public static Player LoggedIn;

    public static void Reset()
    {
        Players.Clear(); TitleData.Clear(); Events.Clear();
        NewPlayerCountry = ContentFolder = null; LoggedIn = null;
        PlayFabHttp.Replies.Clear();
    }

    public static Player AddPlayer(string playFabId, string customId, string displayName = null, string countryCode = null)
    {
        Players.Add(new Player { PlayFabId = playFabId, CustomId = customId, DisplayName = displayName, CountryCode = countryCode });
        return Players[^1];
    }

    /// <summary>Empties the store, then fills it from the file; ContentFolder is the file's folder.</summary>
    public static void Load(string jsonPath)
    {
        Reset();
        DataFile f = PlayFabSimpleJson.DeserializeObject<DataFile>(File.ReadAllText(jsonPath));
        ContentFolder = Path.GetDirectoryName(Path.GetFullPath(jsonPath));
        NewPlayerCountry = f.NewPlayerCountry;
        foreach (var kv in f.TitleData) TitleData[kv.Key] = kv.Value;
        Players.AddRange(f.Players);
    }
}
