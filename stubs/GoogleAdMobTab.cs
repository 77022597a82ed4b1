// Stand-in for the ad banner plug-in, which can't run here: it loads no ad and prints whether the
// banner would show.
using UnityEngine;

public class GoogleAdMobTab : MonoBehaviour
{
	public bool bannerShown = true;

	// The banner stays hidden once RemoveAds has saved Noads as 2.
	public void SmartBannerShow()
	{
		bannerShown = PlayerPrefs.GetInt("Noads") != 2;
		System.Console.WriteLine(bannerShown ? "banner shown" : "banner hidden: ads removed");
	}
}
