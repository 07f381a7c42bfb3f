// Stands in for the PlayFab service: its in-memory data.
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab.Json;

namespace PlayFab
{
	/// <summary>Starts empty; Load fills it from a JSON file.</summary>
	public static class PlayFabStore
	{
		public class Player
		{
			public string PlayFabId, CustomId, DisplayName, CountryCode, AvatarUrl;
			public DateTime Created = DateTime.UtcNow;
			public Dictionary<string, int> Statistics = new Dictionary<string, int>();
			public Dictionary<string, string> PublisherData = new Dictionary<string, string>();
		}

		public class TitleEvent
		{
			public string EventId, EventName, PlayFabId;
		}

		class DataFile
		{
			public string NewPlayerCountry;
			public Dictionary<string, string> TitleData = new Dictionary<string, string>();
			public List<Player> Players = new List<Player>();
		}

		public static readonly List<Player> Players = new List<Player>();
		public static readonly Dictionary<string, string> TitleData = new Dictionary<string, string>();
		public static readonly List<TitleEvent> Events = new List<TitleEvent>();
		public static string NewPlayerCountry, ContentFolder;
		public static Player LoggedIn;

		public static void Reset()
		{
			Players.Clear();
			TitleData.Clear();
			Events.Clear();
			NewPlayerCountry = null;
			ContentFolder = null;
			LoggedIn = null;
			NextFrameReplies.pending.Clear();
		}

		public static Player AddPlayer(string playFabId, string customId, string displayName = null, string countryCode = null)
		{
			var player = new Player { PlayFabId = playFabId, CustomId = customId, DisplayName = displayName, CountryCode = countryCode };
			Players.Add(player);
			return player;
		}

		/// <summary>Empties the store, then fills it from the file; ContentFolder is the file's folder.</summary>
		public static void Load(string jsonPath)
		{
			Reset();
			DataFile dataFile = PlayFabSimpleJson.DeserializeObject<DataFile>(File.ReadAllText(jsonPath));
			ContentFolder = Path.GetDirectoryName(Path.GetFullPath(jsonPath));
			NewPlayerCountry = dataFile.NewPlayerCountry;
			foreach (var pair in dataFile.TitleData) TitleData[pair.Key] = pair.Value;
			Players.AddRange(dataFile.Players);
		}
	}
}
