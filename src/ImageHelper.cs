/*
 * Produces UI Image objects from a Resources prefab, from a placeholder prefab, or from a URL
 * whose download later replaces the sprite. Failures either fall back to the placeholder or yield
 * null, depending on FailMode.
 */
using System;
using Valnevex;
using UnityEngine;
using UnityEngine.UI;

public class ImageHelper
{
	public enum FailMode
	{
		useDefault,
		nothing
	};
	
	private const string PLACEHOLDER_PATH = "placeholder";
	private const long CACHE_TTL_IN_SECONDS = 60 * 60 * 24 * 7; // 1 week.
	
	public static GameObject CreateImage(string path, FailMode mode = FailMode.useDefault)
	{
		// Warnings are logged only in useDefault mode.
		return CreateImage(path, mode, mode == FailMode.useDefault);
	}
	
	private static GameObject CreateImage(string path, FailMode mode, bool logWarning)
	{
	
		GameObject loadedImage = Resources.Load(path) as GameObject;
		if (loadedImage != null)
		{
			Image originalImg = loadedImage.GetComponent<Image>();
			
			if (originalImg != null)
			{
				return Image.Instantiate(originalImg).gameObject;
			}
		}
		else if (logWarning)
		{
			Debug.LogWarning("Unable to load image : " + path);
		}		
		
		// A prefab that loads but has no Image also ends up here, with no warning. The placeholder
		// itself is loaded with FailMode.nothing, so a missing placeholder gives null instead of
		// recursing.
		return mode == FailMode.useDefault ? CreateDefaultImage() : null;
	}
	
	public static GameObject CreateImageFromUrl(string url, Image defaultImage = null)
	{	
		// The object is returned at once. The sprite is swapped in only when the request succeeds,
		// and a failed request leaves the placeholder or the given image in place.
		GameObject image = defaultImage == null ? CreateDefaultImage() : defaultImage.gameObject;
		
		if (!String.IsNullOrEmpty(url) && image != null)
		{		
			Image imgComponent = image.GetComponent<Image>();
			
			AutoSingleton<HttpClient>.Instance.Get(
				url, 
				response => OnImageDownloaded(response, imgComponent), 
				error => OnImageDownloadFailed(url, error),
 				HttpRetryOptions.DEFAULT_RETRY, 
				new HttpCachingOptions(CACHE_TTL_IN_SECONDS));
		}
		
		return image;
	}
	
	public static GameObject CreateDefaultImage()
	{
		return CreateImage(PLACEHOLDER_PATH, FailMode.nothing);
	}
	
	private static void OnImageDownloaded(HttpResponse response, Image img)
	{		
		if (img != null && img.gameObject != null)
		{					
			// LoadImage resizes the empty texture to the decoded image, so the sprite rect is
			// built from it afterwards, with a centered pivot.
			Texture2D tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
			tex.LoadImage(response.Body);
			Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			img.sprite = sprite;
		}
	}
	
	private static void OnImageDownloadFailed(string url, string error)
	{
		Debug.LogWarning(String.Format("Failed to download image {0} : {1}", url, error));
	}
}
