// Stand-in for Prime31's Etcetera plugin: there is no web view here, so showWebView logs the address and opens nothing.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showWebView(string url)
	{
		Debug.Log("EtceteraAndroid.showWebView stand-in: " + url + " (no web view opened)");
	}
}
