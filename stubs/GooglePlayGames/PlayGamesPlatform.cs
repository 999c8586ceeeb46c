// Stand-in for the parts of the Google Play Games plugin that are not in src/: the platform signs
// its local user in at once and prints each report it is given; nothing reaches a games service.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
		bool signedIn;

		public static PlayGamesPlatform Activate() {
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser {
			get { return this; }
		}
		public bool authenticated {
			get { return signedIn; }
		}
		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			Console.WriteLine("PlayGames: signed in");
			callback?.Invoke(true);
		}
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Console.WriteLine("PlayGames: ReportProgress " + achievementID + " " + progress);
			callback?.Invoke(true);
		}
		public void ReportScore(long score, string board, Action<bool> callback) {
			Console.WriteLine("PlayGames: ReportScore " + score + " " + board);
			callback?.Invoke(true);
		}
		public void ShowLeaderboardUI(string leaderboardId) {
			Console.WriteLine("PlayGames: ShowLeaderboardUI " + leaderboardId);
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public interface OnStateLoadedListener {
	}

	public interface AppStateClient {
		void LoadState(int slot, OnStateLoadedListener listener);
		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation {
	}

	public class TurnBasedMatch {
	}
}

namespace GooglePlayGames.OurUtils {
	public static class Misc {
		public static T CheckNotNull<T>(T value) {
			if (value == null) {
				throw new ArgumentNullException();
			}
			return value;
		}
	}
}
