/*
 * Tracks one game's progress and scoring: strikes, checks, images locked, status, start and end
 * times, and accumulated play time, which it turns into a score, a time-based bonus and a rating.
 * Reset begins a fresh running game. The game clock is a background worker that notifies once a
 * second, and stopping it folds the elapsed span into AccumitiveTimePlayed, which the bonus reads.
 * MarkGameAsEnded stops the clock and then picks the final status. Save and Load write and read
 * every field under a caller-supplied key prefix through a bundle agent, and Load also replaces
 * GameParameters.
 */
namespace TorraNex {
	using System;
	using System.Linq;

	using Android.App;
	using Android.Content;
	using Android.Graphics;

	using TorraNex.Android_Platform;

	public class CGameStaticstic : IBundleClient {

		/// <summary>
		/// Sentinel for FirstLockedImageID while no image has been locked, and the default used
		/// when the stored index is missing on Load.
		/// </summary>
		public const int NOT_ASSIGNED = -1;
		
		public enum enGameStatus {
			Running,
			EndedStrikeOut,
			EndedNonPerfectWin,
			EndedExceptionalScore
		};

		public delegate void EngineGameStatusChangedHandler(object sender, enGameStatus Status);
		public event EngineGameStatusChangedHandler GameStatusChanged;
		protected void On_GameStatusChanged(enGameStatus Status) {
			if (GameStatusChanged != null) GameStatusChanged(this, Status);
		}
		enGameStatus _gameStatus;

		public delegate void GameClockTickedHander(object sender, TimeSpan Elapsed);
		public event GameClockTickedHander GameClockTicked;
		protected void On_GameClockTicked(TimeSpan Elapsed) {
			if (GameClockTicked != null) GameClockTicked(this, Elapsed);
		}


		public bool IsWin { get { return enGameStatus.EndedExceptionalScore == GameStatus || enGameStatus.EndedNonPerfectWin == GameStatus; } }
		public bool IsGameOver { get { return enGameStatus.EndedExceptionalScore == GameStatus || enGameStatus.EndedNonPerfectWin == GameStatus || enGameStatus.EndedStrikeOut == GameStatus; } }
		/// <summary>
		/// Plain negation of IsWin, so this is also true while the game is still Running or after a
		/// strike-out.
		/// </summary>
		public bool IsLost { get { return !IsWin; } }

		public bool IsGameAReplay { get; set; }

		public CGameParameters GameParameters { get; private set; }

		/// <summary>
		/// The setter raises GameStatusChanged only on a real change; because Running is the enum's
		/// zero value, the Reset call in the constructor raises no status event.
		/// </summary>
		public enGameStatus GameStatus {
			get { return _gameStatus; }
			set {
				if (_gameStatus != value) {
					_gameStatus = value;
					On_GameStatusChanged(_gameStatus);
				}
			}
		}

		public DateTime GameStarted { get; set; }
		public DateTime GameEnded { get; set; }

		public TimeSpan AccumitiveTimePlayed { get; set; }

		public int GameSeed { get { return GameParameters.GameSeed; } }
		public long GameNumber { get { return GameParameters.GameNumber; } }

		public int NoOfStrikes { get; set; }
		public int NoOfTotalChecks { get; set; }
		/// <summary>
		/// The first check is free. For example, 3 total checks give 2 extra, and 0 or 1 total
		/// checks give 0.
		/// </summary>
		public int NoOfExtraChecks { get { return Math.Max(NoOfTotalChecks - 1, 0); } }

		public int NoOfImagesLockedByPlayer { get; set; }

		public enum enClockState { Running, Stopped };

		public delegate void GameClockStateChangedHandler(object sender, enClockState State);
		public event GameClockStateChangedHandler GameClockStateChanged;
		protected void On_GameClockStateChanged(enClockState State) {
			if (GameClockStateChanged != null) GameClockStateChanged(this, State);
		}

		public int FirstLockedImageID { get; set; }

		public bool IsGameStatusPlaying { get { return enGameStatus.Running == GameStatus; } }

