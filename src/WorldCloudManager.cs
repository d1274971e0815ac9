/*
 * Swaps the sprites of a set of parallax clouds to match the period of the day. At Start each
 * cloud fades in with a random sprite for the current period. On each TimeOfDayChanged event,
 * every cloud fades out over _fadeDuration seconds, is respawned with a sprite for the new period,
 * and fades back in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WorldCloudManager : MonoBehaviour
{
	public List<ParallaxRenderer> _clouds;

	public List<Sprite> _dawnSprites;
	public List<Sprite> _daySprites;
	public List<Sprite> _duskSprites;
	public List<Sprite> _nightSprites;

	public float _fadeDuration = 1.0f;

	private void Start()
	{
		foreach (ParallaxRenderer cloud in _clouds)
		{
			// Reads the period from the scene's TimeOfDayManager, so that manager must exist by
			// Start.
			StartCoroutine(FadeInCloudCR(cloud, Singleton<GameManager>.Instance.TimeOfDayManager.GetCurrentTimeOfDay()));
		}
	}

	private void Update()
	{

	}

	private void OnEnable()
	{
		GameEvents.TimeOfDayChangedEvent += OnTimeOfDayChanged;
	}

	private void OnDisable()
	{
		GameEvents.TimeOfDayChangedEvent -= OnTimeOfDayChanged;
	}

	private void OnTimeOfDayChanged(TimeOfDay timeOfDay)
	{
		foreach (ParallaxRenderer cloud in _clouds)
		{
			StartCoroutine(FadeAndResetCR(cloud, timeOfDay));
		}
	}

	private IEnumerator FadeAndResetCR(ParallaxRenderer cloud, TimeOfDay timeOfDay)
	{
		Duration delay = new Duration(_fadeDuration);

		Color from = Color.white;
		Color to = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		SpriteRenderer renderer = cloud.SpriteRenderer;

		// The loop also ends if the renderer is destroyed; the fade-in still runs afterwards.
		while (!delay.IsDone() && renderer != null)
		{
			renderer.color = Color.Lerp(from, to, delay.Value01());
			yield return null;
		}

		yield return StartCoroutine(FadeInCloudCR(cloud, timeOfDay));
	}

	private IEnumerator FadeInCloudCR(ParallaxRenderer cloud, TimeOfDay timeOfDay)
	{
		Sprite sprite = PickSprite(timeOfDay);
		Color from = Color.white;
		Color to = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		
		// With no sprite for the period, the cloud is neither respawned nor faded in, so after a
		// fade-out it stays transparent.
		if (sprite != null)
		{
			SpriteRenderer renderer = cloud.SpriteRenderer;
			cloud.RespawnWithSprite(sprite);

			Duration delay = new Duration(_fadeDuration);

			while (!delay.IsDone() && renderer != null)
			{
				renderer.color = Color.Lerp(to, from, delay.Value01());
				yield return null;
			}

			// Snaps to opaque because the last lerp step may end below 1, unless the renderer is gone.
			if (renderer != null) renderer.color = Color.white;
		}
	}

	private Sprite PickSprite(TimeOfDay tod)
	{
		List<Sprite> sprites = new List<Sprite>();

		// Any other value, such as Invalid, keeps the empty list and so yields null.
		switch (tod)
		{
			case TimeOfDay.Dawn:
				sprites = _dawnSprites;
				break;
			case TimeOfDay.Day:
				sprites = _daySprites;
				break;
			case TimeOfDay.Dusk:
				sprites = _duskSprites;
				break;
			case TimeOfDay.Night:
				sprites = _nightSprites;
				break;
		}

		if (sprites.Count > 0)
		{
			// Integer Random.Range excludes the upper bound, so any index from 0 to Count − 1 can
			// be picked.
			return sprites[UnityEngine.Random.Range(0, sprites.Count)];
		}

		return null;
	}
}
