/// <summary>
/// Game input switches; touch input is on until something blocks it.
/// </summary>
public class InputManager : AutoSingleton<InputManager>
{
    private bool _isTouchInputEnabled = true;

    public bool IsTouchInputEnabled
    {
        get { return _isTouchInputEnabled; }
        set { _isTouchInputEnabled = value; }
    }
}