		public int RankOf5 { get { return this.CalcRating(5); } }
		public int ScoreWithoutBonus { get { return this.calcScore(this.NoOfImagesLockedByPlayer, this.NoOfStrikes, this.NoOfExtraChecks, false); } }
		public int ScoreTotal { get { return this.calcScore(this.NoOfImagesLockedByPlayer, this.NoOfStrikes, this.NoOfExtraChecks, true); } }
		public int Bonus { get { return this.BonusPoints(this.GameParameters, this.NoOfStrikes, this.NoOfExtraChecks); } }
		public int MaxBonus { get { return CGameStaticstic.MaxBonusPoints(this.GameParameters); } }

		/// <summary>
		/// Cells that start already filled cannot be locked by the player; for example, 9 cells
		/// with 3 starting images gives 6.
		/// </summary>
		public int MaxNumberOfImagesThatCanBeLocked { get { return GameParameters.NumberOfCells - GameParameters.NoOfStartingImages; } }
		/// <summary>
		/// A perfect result with no strikes and no extra checks, bonus included; the bonus part
		/// still uses this instance's current AccumitiveTimePlayed.
		/// </summary>
		public int MaxScorePossible { get { return this.calcScore(this.MaxNumberOfImagesThatCanBeLocked, 0, 0, true); } }

		public CGameStaticstic(CGameParameters GameParameters) {
			this.GameParameters = GameParameters;
			this.Reset();
		}

		/// <summary>
		/// Reset does not read GameParameters, so it can run before Load assigns them; Load then
		/// overwrites every field Reset set.
		/// </summary>
		public CGameStaticstic(string KeyPrefix, IBundleAgent Bundle) {
			this.Reset();
			this.Load(KeyPrefix, Bundle);
		}

		/// <summary>
		/// Stopping the clock first raises the Stopped event and folds any running span into
		/// AccumitiveTimePlayed before that value is zeroed; GameEnded is left unchanged.
		/// </summary>
		public void Reset() {
			StopGameClock();
			this.GameStatus = enGameStatus.Running;
			this.GameStarted = DateTime.Now;
			this.NoOfStrikes = 0;
			this.NoOfTotalChecks = 0;
			this.NoOfImagesLockedByPlayer = 0;
			this.FirstLockedImageID = CGameStaticstic.NOT_ASSIGNED;
			this.AccumitiveTimePlayed = new TimeSpan(0);
		}

		/// <summary>
		/// Each suffix is appended to the caller's prefix, so several statistics can share one
		/// bundle as long as their prefixes differ.
		/// </summary>
		const string KEY_PREFIX = "GmSt.";
		const string KEY_GAME_PARAMETERS = KEY_PREFIX + "GP.";
		const string KEY_GAME_STARTED = KEY_PREFIX + "GS.";
		const string KEY_GAME_ENDED = KEY_PREFIX + "GE.";
		const string KEY_ACCUMITIVE_TIME_PLAYED = KEY_PREFIX + "ATP.";
		const string KEY_NO_OF_STRIKES = KEY_PREFIX + "ST.";
		const string KEY_NO_OF_CHECKS = KEY_PREFIX + "CK.";
		const string KEY_NO_OF_IMAGES_LOCKED_BY_PLAYER = KEY_PREFIX + "LCK.";
		const string KEY_GAME_STATUS = KEY_PREFIX + "SU.";
		const string KEY_FIRST_LOCKED_IMAGE_INDEX = KEY_PREFIX + "FST.";

		public void Save(string KeyPrefix, IBundleAgent Bundle) {
			this.GameParameters.Save(KeyPrefix + KEY_GAME_PARAMETERS, Bundle);
			Bundle.PutDateTime(KeyPrefix + KEY_GAME_STARTED, this.GameStarted);
			Bundle.PutDateTime(KeyPrefix + KEY_GAME_ENDED, this.GameEnded);
			Bundle.PutLong(KeyPrefix + KEY_ACCUMITIVE_TIME_PLAYED, this.AccumitiveTimePlayed.Ticks);
			Bundle.PutInt(KeyPrefix + KEY_NO_OF_STRIKES, this.NoOfStrikes);
			Bundle.PutInt(KeyPrefix + KEY_NO_OF_CHECKS, this.NoOfTotalChecks);
			Bundle.PutInt(KeyPrefix + KEY_NO_OF_IMAGES_LOCKED_BY_PLAYER, this.NoOfImagesLockedByPlayer);
			Bundle.PutInt(KeyPrefix + KEY_GAME_STATUS, (int)this.GameStatus);

			// The image ID is stored through CImageCategories' storage-index conversion, and Load
			// applies the reverse conversion.
			Bundle.PutInt(KeyPrefix + KEY_FIRST_LOCKED_IMAGE_INDEX, Android_Platform.CImageCategories.ImageIdToStorageIndex(this.FirstLockedImageID));
		}

