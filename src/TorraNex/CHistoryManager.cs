/*
 * Keeps the saved list of finished-game statistics and persists it through a file system agent
 * under indexed keys. Construction loads the list at once; if loading fails, the error is logged
 * and the agent is reset. Finished games go through AddToHistoryAndAdjustAccumitiveTimePlayed,
 * which spots a replay by difficulty, size, seed and image category, keeps the better-scoring
 * entry, and caps each difficulty-and-size group. GenerateTestData builds synthetic finished games
 * and feeds them through that same path and into a separate app-statistics store.
 */
namespace TorraNex {
	using System;
	using System.Linq;
	using System.Collections.Generic;

	using TorraNex.Android_Platform;

	// internally stores CGameStatistic in an arranged way

	public class CHistoryManager {

		IFileSystemAgent _fsa;
		/// <summary>
		/// Cap on entries kept per difficulty and board size combination.
		/// </summary>
		const int MAX_STATS_PER_CATEGORY = 50;
		/// <summary>
		/// A replay started within this many minutes of the earlier game ending adds that game's
		/// play time.
		/// </summary>
		const int MIN_MINUTES_FOR_ELAPSED_TIME_SETTING = 10;

		public List<CGameStaticstic> GameStatistics = new List<CGameStaticstic>();

		public CHistoryManager(IFileSystemAgent FileSystemAgent) {
			this._fsa = FileSystemAgent;
			this.Load();
		}

		const string KEY_PREFIX = "HistMan.";
		const string KEY_COUNT = KEY_PREFIX + "C";
		const string KEY_TEMPLATE = KEY_PREFIX + "{0}.";

		/// <summary>
		/// Writes the count, then each entry under "HistMan.{i}."; Load reads only as many entries
		/// as the count says.
		/// </summary>
		public void Save() {
			this._fsa.PutInt(KEY_COUNT, this.GameStatistics.Count());
			for (int i = 0; i < this.GameStatistics.Count; i++) {
				var sNodeKey = String.Format(KEY_TEMPLATE, i);
				this.GameStatistics[i].Save(sNodeKey, this._fsa);
			}
			this._fsa.Save();
		}

		/// <summary>
		/// The list is replaced up front, so after an exception it keeps only the entries read
		/// before the failure, while the agent itself is reset.
		/// </summary>
		public void Load() {
			int iNoOfEntries;

			try {
				this.GameStatistics = new List<CGameStaticstic>();
				iNoOfEntries = this._fsa.GetInt(KEY_COUNT, 0);
				for (int i = 0; i < iNoOfEntries; i++) {
					this.GameStatistics.Add(new CGameStaticstic(String.Format(KEY_TEMPLATE, i), this._fsa));
				}
			} catch (Exception e) {
				CCommon.LogError("CHistoryManager.Load()", e, false);
				this._fsa.Reset();
			}
		}

		/// <summary>
		/// Draws one image ID from the game's category to stand as the first locked image.
		/// </summary>
		int getRandomImageID(CRandom rnd, CGameParameters gp) {
			return Android_Platform.CImageCategories.GetRandomImageIDs(rnd, 1, 1, gp.ImageCategory, gp.IsIncludeEasterEggImages)[0];
		}

