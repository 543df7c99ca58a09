/*
 * Read-only view of the player's accumulated game statistics: totals of completed, won, lost and
 * perfect games, first and last dates, time played, in-a-row counts, and best perfect-game times.
 * Clear is the one member that is not a getter.
 */
using System;

namespace TorraNex
{
    public interface IAppStatistics
    {
        bool IsFirstGame { get;}

        //  calculations
        double TotalGamesEfficancyFactor{ get;} 
        double RecientGamesEfficancyFactor{get;}

        // main data
        long TotalGamesCompleted{get;}
        long TotalGamesLost{get;}
        long TotalGamesWon{get;}
        long TotalPerfectGames{get;}
             
      
        DateTime FirstGameWin{ get;} 
        DateTime FirstCompletedGame{get;}
        DateTime LastCompletedGame{get;}
        DateTime FirstCompletedPerfectGame{get;}


        TimeSpan TotalTimePlayed { get; }
              
        void Clear();

        DateTime LastLoss{ get;}
        DateTime LastWin{ get;}
        DateTime LastPerfectWin{ get;}

        bool WasLastGameAWin{ get;}
        bool WasLastGamePerfect{ get;}

        int WinsInARow { get; }
        int LostsInARow { get; }
        int PerfectWinsInARow { get; }


        CLatestBestTimes.CInfo BestPerfectGameTime{get;}
        CLatestBestTimes.CInfo BestPerfectGameTimeLastHour { get; }
        CLatestBestTimes.CInfo BestPerfectGameTimeLast24Hours { get; }
        CLatestBestTimes.CInfo BestPerfectGameTimelast7Days { get; }


    }
}
