// Stand-in for the maker's sign-in services (Facebook, AVFacebookUnity, AVTwitterUnity, AVGameCenterUnity): nobody is signed in; written from their callers in src/.
using System;
using System.Collections;
using UnityEngine;

public class AVFacebookFriend
{
	public string Name;
	public int Score;
	public Texture2D ProfilePicture;
}

public static class Facebook
{
	public static bool IsLoggedIn() { return false; }
	public static bool IsAvailableOnPlatform() { return false; }
	public static void SignIn() { Debug.Log("Facebook: sign-in is unavailable"); }
	public static void Post(string message, bool withImage) { Debug.Log("Facebook: not signed in, nothing posted"); }
	public static void RequestMissionSetComplete(int missionSet) { }

	public static class Scores
	{
		public static void PostNewScore(int score) { }
		public static void RequestScores() { }
		public static bool HasFriends() { return false; }
		public static AVFacebookFriend GetUser() { return null; }
		public static AVFacebookFriend[] GetSortedFriendList() { return new AVFacebookFriend[0]; }
	}

	public static class Achievements
	{
		public static void AddAchievementToBatch(object achievement) { }
		public static void SendAchievementBatch() { }
	}
}

public class AVFacebookUnity
{
	public static readonly AVFacebookUnity Instance = new AVFacebookUnity();

	public Action FriendStatRetrieved;
	public Action OnFacebookPageLiked;
	public Action OnFacebookPageNotLiked;

	public void Login() { Debug.Log("Facebook: sign-in is unavailable"); }
	public void LikeFacebookPage() { Debug.Log("Facebook: not signed in, page not liked"); }
	public void GetUserHasLikedPage() { }
	public bool HasRecievedFacebookReward() { return false; }
	public IEnumerator DownloadProfileImage(AVFacebookFriend friend) { yield break; }
}

public class AVTwitterUnity
{
	public static readonly AVTwitterUnity Instance = new AVTwitterUnity();

	public bool FollowUser(string user, Action<string> onFollowed)
	{
		Debug.Log("Twitter: not signed in, not following " + user);
		return false;
	}

	public bool PostMessage(string message, string url, string[] hashtags, Action onPosted = null)
	{
		Debug.Log("Twitter: not signed in, nothing posted");
		return false;
	}
}

public static class AVGameCenterUnity
{
	public static void ShowLeaderboards() { }
}
