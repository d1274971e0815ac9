using UnityEngine;

// Display at game start
public class MenuBoot : MonoBehaviour {

    [SerializeField] FisherAnimator _animator;

    // Use this script in to trigger the boot animation of the fisher.
    // It cannot be currently done in the menu prefab so this component was created for this purpose.
    private void Start()
    {
        if (_animator != null)
        {
            // Starts the fisher in the big-struggle state when the boot screen starts.
            _animator.SetAnimationState(FisherAnimationState.bigStruggle);
        }
    }
}
