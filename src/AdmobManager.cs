/*
 * Keeps one persistent ad object that initializes the mobile ads SDK and loads a top banner when
 * it starts. Full-screen ads take two calls: ReqAd loads one, then showFullAd shows it only if
 * loading has finished.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
	public static AdmobManager adM;
	BannerView BVad;
	InterstitialAd Iad;

	string appId;

	bool isLoaded;

	private string fullAdId = "ca-app-pub-3940256099942544/1033173712";

	private void Awake()
	{
		if (adM == null)
		{
			adM = this;
		}
		else if (adM != this)
		{
			Destroy(this.gameObject);
		}
		DontDestroyOnLoad(this.gameObject);
	}
	public void Start()
	{
		appId = "YOUR_ADMOB_APP_ID";

		MobileAds.Initialize(appId);
		RequestBanner();
	}

	#region InterstitialAd

	public void ReqAd()
	{
		Iad = new InterstitialAd(fullAdId);
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		Iad.LoadAd(request);
	}

	public void showFullAd()
	{
		// ReqAd must have run first, because Iad is only created there.
		if (Iad.IsLoaded())
			Iad.Show();
	}
	#endregion

	private void RequestBanner()
	{
		string adId = "ca-app-pub-3940256099942544/6300978111";

		print("Requesting banner");
		BVad = new BannerView(adId, AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		BVad.LoadAd(request);
	}
}
