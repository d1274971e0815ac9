/*
 * Moves and fades the moon with the scene's time. Height and alpha rise from dusk to the middle of
 * a 540-minute span and fall back after it.
 */
using UnityEngine;
using System;

public class Moon : MonoBehaviour
{
	private TimeOfDayManager _tod;
	private float _duration;

	private SpriteRenderer _renderer;
	private ParallaxRenderer _parallax;

	private void Awake()
	{
		_tod = Singleton<GameManager>.Instance.TimeOfDayManager;
		_duration = 540f;

		_renderer = GetComponent<SpriteRenderer>();
		_parallax = GetComponent<ParallaxRenderer>();
	}

	private void Start()
	{

	}

	private void Update()
	{
		if (_tod != null)
		{
			DateTime currentTime = _tod.GetCurrentTime();
			TimeSpan timeSinceDusk = currentTime - GetCurrentStartTime(currentTime);
			
			float percentageElapsed = (float)timeSinceDusk.TotalMinutes / _duration;
			// Ratio peaks at 0.5 halfway through: 135 minutes after dusk gives 0.25 (alpha 0.5),
			// 270 gives 0.5 (alpha 1), and 405 gives 0.25 again.
			float ratio = percentageElapsed > 0.5f ? 1.0f - percentageElapsed : Mathf.Max(0.0f, percentageElapsed);

			if (_parallax != null)
			{
				_parallax.SetOffsetY(ratio * _parallax._startingHeight._max * 2.0f);
			}

			if (_renderer != null)
			{
				_renderer.color = new Color(1.0f, 1.0f, 1.0f, ratio * 2.0f);
			}
		}
	}

	private DateTime GetCurrentStartTime(DateTime currentTime)
	{
		// Before the dawn hour, the dusk to measure from is the previous day's.
		if (currentTime.Hour >= GlobalTimeManager.StartOfDawn)
		{
			return currentTime.Date.AddHours(GlobalTimeManager.StartOfDusk);
		}

		return currentTime.Date.AddDays(-1).AddHours(GlobalTimeManager.StartOfDusk);
	}
}
