// Stand-in for Soomla Profile: a sign-in stand-in that never logs in, so no login or contacts ever finish.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
	public enum Provider
	{
	}

	public class UserProfile
	{
		public string ProfileId;

		public JSONObject toJSONObject()
		{
			JSONObject json = new JSONObject();
			json.AddField("profileId", ProfileId);
			return json;
		}
	}

	public class SocialPageData<T>
	{
		public List<T> PageData = new List<T>();
		public bool HasMore;
	}

	public static class ProfileEvents
	{
		public static System.Action<UserProfile, bool, string> OnLoginFinished;
		public static System.Action<Provider, SocialPageData<UserProfile>, string> OnGetContactsFinished;
	}

	public static class SoomlaProfile
	{
		public static void Initialize()
		{
			Debug.Log("SoomlaProfile: initialized, no provider is logged in");
		}

		public static void GetContacts(Provider provider, bool fromStart, string payload)
		{
			// This only logs; no profile event is raised, unlike Soomla, which reports the outcome
			// through ProfileEvents.
			Debug.Log("SoomlaProfile: GetContacts(" + provider + ") failed: not logged in");
		}
	}
}
