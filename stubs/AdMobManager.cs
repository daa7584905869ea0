// Stand-in for the AdMob ad service, which cannot be had here: no ad is shown, it says which ad
// would show.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
	public static AdMobManager instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void BannerShow()
	{
		Debug.Log("ad: banner shown");
	}

	public void BannerHide()
	{
		Debug.Log("ad: banner hidden");
	}

	public void InterstitialShow()
	{
		Debug.Log("ad: interstitial shown");
	}
}