		public void Load(string KeyPrefix, IBundleAgent Bundle) {
			this.GameParameters = new CGameParameters(KeyPrefix + KEY_GAME_PARAMETERS, Bundle);
			// Missing dates fall back to CAchievementsManager.NO_VALUE.
			this.GameStarted = Bundle.GetDateTime(KeyPrefix + KEY_GAME_STARTED, CAchievementsManager.NO_VALUE);
			this.GameEnded = Bundle.GetDateTime(KeyPrefix + KEY_GAME_ENDED, CAchievementsManager.NO_VALUE);
			this.AccumitiveTimePlayed = new TimeSpan(Bundle.GetLong(KeyPrefix + KEY_ACCUMITIVE_TIME_PLAYED));
			this.NoOfStrikes = Bundle.GetInt(KeyPrefix + KEY_NO_OF_STRIKES);
			this.NoOfTotalChecks = Bundle.GetInt(KeyPrefix + KEY_NO_OF_CHECKS);
			this.NoOfImagesLockedByPlayer = Bundle.GetInt(KeyPrefix + KEY_NO_OF_IMAGES_LOCKED_BY_PLAYER);
			this.GameStatus = (enGameStatus)Bundle.GetInt(KeyPrefix + KEY_GAME_STATUS);

			this.FirstLockedImageID = Android_Platform.CImageCategories.StorageIndexToImageId(Bundle.GetInt(KeyPrefix + KEY_FIRST_LOCKED_IMAGE_INDEX, CGameStaticstic.NOT_ASSIGNED));
		}

		/// <summary>
		/// Shorthand that scores with this instance's own GameParameters.
		/// </summary>
		int calcScore(int iNoOfImagesLockedByPlayer, int iNoOfStrikes, int iNoOfExtraChecks, bool bWithBonus) {
			return this.CalcScore(this.GameParameters, iNoOfImagesLockedByPlayer, iNoOfStrikes, iNoOfExtraChecks, bWithBonus);
		}

		public int CheckCost() {
			// Per-check cost times the extra checks, capped at MaxNumberOfChecks and rounded. For
			// example, a check cost of 75 with 3 total checks gives 2 × 75 = 150.
			return (int)Math.Round(CGameStaticstic.CheckCost(this.GameParameters) * Math.Min(Math.Max(this.NoOfTotalChecks - 1, 0), this.GameParameters.MaxNumberOfChecks));
		}

		const double CELL_VALUE = 100;

		public int CalcScore(CGameStaticstic GameStaticstic, bool bWithBonus) {
			return this.CalcScore(GameStaticstic.GameParameters, GameStaticstic.NoOfImagesLockedByPlayer, GameStaticstic.NoOfStrikes, GameStaticstic.NoOfExtraChecks, bWithBonus);
		}

		/// <summary>
		/// Example with 9 cells, 3 max strikes and 3 max checks: StrikeCost is 225 and CheckCost is
		/// 75. Six locked images give 600; one strike leaves 375; one extra check, when
		/// auto-validate is off, leaves 300. A difficulty factor of 1 keeps 300, and rounding up
		/// keeps 300. Reaching the strike limit, or the check limit when not auto-validating,
		/// zeroes the base score, but the bonus can still be added.
		/// </summary>
		public int CalcScore(CGameParameters GameParameters, int iNoOfImagesLockedByPlayer, int iNoOfStrikes, int iNoOfExtraChecks, bool bWithBonus) {
			double fResult;
			fResult = iNoOfImagesLockedByPlayer * CELL_VALUE;
			double fCellCost = CGameStaticstic.StrikeCost(GameParameters);
			double fCheckPointCost = CGameStaticstic.CheckCost(GameParameters);
			fResult -= fCellCost * Math.Min(iNoOfStrikes, GameParameters.MaxNumberOfStrikes);
			if (!GameParameters.IsAutoValidate) {
				fResult -= fCheckPointCost * Math.Min(iNoOfExtraChecks, GameParameters.MaxNumberOfChecks);
				if (iNoOfExtraChecks >= GameParameters.MaxNumberOfChecks) {
					fResult = 0;
				}
			}
			if (iNoOfStrikes >= GameParameters.MaxNumberOfStrikes) {
				fResult = 0;
			}
			// Scaled by difficulty, clamped at zero and truncated to an integer before rounding up
			// to a multiple of 100.
			fResult = (int)Math.Max((GameParameters.DifficultyFactor * fResult), 0);
			fResult = CGameStaticstic.roundUpTo(fResult);
			if (bWithBonus) {
				fResult += this.BonusPoints(GameParameters, iNoOfStrikes, iNoOfExtraChecks);
			}
			// round to the nearest integer
			return (int)Math.Round(fResult);
		}

