// Stand-in for Firebase Analytics (an analytics service, not rebuilt): the namespace UpgradeButton
// imports; the game records its events through Qarth's DataAnalysisMgr.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
    }
}
