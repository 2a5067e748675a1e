/*
 * Builds a Facebook feed-dialog address from fixed app constants and the given title, caption and
 * description, then opens it with Application.OpenURL.
 */
using UnityEngine;

[System.Serializable]
public class ShareUtil {

	[System.NonSerialized]
	private const string FB_APP_ID = "YOUR_FACEBOOK_APP_ID";
	[System.NonSerialized]
	private const string FB_SHARE_URL = "http://www.facebook.com/dialog/feed";
	[System.NonSerialized]
	private const string FB_PICTURE = "http://apps.example/images/eatit-stillhungry/logo.png";
	[System.NonSerialized]
	private const string FB_REDIRECT = "https://www.facebook.com/";
	
	[System.NonSerialized]
	private const string LINK = "http://app.lk/EatIt-StillHungry";

	public static void ShareToFacebook (string title, string caption, string description) {
		// Arguments are inserted exactly as given, with no URL encoding here. Callers must encode
		// special characters themselves, as WinDetector does for its star symbols.
		var shareString = FB_SHARE_URL + string.Format("?app_id={0}&link={1}&name={2}&caption={3}&description={4}&redirect_uri={5}&picture={6}", FB_APP_ID, LINK, title, caption, description, FB_REDIRECT, FB_PICTURE);
		Application.OpenURL(shareString);
	}
}
