// Stands in for the PlayFab service: the client models.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public enum UserDataPermission { Private, Public }

	public class LoginWithCustomIDRequest
	{
		public string CustomId;
		public bool CreateAccount;
	}

	/// <summary>
	/// Only the id and the session ticket are modelled here, whereas the service's LoginResult also
	/// carries further fields, such as NewlyCreated.
	/// </summary>
	public class LoginResult
	{
		public string PlayFabId, SessionTicket;
	}

	public class GetTitleDataRequest
	{
		public List<string> Keys;
	}

	public class GetTitleDataResult
	{
		public Dictionary<string, string> Data;
	}

	public class PlayerProfileViewConstraints
	{
		public bool ShowDisplayName, ShowLocations, ShowAvatarUrl;
	}

	public class GetPlayerProfileRequest
	{
		public string PlayFabId;
		public PlayerProfileViewConstraints ProfileConstraints;
	}

	public class GetPlayerProfileResult
	{
		public PlayerProfileModel PlayerProfile;
	}

	public class LocationModel
	{
		public string CountryCode;
	}

	public class PlayerProfileModel
	{
		public string PlayerId, DisplayName, AvatarUrl;
		public DateTime? Created;
		public List<LocationModel> Locations;
	}

	public class GetUserDataRequest
	{
		public string PlayFabId;
	}

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
	}

	public class UserDataRecord
	{
		public string Value;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
		public UserDataPermission? Permission;
	}

	public class UpdateUserDataResult { }

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult
	{
		public string DisplayName;
	}

	public class StatisticUpdate
	{
		public string StatisticName;
		public int Value;
	}

	public class UpdatePlayerStatisticsRequest
	{
		public List<StatisticUpdate> Statistics;
	}

	public class UpdatePlayerStatisticsResult { }

	public class GetLeaderboardRequest
	{
		public string StatisticName;
		public int? MaxResultsCount;
		public PlayerProfileViewConstraints ProfileConstraints;
	}

	public class GetLeaderboardResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId, DisplayName;
		public int StatValue, Position;
		public PlayerProfileModel Profile;
	}

	public class GetLeaderboardAroundPlayerRequest
	{
		public string PlayFabId, StatisticName;
		public int? MaxResultsCount;
	}

	public class GetLeaderboardAroundPlayerResult
	{
		public List<PlayerLeaderboardEntry> Leaderboard;
	}

	public class WriteTitleEventRequest
	{
		public string EventName;
	}

	public class WriteEventResponse
	{
		public string EventId;
	}

	public class GetContentDownloadUrlRequest
	{
		public string Key, HttpMethod;
		public bool? ThruCDN;
	}

	public class GetContentDownloadUrlResult
	{
		public string URL;
	}
}
