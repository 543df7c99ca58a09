/*
 * Decides which difficulties and grid sizes count as locked, and gives the win counts needed to
 * unlock levels and grids.
 */
namespace TorraNex
{
    public class CGameProgression
    {
	    private CAppStaticstic _ap;

        /// <summary>
        /// IsDevelopmentEnvironment returns false, so this gives 10, and the grid threshold below
        /// gives 5.
        /// </summary>
        public static int NumberOfWinsToUnlockLevel {
	        get {
		        if (CCommon.IsDevelopmentEnvironment) {
			        return 0;
		        } else {
			        return 10;
		        }
	        }
        }
        public static int NumberOfWinsToUnlockGrid {
	        get {
		        if (CCommon.IsDevelopmentEnvironment) {
			        return 0;
		        } else {
			        return 5;
		        }
	        }
        }

	    /// <summary>
	    /// Keeps the statistics so the instance overloads can forward to the static checks.
	    /// </summary>
	    public CGameProgression(CAppStaticstic AppStaticstic)
	    {
		    _ap = AppStaticstic;
	    }
	    public bool IsLocked(CGameParameters.enDifficulty Difficulty) {
		    return IsLocked (_ap, Difficulty);
	    }
	    public static bool IsLocked(CAppStaticstic AppStaticstic, CGameParameters.enDifficulty Difficulty) {
		    // Only Medium is reported as unlocked; the result depends on Difficulty alone.
		    if (Difficulty == CGameParameters.enDifficulty.Medium) return false;
		    return true;
	    }
	    public bool IsLocked(int iSize) {
		    return IsLocked (_ap, iSize);
	    }
	    public static bool IsLocked(CAppStaticstic AppStaticstic, int iSize) {
		    // Only size 3 is reported as unlocked; the result depends on iSize alone.
		    if (iSize == 3) return false;
		    return true;
        }
    }
}
