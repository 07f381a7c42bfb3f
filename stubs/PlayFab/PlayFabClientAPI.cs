// Stands in for the PlayFab service: the client API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
	public enum PlayFabErrorCode { NotAuthenticated, AccountNotFound }

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public string GenerateErrorReport() { return Error + ": " + ErrorMessage; }
	}

	/// <summary>
	/// Each call is answered at once and its callback runs on the next frame. All but the login fail
	/// (NotAuthenticated) with nobody logged in.
	/// </summary>
	public static class PlayFabClientAPI
	{
		public static void ForgetAllCredentials() { PlayFabStore.LoggedIn = null; }

		/// <summary>
		/// Every call in this stub ignores customData, whereas the PlayFab SDK hands it back on the
		/// result and error objects.
		/// </summary>
		public static void LoginWithCustomID(LoginWithCustomIDRequest request,
			Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				PlayFabStore.Player player = PlayFabStore.Players.Find(known => known.CustomId == request.CustomId);
				if (player == null && !request.CreateAccount)
					throw new FailedCall(PlayFabErrorCode.AccountNotFound, "No account for " + request.CustomId);
				if (player == null)
					player = PlayFabStore.AddPlayer(NewId(), request.CustomId, null, PlayFabStore.NewPlayerCountry);
				PlayFabStore.LoggedIn = player;
				return new LoginResult { PlayFabId = player.PlayFabId, SessionTicket = NewId() };
			}, resultCallback, errorCallback, false);
		}

		public static void GetTitleData(GetTitleDataRequest request,
			Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				var data = PlayFabStore.TitleData.Where(pair => request.Keys == null || request.Keys.Contains(pair.Key));
				return new GetTitleDataResult { Data = data.ToDictionary(pair => pair.Key, pair => pair.Value) };
			}, resultCallback, errorCallback);
		}

		public static void GetPlayerProfile(GetPlayerProfileRequest request,
			Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			// ProfileConstraints is ignored, so every profile field is always filled in, whereas
			// PlayFab returns only the fields that the constraints allow.
			Answer(() => new GetPlayerProfileResult { PlayerProfile = Profile(FindPlayer(request.PlayFabId)) }, resultCallback, errorCallback);
		}

		public static void GetUserPublisherData(GetUserDataRequest request,
			Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				var data = FindPlayer(request.PlayFabId).PublisherData;
				return new GetUserDataResult { Data = data.ToDictionary(pair => pair.Key, pair => new UserDataRecord { Value = pair.Value }) };
			}, resultCallback, errorCallback);
		}

		/// <summary>
		/// request.Permission is ignored, and every key goes into the one dictionary that
		/// GetUserPublisherData returns whole.
		/// </summary>
		public static void UpdateUserPublisherData(UpdateUserDataRequest request,
			Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Change(() =>
			{
				if (request.Data == null) return;
				foreach (var pair in request.Data) PlayFabStore.LoggedIn.PublisherData[pair.Key] = pair.Value;
			}, resultCallback, errorCallback);
		}

		/// <summary>
		/// Any name is stored as given, without the service's checks on the name, such as its
		/// length limit.
		/// </summary>
		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request,
			Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				PlayFabStore.LoggedIn.DisplayName = request.DisplayName;
				return new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName };
			}, resultCallback, errorCallback);
		}

		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request,
			Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Change(() =>
			{
				if (request.Statistics == null) return;
				foreach (var update in request.Statistics) PlayFabStore.LoggedIn.Statistics[update.StatisticName] = update.Value;
			}, resultCallback, errorCallback);
		}

		public static void GetLeaderboard(GetLeaderboardRequest request,
			Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				var entries = Board(request.StatisticName).Take(request.MaxResultsCount ?? int.MaxValue);
				return new GetLeaderboardResult { Leaderboard = entries.ToList() };
			}, resultCallback, errorCallback);
		}

		/// <summary>
		/// MaxResultsCount is not used here, whereas PlayFab returns up to that many rows around
		/// the player.
		/// </summary>
		public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request,
			Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				string playFabId = request.PlayFabId ?? PlayFabStore.LoggedIn.PlayFabId;
				var entries = Board(request.StatisticName).Where(entry => entry.PlayFabId == playFabId);
				return new GetLeaderboardAroundPlayerResult { Leaderboard = entries.ToList() };
			}, resultCallback, errorCallback);
		}

		public static void WriteTitleEvent(WriteTitleEventRequest request,
			Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				var titleEvent = new PlayFabStore.TitleEvent
				{
					EventId = NewId(),
					EventName = request.EventName,
					PlayFabId = PlayFabStore.LoggedIn.PlayFabId,
				};
				PlayFabStore.Events.Add(titleEvent);
				return new WriteEventResponse { EventId = titleEvent.EventId };
			}, resultCallback, errorCallback);
		}

		public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request,
			Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Answer(() =>
			{
				string path = Path.Combine(Path.GetFullPath(PlayFabStore.ContentFolder ?? "."), request.Key ?? "");
				return new GetContentDownloadUrlResult { URL = new Uri(path).AbsoluteUri };
			}, resultCallback, errorCallback);
		}

		class FailedCall : Exception
		{
			public readonly PlayFabErrorCode Code;
			public FailedCall(PlayFabErrorCode code, string message) : base(message) { Code = code; }
		}

		static void Answer<T>(Func<T> answer, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin = true)
		{
			T result;
			try
			{
				if (needsLogin && PlayFabStore.LoggedIn == null)
					throw new FailedCall(PlayFabErrorCode.NotAuthenticated, "Not logged in");
				result = answer();
			}
			catch (FailedCall failure)
			{
				var error = new PlayFabError { Error = failure.Code, ErrorMessage = failure.Message };
				NextFrameReplies.Add(() => errorCallback?.Invoke(error));
				return;
			}
			NextFrameReplies.Add(() => resultCallback?.Invoke(result));
		}

		static void Change<T>(Action change, Action<T> resultCallback, Action<PlayFabError> errorCallback) where T : new()
		{
			Answer(() =>
			{
				change();
				return new T();
			}, resultCallback, errorCallback);
		}

		static string NewId() { return Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(); }

		static PlayFabStore.Player FindPlayer(string playFabId)
		{
			string wanted = playFabId ?? PlayFabStore.LoggedIn.PlayFabId;
			PlayFabStore.Player player = PlayFabStore.Players.Find(known => known.PlayFabId == wanted);
			if (player == null) throw new FailedCall(PlayFabErrorCode.AccountNotFound, "No player " + playFabId);
			return player;
		}

		// Highest first, ties in store order. Around-player keeps its own row only.
		static IEnumerable<PlayerLeaderboardEntry> Board(string statisticName)
		{
			var ranked = PlayFabStore.Players.Where(player => statisticName != null && player.Statistics.ContainsKey(statisticName))
				.OrderByDescending(player => player.Statistics[statisticName]);
			return ranked.Select((player, position) => new PlayerLeaderboardEntry
			{
				PlayFabId = player.PlayFabId,
				DisplayName = player.DisplayName,
				StatValue = player.Statistics[statisticName],
				Position = position,
				Profile = Profile(player),
			});
		}

		static PlayerProfileModel Profile(PlayFabStore.Player player)
		{
			var locations = new List<LocationModel>();
			if (!string.IsNullOrEmpty(player.CountryCode)) locations.Add(new LocationModel { CountryCode = player.CountryCode });
			return new PlayerProfileModel
			{
				PlayerId = player.PlayFabId,
				DisplayName = player.DisplayName,
				AvatarUrl = player.AvatarUrl,
				Created = player.Created,
				Locations = locations,
			};
		}
	}

	/// <summary>Delivers the answers on the next frame, as the service's replies arrive.</summary>
	class NextFrameReplies : UnityEngine.MonoBehaviour
	{
		internal static readonly Queue<Action> pending = new Queue<Action>();
		static NextFrameReplies runner;

		internal static void Add(Action callback)
		{
			if (!runner) runner = new UnityEngine.GameObject("NextFrameReplies").AddComponent<NextFrameReplies>();
			pending.Enqueue(callback);
		}

		void Update()
		{
			for (int count = pending.Count; count > 0; count--) pending.Dequeue()();
		}
	}
}
