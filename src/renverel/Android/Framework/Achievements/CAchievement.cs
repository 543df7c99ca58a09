#if PLATFORM_ANDROID
using Android.Content;

#endif

namespace TorraNex
{
    public delegate bool AchievementTester(CAchievement Achievement, CAppStaticstic AppStatistics, CAchievementsManager AchievementsManager, object Value = null);

}
