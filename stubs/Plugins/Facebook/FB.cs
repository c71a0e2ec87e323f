// Stand-in for the Facebook SDK: Init calls back at once; nobody ever logs in; log-in, share, invite (a frame later, as its dialog) and API calls answer as cancelled. No server is contacted.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	/// <summary>
	/// Only GET exists in this stub, whereas the SDK's HttpMethod also has POST and DELETE.
	/// </summary>
	public enum HttpMethod { GET }

	public interface IResult
	{
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	class CancelledResult : ILoginResult, IShareResult, IGraphResult, IAppInviteResult
	{
		/// <summary>
		/// Every call in this stub gets this fixed cancelled result.
		/// </summary>
		public string RawResult { get { return "{\"cancelled\":true}"; } }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return false; } }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Answer(callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Answer(callback);
		}

		public static void LogOut()
		{
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Answer(callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Answer(callback);
		}

		static void Answer<T>(FacebookDelegate<T> callback) where T : IResult
		{
			if (callback != null)
				callback((T)(IResult)new CancelledResult());
		}

		public static class Mobile
		{
			// the invite dialog answers on a later frame
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				Dialogs.Later(() => Answer(callback));
			}
		}
	}

	class Dialogs : UnityEngine.MonoBehaviour
	{
		static readonly List<Action> answers = new List<Action>();
		static Dialogs runner;

		internal static void Later(Action answer)
		{
			if (runner == null)
			{
				var go = new UnityEngine.GameObject("FacebookDialogs");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Dialogs>();
			}
			answers.Add(answer);
		}

		void Update()
		{
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action answer in due)
				answer();
		}
	}
}
