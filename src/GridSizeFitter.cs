/*
 * Sizes grid cells from the rect's dimensions, in edit mode as well as play mode. ResizeCells acts
 * only when the rect differs from the last one it handled. With a horizontal start axis, cell
 * height is the rect height. Cell width is then either that same height, which gives square cells,
 * or the rect width split over a fixed column count. A vertical start axis does the same with the
 * axes swapped.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class GridSizeFitter : MonoBehaviour {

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

    /// <summary>
    /// Starts as a zero rect, so the first ResizeCells call resizes unless the rect is still
    /// zero-sized.
    /// </summary>
    private Rect _previousRect;

    void ResizeCells() {
        if(RectTransform.rect != _previousRect) {
            switch(this.GridLayout.startAxis) {
                case GridLayoutGroup.Axis.Horizontal:
                    this.GridLayout.cellSize = new Vector2(IsFixedColumnCount() ? GetFixedColumnWidth() : this.RectTransform.rect.height, this.RectTransform.rect.height);
                    break;
                case GridLayoutGroup.Axis.Vertical:
                    this.GridLayout.cellSize = new Vector2(this.RectTransform.rect.width, IsFixedRowCount() ? GetFixedRowHeight() : this.RectTransform.rect.width);
                    break;
            }
            _previousRect = RectTransform.rect;   
        }
    }

    void Update() {
    }

    // - Internal Methods -
    bool IsFixedColumnCount() {
        return GridLayout.constraint == GridLayoutGroup.Constraint.FixedColumnCount;
    }

    bool IsFixedRowCount() {
        return GridLayout.constraint == GridLayoutGroup.Constraint.FixedRowCount;
    }

    float GetFixedColumnWidth() {
        return GetFixedSize(this.RectTransform.rect.width);
    }

    float GetFixedRowHeight() {
        return GetFixedSize(this.RectTransform.rect.height);
    }

    /// <summary>
    /// Example: a width of 300 with a constraint count of 3 gives cells 100 wide.
    /// </summary>
    float GetFixedSize(float total) {
        return total / this.GridLayout.constraintCount;
    }
}
