#if PLATFORM_ANDROID
using Android.Content;

#endif

namespace TorraNex
{
    public delegate bool AchievementTester(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object Value = null);

    //*************************************************************
    //**
    //** class CAchievement
    //** ==================
    //**
    //*************************************************************
    public class CAchievement
    {
        public enum enBase { Difficulty, DifficultyEasy, DifficultyMedium, DifficultyHard, DifficultyLudicrous, NumberOfWins, Board3x3, Board4x4, Board5x5, In2ARow, InARow, TimeRecord }

        // Numbered like CGameParameters.enDifficulty: the code casts between them.
        public enum enDifficulty { None = -1, Easy, Medium, Hard, Ludicrous }

        public enum enBoardSize { None, Board3x3, Board4x4, Board5x5 }

        public enum enTrophyDecor { None, Ach2, Ach5, Ach10, Ach25, Ach42, Ach50, Ach75, Ach100, Ach150, Ach200, Ach300, Ach400, Ach500, Ach600, Ach700, Ach800, Ach900, Ach1000 }

        public enum enUnlock { None, Medium, Hard, Ludicrous, Board4x4, Board5x5 }

        private AchievementTester _tester;

        public int ID { get; set; }
        public enBase Base { get; private set; }
        public enDifficulty Difficulty { get; private set; }
        public enBoardSize BoardSize { get; private set; }
        public enTrophyDecor TrophyDecor { get; private set; }
        public enUnlock Unlock { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public int Points { get; private set; }
        public object ParmValue { get; private set; }
        public bool Debug { get; private set; }

        public int XSize { get { return this.BoardSize == enBoardSize.None ? 0 : (int)this.BoardSize + 2; } }
        public int YSize { get { return this.XSize; } }


        //************
        //** .ctor  **
        //************
        public CAchievement(enBase Base, enDifficulty Difficulty, enBoardSize BoardSize, string Title, string Description, int Points, AchievementTester Tester, object ParmValue = null, bool Debug = false, enUnlock Unlock = enUnlock.None)
        {
            this.Base = Base;
            this.Difficulty = Difficulty;
            this.BoardSize = BoardSize;
            this.TrophyDecor = enTrophyDecor.None;
            this.Unlock = Unlock;
            this.Title = Title;
            this.Description = Description;
            this.Points = Points;
            this._tester = Tester;
            this.ParmValue = ParmValue;
            this.Debug = Debug;
        }

        public CAchievement(enBase Base, enDifficulty Difficulty, string Title, string Description, int Points, AchievementTester Tester, object ParmValue = null, bool Debug = false, enUnlock Unlock = enUnlock.None)
            : this(Base, Difficulty, enBoardSize.None, Title, Description, Points, Tester, ParmValue, Debug, Unlock)
        {
        }

        public CAchievement(enBase Base, enBoardSize BoardSize, string Title, string Description, int Points, AchievementTester Tester, object ParmValue = null, bool Debug = false, enUnlock Unlock = enUnlock.None)
            : this(Base, enDifficulty.None, BoardSize, Title, Description, Points, Tester, ParmValue, Debug, Unlock)
        {
        }

        public CAchievement(enBase Base, enTrophyDecor TrophyDecor, string Title, string Description, int Points, AchievementTester Tester, object ParmValue = null, bool Debug = false, enUnlock Unlock = enUnlock.None)
            : this(Base, enDifficulty.None, enBoardSize.None, Title, Description, Points, Tester, ParmValue, Debug, Unlock)
        {
            this.TrophyDecor = TrophyDecor;
        }


        //*********************
        //** CalcIsAchieved()
        //*********************
        //** Runs the tester; an achievement without one (display only) is never achieved.
        //*********************
        public bool CalcIsAchieved(CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object ParmValue)
        {
            if (this._tester == null)
            {
                return false;
            }
            return this._tester(this, AppStatistics, AchievementsManager, ParmValue);
        }


        //*********************
        //** ToBoardSize()
        //*********************
        public static enBoardSize ToBoardSize(CGameParameters GameParameters)
        {
            if (GameParameters.XSize != GameParameters.YSize || GameParameters.XSize < 3 || GameParameters.XSize > 5)
            {
                return enBoardSize.None;
            }
            return (enBoardSize)(GameParameters.XSize - 2);
        }
    }

}