		/// <summary>
		/// Spreads 75% of the board's total cell value over the allowed strikes; the Max with 1
		/// avoids division by zero. For example, 9 × 100 × 0.75 / 3 = 225.
		/// </summary>
		public static double StrikeCost(CGameParameters GameParameters) {
			return GameParameters.NumberOfCells * CELL_VALUE * 0.75 / Math.Max(GameParameters.MaxNumberOfStrikes, 1);
		}

		/// <summary>
		/// One check costs the strike cost split over the allowed checks, for example 225 / 3 = 75.
		/// </summary>
		public static double CheckCost(CGameParameters GameParameters) {
			return CGameStaticstic.StrikeCost(GameParameters) / Math.Max(GameParameters.MaxNumberOfChecks, 1);
		}

		public static int MaxBonusPoints(CGameParameters GameParameters) {
			double fResult;
			// Scales a base of 69 by the cell-count and difficulty factors, then rounds up to a
			// multiple of 100; factors of 1 and 1 give 69, which becomes 100.
			fResult = Math.Ceiling(GameParameters.NumberOfCellsFactor * GameParameters.DifficultyFactor * 69);
			return roundUpTo(fResult);
		}

		/// <summary>
		/// Rounds up to the next multiple of 100: 301 becomes 400, 300 stays 300, and 0 stays 0.
		/// </summary>
		static int roundUpTo(double fAmount) {
			return (int)Math.Ceiling(fAmount / CELL_VALUE) * (int)CELL_VALUE;
		}

		// Less than this time earn maximum bonus points
		const int MIN_MAX_BONUS_BEGINS_AT = 35;
		/// <summary>
		/// Scales 35 seconds by the same two factors and rounds up; a product of 1.5 gives 52.5,
		/// which becomes 53.
		/// </summary>
		static int MaxBonusBeginsAtSeconds(CGameParameters gp) {
			double fResult;
			fResult = gp.NumberOfCellsFactor * gp.DifficultyFactor;
			return (int)Math.Ceiling(MIN_MAX_BONUS_BEGINS_AT * fResult);
		}

		/// <summary>
		/// Any strike, or any extra check when not auto-validating, forfeits the bonus. Otherwise
		/// one point is lost per whole second played past the threshold, floored at zero. For
		/// example, a 100 maximum with a 35 s threshold and 60 s played gives 100 − 25 = 75.
		/// </summary>
		public int BonusPoints(CGameParameters GameParameters, int iNoOfStrikes, int iNoOfExtraChecks) {
			if (!GameParameters.IsAutoValidate) {
				if (iNoOfExtraChecks > 0)
					return 0;
			}
			if (iNoOfStrikes > 0)
				return 0;
			int iMaxBonusPoints;
			iMaxBonusPoints = CGameStaticstic.MaxBonusPoints(GameParameters);
			int iSecondsPastMaxBonus;
			iSecondsPastMaxBonus = Math.Max((int)Math.Floor(this.AccumitiveTimePlayed.TotalSeconds) - CGameStaticstic.MaxBonusBeginsAtSeconds(GameParameters), 0);
			return Math.Max(iMaxBonusPoints - iSecondsPastMaxBonus, 0);
		}

		/// <summary>
		/// Splits MaxScorePossible into BestRating equal segments and returns how many segment
		/// boundaries ScoreTotal reaches. For example, a maximum of 1000 with 5 ratings gives
		/// segments of 200, so a score of 450 returns 2 and a score of 1000 or more returns 5.
		/// </summary>
		public int CalcRating(int BestRating) {
			double fMaxScorePossible;
			double fSegment;
			double fAboveSegment;
			int i;

			fMaxScorePossible = this.MaxScorePossible;

			fSegment = fMaxScorePossible / BestRating;

			fAboveSegment = fSegment;

			for (i = 0; i < BestRating; i++) {
				if (this.ScoreTotal < fAboveSegment)
					return i;
				fAboveSegment += fSegment;
			}
			return BestRating;
		}

