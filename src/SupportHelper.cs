/*
 * Builds a support link whose subject and body carry localized text plus the player ID, version,
 * device and OS. Line breaks are pre-encoded as %0D%0A and spaces are encoded at the end; other
 * characters are left as they are.
 */
using UnityEngine;

public static class SupportHelper
{	
	public static string CreateSupportLink()
	{
		string subject = "txt_otherSupportTitle".Localize();
		string body = "txt_otherFeedbackBody".Localize()
			+ "%0D%0A%0D%0A%0D%0A---------------------------%0D%0A"
			+ "ID: " + AutoSingleton<BackendManager>.Instance.Credentials.PublicId + "%0D%0A"
			+ "Version: " + GameVersion.VERSION + "%0D%0A"
			+ "Device: " + SystemInfo.deviceModel + "%0D%0A"
			+ "OS: " + SystemInfo.operatingSystem;
		
		string url = Databases.KeyValueDB.Get<string>(SUPPORT.URL, "http://support.valnevex.ca");
		string link = url + "?subject=" + subject + "&body=" + body;
		
		return link.Replace(" ", "%20");
	}
}