		/// <summary>
		/// GenerateNonRandomDataSet uses seed 0 so that the same data set is produced every time.
		/// </summary>
		public void GenerateTestData(CSpecials.enSpecial Special) {
			var cat_values = this.ToArray<CGameParameters.enImageCategory>();
			CRandom rnd;
			if (CSpecials.enSpecial.GenerateNonRandomDataSet == Special) {
				rnd = new CRandom(0);
			} else {
				rnd = new CRandom();
			}

			int howMany;
			int ptsExtra;
			int[] sizes;

			// ptsExtra of −1 lowers the upper bound passed for strikes and checks by one.
			// ClearAllHistory sets howMany to 0, so nothing is generated and the lists are only
			// cleared and saved.
			switch (Special) {
				case CSpecials.enSpecial.AddTenRandomEasyWins:
				case CSpecials.enSpecial.AddTenRandomMediumWins:
				case CSpecials.enSpecial.AddTenRandomHardWins:
				case CSpecials.enSpecial.AddTenRandomLudicrousWins:
					howMany = 10;
					ptsExtra = -1;
					sizes = new int[] { 3, 4, 5 };
					break;
				case CSpecials.enSpecial.AddOneRandomEasyWin:
				case CSpecials.enSpecial.AddOneRandomMediumWin:
				case CSpecials.enSpecial.AddOneRandomHardWin:
				case CSpecials.enSpecial.AddOneRandomLudicrousWin:
					howMany = 1;
					ptsExtra = -1;
					sizes = new int[] { 3, 4, 5 };
					break;
				case CSpecials.enSpecial.ForVideo:
					howMany = 10;
					ptsExtra = -1;
					sizes = new int[] { 3 };
					break;
				case CSpecials.enSpecial.ClearAllHistory:
					howMany = 0;
					ptsExtra = 0;
					sizes = new int[] { 3 };
					break;
				default:
					howMany = CHistoryManager.MAX_STATS_PER_CATEGORY;
					ptsExtra = 0;
					sizes = new int[] { 3 };
					break;
			}

			CGameParameters.enDifficulty[] diff_values;
			switch (Special) {
				case CSpecials.enSpecial.AddTenRandomEasyWins:
				case CSpecials.enSpecial.AddOneRandomEasyWin:
				case CSpecials.enSpecial.ForVideo:
					diff_values = new CGameParameters.enDifficulty[] { CGameParameters.enDifficulty.Easy };
					break;
				case CSpecials.enSpecial.AddTenRandomMediumWins:
				case CSpecials.enSpecial.AddOneRandomMediumWin:
					diff_values = new CGameParameters.enDifficulty[] { CGameParameters.enDifficulty.Medium };
					break;
				case CSpecials.enSpecial.AddTenRandomHardWins:
				case CSpecials.enSpecial.AddOneRandomHardWin:
					diff_values = new CGameParameters.enDifficulty[] { CGameParameters.enDifficulty.Hard };
					break;
				case CSpecials.enSpecial.AddTenRandomLudicrousWins:
				case CSpecials.enSpecial.AddOneRandomLudicrousWin:
					diff_values = new CGameParameters.enDifficulty[] { CGameParameters.enDifficulty.Ludicrous };
					break;
				default:
					diff_values = this.ToArray<CGameParameters.enDifficulty>();
					break;
			}

			var appStaticstic = new CAppStaticstic(new CFileSystem(CCommon.APP_STATISTICS_FILE, true));
			// Both the history and the app statistics start empty for these two cases; the other
			// cases add to the existing data.
			if ((CSpecials.enSpecial.ClearAllHistory == Special) || (CSpecials.enSpecial.GenerateNonRandomDataSet == Special)) {
				this.GameStatistics.Clear();
				appStaticstic.Clear();
			}

			foreach (CGameParameters.enDifficulty d in diff_values) {
				foreach (int size in sizes) {
					for (int i = 0; i < howMany; i++) {
						int iGameSeed = (int)rnd.Next(0, 10000000);
						CGameParameters.enImageCategory cat = cat_values[rnd.Next(0, cat_values.Length)];
						// Only Ludicrous games get a non-Standard category, which is found by
						// drawing again until the draw is not Standard.
						if (d != CGameParameters.enDifficulty.Ludicrous) {
							cat = CGameParameters.enImageCategory.Standard;
						} else {
							while (cat == CGameParameters.enImageCategory.Standard) {
								cat = cat_values[rnd.Next(0, cat_values.Length)];
							}
						}
						var gp = new CGameParameters(iGameSeed, d, size, size, cat, false, false, false);
						var ds = new CGameStaticstic(gp);
						ds.FirstLockedImageID = this.getRandomImageID(rnd, gp);

						// Start times are random within a single fixed year, and each game lasts a
						// random number of minutes taken from the 45 to 56 range.
						int year = 2012;
						int month = (int)rnd.Next(1, 13);
						int mday = (int)rnd.Next(1, 29);
						int hs = (int)rnd.Next(1, 13);
						int ms = (int)rnd.Next(0, 60);
						int ss = (int)rnd.Next(0, 60);
						ds.GameStarted = new DateTime(year, month, mday, hs, ms, ss);

						ds.GameEnded = ds.GameStarted.AddMinutes(rnd.Next(45, 56));
						ds.AccumitiveTimePlayed = ds.GameEnded - ds.GameStarted;

						ds.NoOfStrikes = (int)rnd.Next(0, gp.MaxNumberOfStrikes + 1 + ptsExtra);

						if (gp.Difficulty == CGameParameters.enDifficulty.Easy) {
							ds.NoOfTotalChecks = 1;
						} else {
							ds.NoOfTotalChecks = (int)rnd.Next(1, gp.MaxNumberOfChecks + 1 + ptsExtra);
						}

						// Every lockable image is locked, so each generated game is a completed
						// board.
						ds.NoOfImagesLockedByPlayer = ds.MaxNumberOfImagesThatCanBeLocked;

						// MarkGameAsEnded stamps GameEnded with the current time and sets the
						// final status, so the synthetic end time is saved and restored around the
						// call.
						var saved_time = ds.GameEnded;
						ds.MarkGameAsEnded();
						ds.GameEnded = saved_time;

						// Passes false so that nothing is saved per game; history and app
						// statistics are each saved once at the end.
						this.AddToHistoryAndAdjustAccumitiveTimePlayed(ds, false);
						appStaticstic.UpdateStaticstics(ds);
					}
				}
			}
			this.Save();
			appStaticstic.Save();
		}

