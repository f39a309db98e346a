// Stand-ins for the ad SDKs (the objects TTADCode, ADGenerationMovieCode and AdMobInterstitialCode,
// and the rectangle ad) and for Firebase analytics: each prints what it is asked, with the arguments.
using System;
using UnityEngine;

public class TTADCode : MonoBehaviour {
	public void LoadTTAD() { Console.WriteLine("TTADCode.LoadTTAD"); }
}

public class ADGenerationMovieCode : MonoBehaviour {
	public void callInitVAMP() { Console.WriteLine("ADGenerationMovieCode.callInitVAMP"); }
	public void callLoad() { Console.WriteLine("ADGenerationMovieCode.callLoad"); }
}

public class AdMobInterstitialCode : MonoBehaviour {
	public void ShowInterstitial() { Console.WriteLine("AdMobInterstitialCode.ShowInterstitial"); }
	public void DestroyInterstitial() { Console.WriteLine("AdMobInterstitialCode.DestroyInterstitial"); }
	public void LoadInterstitial() { Console.WriteLine("AdMobInterstitialCode.LoadInterstitial"); }
}

public static class RectangleAd {
	public static void Init() { Console.WriteLine("RectangleAd.Init"); }
	public static void Show(int type, float time, int count) { Console.WriteLine("RectangleAd.Show " + type + " " + time + " " + count); }
	public static void Hide() { Console.WriteLine("RectangleAd.Hide"); }
}

namespace Firebase.Analytics {
	public static class FirebaseAnalytics {
		public static void LogEvent(string name, string parameterName, int parameterValue) {
			Console.WriteLine("FirebaseAnalytics.LogEvent " + name + " " + parameterName + " " + parameterValue);
		}
	}
}
