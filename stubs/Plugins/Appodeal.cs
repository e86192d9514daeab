// Stand-in for the Appodeal ads plugin: there are no ads here, so its calls do nothing.
namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public static void hideBannerView()
		{
		}
	}
}
