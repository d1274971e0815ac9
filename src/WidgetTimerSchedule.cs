using SimpleJSON;
using UnityEngine;
using Prime31;
using UnityEngine.UI;
using System.Collections;


/// <summary>
/// Text for a scheduled event: "ends in" while active, "ended on" once expired, otherwise "starts
/// in".
/// </summary>
[RequireComponent(typeof(WidgetLocalizedText))]
public class WidgetTimerSchedule : MonoBehaviour
{
    private WidgetLocalizedText _text;

    private ScheduledEvent _se;

    private string _lastTimeLeft;
    private bool _isActive;

    private void Awake()
    {
        _text = GetComponent<WidgetLocalizedText>();
    }

    private void OnEnable()
    {
        // OnEnable can run before Setup, when _se is still null; Refresh then does nothing.
        Refresh();
    }

    public void Setup(ScheduledEvent se)
    {
        _se = se;
        _isActive = _se.IsActive();
        Refresh();
    }

    private LocalizedText GetText(LocalizedText timeLeft, bool isActive, bool isExpired)
    {        
        if (isActive) return new LocalizedText("txt_endsIn", timeLeft);

        if (isExpired) return new LocalizedText("txt_endedOn", timeLeft);

        return new LocalizedText("txt_startsIn", timeLeft);
    }    

    private void Refresh()
    {
        if (_text != null && _se != null)
        {
            // Refresh state information
            var active = _se.IsActive();
            var expired = _se.IsExpired();

            // Refresh timer text
            LocalizedText timeLeft = TimeUtil.FormatBuilder(_se.GetSecondsLeft(), expired ? 1 : 2 /* do not show seconds unless tournament is expired*/);
            // Comparing the formatted string skips redundant SetText calls when the visible value
            // has not changed.
            if (_lastTimeLeft != timeLeft.ToString())
            {
                _lastTimeLeft = timeLeft.ToString();                
                _text.SetText(GetText(timeLeft, active, expired));
            }            

            // Refresh time count stop if event started or ended, so not continue showing event is starting or started
            if (_isActive != active)
            {
                _isActive = active;
            }

            // If an object was enabled, also restart the refresh coroutine, this way the timer is refreshed rapidly
            if (isActiveAndEnabled)
            {
                // Stopping first keeps a single refresh loop even when Setup and OnEnable both
                // call Refresh.
                StopAllCoroutines();
                StartCoroutine(RefreshCR());
            }
        }
    }

    private IEnumerator RefreshCR()
    {        
        // Real-time delay, so the one-second poll is unaffected by time scale.
        var delay = new RealtimeDuration(1f);
        while (!delay.IsDone())
            yield return null;

        Refresh();
    }        
}