		/// <summary>
		/// The clock stops before the status changes, so listeners see the final play time. A game
		/// with no strikes and at most one check counts as exceptional before the strike-out test
		/// is reached.
		/// </summary>
		public void MarkGameAsEnded() {
			this.GameEnded = DateTime.Now;
			StopGameClock();
			if ((this.NoOfStrikes == 0) && (this.NoOfTotalChecks <= 1)) {
				this.GameStatus = enGameStatus.EndedExceptionalScore;
			} else if (this.NoOfStrikes == this.GameParameters.MaxNumberOfStrikes) {
				this.GameStatus = enGameStatus.EndedStrikeOut;
			} else {
				this.GameStatus = enGameStatus.EndedNonPerfectWin;
			}
		}

		/// <summary>
		/// The tick worker's presence is the only running flag; it is null whenever the clock is
		/// stopped.
		/// </summary>
		public bool IsClockRunning { get { return null != _tick; } }
		public void StartGameClock(Activity Activity) {
			if (this.IsGameStatusPlaying && !IsClockRunning) {
				this._dtClockStarted = DateTime.Now;
				// MaxValue marks "no tick yet", which StopGameClock checks.
				this._dtClockAtLastTick = DateTime.MaxValue;
				this.resumeGameClock(Activity);
				this.On_GameClockStateChanged(enClockState.Running);
			}
		}

		/// <summary>
		/// Background worker that sleeps one second and then notifies, repeating until it is
		/// cancelled.
		/// </summary>
		class CTick : CBackground {
			public CTick(Activity Activity) : base(Activity, null) {
			}
			public override object DoWork(object Parameter) {
				while (!this.IsCanceled()) {
					CDelay.Sleep(1000);
					this.On_Notify(null);
				}
				return null;
			}
		}

		/// <summary>
		/// The notify handler reads this field to drop ticks that arrive after the clock has been
		/// stopped.
		/// </summary>
		volatile CTick _tick;
		DateTime _dtClockStarted;
		DateTime _dtClockAtLastTick;

		void resumeGameClock(Activity Activity) {
			this._tick = new CTick(Activity);
			this._tick.Notify += new CBackground.NotifyEvent(_tick_Notify);
			this._tick.Start();
		}

		/// <summary>
		/// The worker is unhooked, disposed and cleared before time is accumulated, so
		/// IsClockRunning is already false when the Stopped event fires.
		/// </summary>
		public void StopGameClock() {
			if (this.IsClockRunning) {
				this._tick.Stop();
				this._tick.Notify -= new CBackground.NotifyEvent(_tick_Notify);
				this._tick.Dispose();
				this._tick = null;

				if (this._dtClockAtLastTick == DateTime.MaxValue) {
					// since there was no tick, use now!
					this._dtClockAtLastTick = DateTime.Now;
				}

				// Time is counted up to the last tick, not up to now, so up to a second after the
				// final tick is not added.
				this.AccumitiveTimePlayed += this._dtClockAtLastTick.Subtract(this._dtClockStarted);
				// Rebuilt from its Hours, Minutes and Seconds components, which drops fractions of
				// a second.
				this.AccumitiveTimePlayed = new TimeSpan(this.AccumitiveTimePlayed.Hours, this.AccumitiveTimePlayed.Minutes, this.AccumitiveTimePlayed.Seconds);
				this.On_GameClockStateChanged(enClockState.Stopped);
			}
		}

		/// <summary>
		/// Reports the accumulated time plus the current run, truncated to whole seconds, without
		/// changing AccumitiveTimePlayed; it does record the tick time that StopGameClock later
		/// uses.
		/// </summary>
		void _tick_Notify(CBackground sender, object data) {
			if (!this.IsClockRunning) {
				return;
			}
			this._dtClockAtLastTick = DateTime.Now;
			TimeSpan t;
			t = this._dtClockAtLastTick.Subtract(this._dtClockStarted);
			t += this.AccumitiveTimePlayed;
			this.On_GameClockTicked(new TimeSpan(t.Hours, t.Minutes, t.Seconds));
		}

	}
}
