using UnityEngine;

/// <summary>
/// Drives the fisher's animator through its integer parameter "State".
/// </summary>
public class FisherAnimator : MonoBehaviour
{
    private Animator _animator;

    public FisherAnimationState State { get; private set; }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void SetAnimationState(FisherAnimationState state)
    {
        State = state;
        if (_animator != null)
        {
            _animator.SetInteger("State", (int)state);
        }
    }
}
