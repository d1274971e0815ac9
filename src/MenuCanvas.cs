using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class MenuCanvas : MonoBehaviour {
    // - Properties -
    public Menu Menu { get; private set; }
    
    // - Methods -
    
    // Create sub canvas with specific sorting order
    public static MenuCanvas Create(int sortingOrder) {
        // The prefab name must be "MenuCanvas" in Resources.
        GameObject go = (Instantiate(Resources.Load(typeof(MenuCanvas).ToString())) as GameObject);
        return go.GetComponent<MenuCanvas>().Setup(sortingOrder);
    }

    // Setup
    MenuCanvas Setup(int sortingOrder) {
        Canvas.sortingOrder = sortingOrder;

        // Center it for rendering
        GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

		// Force linkage of CameraGUI
		GameObject cameraGO = GameObject.Find("CameraGUI");
		if(cameraGO != null){
			CameraGUI cameraGUI = cameraGO.GetComponent<CameraGUI>();
			if(cameraGUI != null){
				Canvas.worldCamera = cameraGUI.Camera;
			} else {
				Debug.LogWarning("Scene must have CameraGUI");
			}
		} else {	
			Debug.LogWarning("CameraGUI GameObject not found");
		}

        return this;
    }

    // Set child as our child
    public void SetAsParent(Transform t) {
        // Parenting waits a frame, then marks sorting dirty for the new child.
        this.YieldAndExecute(() => {
            t.SetParent(transform, false);
            Refresh();
        });
    }

    // Set a menu as our child
    public void SetAsParent(Menu menu) {
        SetAsParent(menu.transform);
        // Menu is set at once though its transform is reparented only next frame.
        this.Menu = menu;
    }

    // Set a popup as our child
    public void SetAsParent(Popup popup) {
        this.YieldAndExecute(() => {
            popup.SetParent(transform);
            Refresh();
        });
    }

    // Reapply sorting to all children
    public void Refresh() {
        // Sorting is applied once in the next LateUpdate, however many calls come in.
        _isDirty = true;
    }

    private bool _isDirty;

    // - MonoBehaviour implementation -
    void LateUpdate() {
        if (_isDirty) {
            ApplySortingOrder();
            _isDirty = false;
        }
    }

    void ApplySortingOrder() {
        // Includes inactive renderers so hidden children get the order too.
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        foreach(Renderer childRenderer in renderers) {
            // Non-UI renderers such as particles are given the canvas order so they draw in the
            // same layer.
            childRenderer.sortingOrder = Canvas.sortingOrder;
        }
    }

    // - Properties -
    Canvas _canvas;
    public Canvas Canvas {
        get {
            if(_canvas == null) {
                _canvas = GetComponent<Canvas>();
            }
            return _canvas;
        }
    }
}
