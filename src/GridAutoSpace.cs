/*
 * Spreads grid cells evenly across the width by setting the grid's horizontal spacing, in edit
 * mode as well as play mode. It recalculates one frame after Start and whenever the children
 * change. It only does the work when the child count differs from the last count seen, so a width
 * change on its own does not trigger it.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(GridLayoutGroup))]
[RequireComponent(typeof(RectTransform))]
public class GridAutoSpace : MonoBehaviour {

    // - Fields -

    private RectTransform _rectTransform;
    private RectTransform RectTransform {
        get {
            if(_rectTransform == null) {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    private GridLayoutGroup _gridLayout;
    private GridLayoutGroup GridLayout {
        get {
            if(_gridLayout == null) {
                _gridLayout = GetComponent<GridLayoutGroup>();
            }
            return _gridLayout;
        }
    }

    private int _nbChilds = 0;

    // - MonoBehaviour implementation -

    void Start() {
        this.YieldAndExecute(AdjustSpacing);
    }

    void OnTransformChildrenChanged() {
        AdjustSpacing();
    }

    void AdjustSpacing() {
        if(_nbChilds != transform.childCount) {
            _nbChilds = transform.childCount;

            float contentWidth = RectTransform.rect.width;
            float cellWidth = GridLayout.cellSize.x;

            // Calculate available columns count
            int columns = Mathf.FloorToInt(contentWidth / cellWidth);
            // A fixed column count overrides the number of columns that fit the width.
            if (_gridLayout.constraint == GridLayoutGroup.Constraint.FixedColumnCount) {
                columns = _gridLayout.constraintCount;
            }

            // Count actual childs
            int activeChilds = 0;
            for(int i = 0; i < transform.childCount; i++) {
                if(transform.GetChild(i).gameObject.activeSelf) {
                    ++activeChilds;
                }
            }
            // Columns never exceed the number of active children, so a short row is spread out
            // like a full one.
            columns = Mathf.Min(columns, activeChilds);

            // With one column or none, the existing spacing is left unchanged.
            if(columns > 1) {
                // Calculate remaining space
                float remainingWidth = contentWidth - (columns * cellWidth);
                // The remaining width is split into columns + 1 equal parts: width 500, cell 100
                // and four columns leave 100, which gives 20 per part.
                float spacingWidth = remainingWidth / (columns + 1);

                // Update spacing
                GridLayout.spacing = new Vector2(spacingWidth, GridLayout.spacing.y);
            }
        }
    }
}
