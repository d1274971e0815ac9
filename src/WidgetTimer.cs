/*
 * Shows a countdown on the sibling WidgetLocalizedText. Setup stores a callback that returns the
 * seconds left, the format style, the refresh period and the prefix and ended texts, then draws
 * once. Update redraws each time more than tick seconds of unscaled time have passed, so the
 * display keeps moving when Time.timeScale changes. A value of zero or less shows the ended text
 * instead of a formatted time.
 */
using System;
using SimpleJSON;
using UnityEngine;
using Prime31;
using UnityEngine.UI;



[RequireComponent(typeof(WidgetLocalizedText))]
public class WidgetTimer : MonoBehaviour
{
    private float _tick;
    private TimeFormatStyle _style;

    private WidgetLocalizedText _text;
    private Func<float> _getTime;

    private float _elapsedTime;

    private LocalizedText _localizedPrefix;
    private LocalizedText _endedText;

    private void Awake()
    {
        _text = GetComponent<WidgetLocalizedText>();
    }

    public void Setup(Func<float> getTime, TimeFormatStyle style, float tick, LocalizedText prefixText, LocalizedText endedText)
    {
        _getTime = getTime;
        _style = style;
        _tick = tick;
        _localizedPrefix = prefixText;
        _endedText = endedText;

        // Fetched again so that Setup also works when it is called before Awake has run.
        _text = GetComponent<WidgetLocalizedText>();

        Refresh();
    }

    void Update()
    {
        if (_text != null && _getTime != null)
        {
            _elapsedTime += Time.unscaledDeltaTime;

            // Resetting to zero drops the overshoot. With tick 1 and 0.3 s frames, the refresh
            // fires at 1.2 s and the next count starts from 0, not 0.2.
            if (_elapsedTime > _tick)
            {
                Refresh();
                _elapsedTime = 0f;
            }
        }
    }

    private void Refresh()
    {        
        if (_text != null && _getTime != null)
        {
            float timeInSeconds = _getTime();
            if (timeInSeconds > 0f)
            {
                SetTimeString(_text, timeInSeconds);
            }
            else
            {
                _text.SetText(_endedText);
            }
        }
    }

    private void SetTimeString(WidgetLocalizedText text, float seconds)
    {        
        switch (_style)
        {
            case TimeFormatStyle.Racing:
                text.SetTextId("txt_timerText", _localizedPrefix, TimeUtil.FormatRacing(seconds, adjustForRefresh: true));
                break;
            // Any style other than Racing uses the Builder format.
            default:
            case TimeFormatStyle.Builder:
                text.SetTextId("txt_timerText", _localizedPrefix, TimeUtil.FormatBuilder(seconds));
                break;
        }        
    }
}

[Serializable]
public class TimerExpiredEvent : UnityEngine.Events.UnityEvent<bool> { }
