/*
 * Instantiates the loading wheel prefab whose resource path is the type name.
 */
using UnityEngine;

public class WidgetLoadingWheel : MonoBehaviour
{
    public static WidgetLoadingWheel Create()
    {
        GameObject loading = Instantiate(Resources.Load(typeof(WidgetLoadingWheel).ToString())) as GameObject;
        return loading.GetComponent<WidgetLoadingWheel>();
    }
}
