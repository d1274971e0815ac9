/*
 * Burst effect that clones a template object a set number of times at this widget's position.
 */
using UnityEngine;

public class WidgetExplosion : MonoBehaviour
{
    [SerializeField]
    private GameObject _item;

    [SerializeField]
    private int _amount = 10;

    public void Trigger()
    {
        if (_item != null)
        {
            for (int i = 0; i < _amount; i++)
            {
                GameObject fx = Instantiate(_item, transform.position, Quaternion.identity);
                // Each copy is moved under the root object, keeping its world position, and its
                // scale is reset to one.
                fx.transform.SetParent(transform.root);
                fx.transform.localScale = Vector3.one;
                // Activated explicitly, so the template itself may be stored inactive.
                fx.SetActive(true);
            }
        }
    }
}