		/// <summary>
		/// All values of an enum type as an array.
		/// </summary>
		T[] ToArray<T>() {
			return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
		}

		/// <summary>
		/// Returns the first entry matching difficulty, both sizes, seed and image category, or
		/// null if there is none.
		/// </summary>
		public CGameStaticstic GetGameHistory(CGameParameters GameParameters) {
			var stats = this.GameStatistics.Where(x =>
				(x.GameParameters.Difficulty == GameParameters.Difficulty) &&
				(x.GameParameters.XSize == GameParameters.XSize) &&
				(x.GameParameters.YSize == GameParameters.YSize) &&
				(x.GameParameters.GameSeed == GameParameters.GameSeed) &&
				(x.GameParameters.ImageCategory == GameParameters.ImageCategory)
			).ToArray();
			if (stats.Count() > 0) {
				return stats[0];
			}

			return null;
		}

		/// <summary>
		/// Example: a history of 120 s with a new game of 90 s started 5 minutes after the earlier
		/// one ended gives 210 s; a 15-minute gap gives 90 s. A negative gap also counts as under
		/// the limit.
		/// </summary>
		public static TimeSpan CalculateReplayTimeSpan(CGameStaticstic GameStatsticToAdd, CGameStaticstic History) {
			// We want to set 
			//		GameStatsticToAdd.AccumitiveTimePlayed 
			// (where it is greater than History.AccumitiveTimePlayed) to the 
			// time that we know that the game has run.
			// PROBLEM: if the player left the game for half an hour (perhaps after failing) then this would look rather foolish.
			// If the difference between History.GameEnded and GameStatsticToAdd.GameStarted is less than 10 minutes then we can safely assume
			// that the player has not been doing something else. History.GameEnded cannot be DateTime.MinValue as we must have a history 
			// because this is a replay.
			TimeSpan tsDelta = GameStatsticToAdd.GameStarted.Subtract(History.GameEnded);
			if (tsDelta.CompareTo(new TimeSpan(0, 0, CHistoryManager.MIN_MINUTES_FOR_ELAPSED_TIME_SETTING, 0)) < 0) {
				return GameStatsticToAdd.AccumitiveTimePlayed + History.AccumitiveTimePlayed;
			}
			return GameStatsticToAdd.AccumitiveTimePlayed;
		}

		/// <summary>
		/// The replay time is adjusted before scores are compared, and since ScoreTotal includes a
		/// time-based bonus, a longer combined time can lower the new score. A tie keeps the old
		/// entry.
		/// </summary>
		public void AddToHistoryAndAdjustAccumitiveTimePlayed(CGameStaticstic GameStatsticToAdd, bool IsToSave = true) {
			var gp = GameStatsticToAdd.GameParameters;
			bool bAdd = true;

			var History = this.GetGameHistory(gp);
			// We can simply manage SetAppSettingsBool(), KEY_IS_REPLAY, CGame.IsGameAReplay if we know that
			// this is where games are added (i.e. the only place).
			bool isReplay = (null != History);
			GameStatsticToAdd.IsGameAReplay = isReplay;
			if (isReplay) {
				// Set GameStatsticToAdd.AccumitiveTimePlayed to the correct value.
				GameStatsticToAdd.AccumitiveTimePlayed = CHistoryManager.CalculateReplayTimeSpan(GameStatsticToAdd, History);

				if (History.ScoreTotal < GameStatsticToAdd.ScoreTotal) {
					this.GameStatistics.Remove(History);
				} else {
					bAdd = false;
				}
			}
			if (bAdd) {
				this.GameStatistics.Add(GameStatsticToAdd);
				// Ranks the group by score, highest first, then by shorter play time, then by most
				// recent end. When the group exceeds the cap, only the entry at index 50 is
				// removed; each call adds just one entry.
				var arr = (from x in this.GameStatistics
						   where ((x.GameParameters.Difficulty == gp.Difficulty) &&
								  (x.GameParameters.XSize == gp.XSize) &&
								  (x.GameParameters.YSize == gp.YSize))
						   orderby x.ScoreTotal descending, x.AccumitiveTimePlayed, x.GameEnded descending
						   select x).ToArray();
				if (arr.Count() > CHistoryManager.MAX_STATS_PER_CATEGORY) {
					this.GameStatistics.Remove(arr[CHistoryManager.MAX_STATS_PER_CATEGORY]);
				}

				if (IsToSave) {
					this.Save();
				}

			}
		}

	}
}
