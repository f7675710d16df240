/*
 * Resizes a layout container's RectTransform so it is at least as large as its parent along one
 * axis. refashGrid computes an extent from item count times layout spacing, stores it in
 * gridSubTotaHight or gridSubTotalWidth, resizes the container and moves it by that extent.
 * AddOrDeletChild then changes the stored extent by one item's size and resizes again without
 * moving. gridlayoutGroup sizes a GridLayoutGroup separately from cell size, spacing and
 * constraint count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UpdateGrid_WidthOrHight : MonoBehaviour
{
    /// <summary>
    /// Only gridlayoutGroup reads this, and it resizes only when the value is Vertical.
    /// </summary>
    public GridState state = GridState.none;

    /// <summary>
    /// Chooses the axis that refashGrid and AddOrDeletChild resize; with none or GridLayoutGroup,
    /// neither method changes the size.
    /// </summary>
    public LayoutStyle _layoutStyle = LayoutStyle.none;

    /// <summary>
    /// Holds the layout group found by refashGrid; it keeps its previous value when the component
    /// is absent.
    /// </summary>
    private UnityEngine.Object GridLG;

    private RectTransform rectTr;

    private int childCount = 0;

    public enum GridState
    {
        none,
        Horizontal,
        Vertical
    }

    public enum LayoutStyle
    {
        none,
        VerticalLayoutGroup,
        HorizontalLayoutGroup,
        GridLayoutGroup
    }

    /// <summary>
    /// Running extent along the chosen axis: refashGrid sets it, AddOrDeletChild adds or subtracts
    /// item sizes, and may raise it to the parent size.
    /// </summary>
    public float gridSubTotalWidth = 0.0f;
    public float gridSubTotaHight = 0.0f;

    public float currentSpacing = 0.0f;

    private float steptime = 20;

    public ArrayList gridSublist = new ArrayList();

    // Use this for initialization
    void Start()
    {
        rectTr = this.GetComponent<RectTransform>();
        childCount = transform.childCount;
    }

    /// <summary>
    /// A len of zero means the current child count. For example, 5 items with spacing 10 give an
    /// extent of 50; a larger parent keeps its own size for the container.
    /// </summary>
    public void refashGrid(int len = 0)
    {
        float spa = 0;
        if (_layoutStyle == LayoutStyle.HorizontalLayoutGroup)
        {
            if (GetComponent<HorizontalLayoutGroup>() != null)
            {
                GridLG = GetComponent<HorizontalLayoutGroup>();
            }
            spa = ((HorizontalLayoutGroup)GridLG).spacing;
            currentSpacing = spa;
        }
        else if (_layoutStyle == LayoutStyle.VerticalLayoutGroup)
        {
            if (GetComponent<VerticalLayoutGroup>() != null)
            {
                GridLG = GetComponent<VerticalLayoutGroup>();
            }
            spa = ((VerticalLayoutGroup)GridLG).spacing;
            currentSpacing = spa;
        }

        if (len == 0)
        {
            len = transform.childCount;
        }
        
        // Both totals get the same value; only the one matching _layoutStyle is used below.
        gridSubTotaHight = len * spa;
        gridSubTotalWidth = len * spa;

        RectTransform scrollRect = transform.parent.GetComponent<RectTransform>();

        rectTr = this.GetComponent<RectTransform>();

        // With no items the container is neither resized nor moved.
        if (len > 0)
        {
            if (_layoutStyle == LayoutStyle.VerticalLayoutGroup)
            {
                if (gridSubTotaHight > scrollRect.sizeDelta.y)
                {
                    rectTr.sizeDelta = new Vector2(rectTr.rect.width, gridSubTotaHight);
                }
                else
                {
                    rectTr.sizeDelta = new Vector2(rectTr.rect.width, scrollRect.sizeDelta.y);
                }
                // Moves the container down by the full extent, even when its height was set to the
                // parent height instead.
                transform.localPosition = new Vector3(0, -gridSubTotaHight, 0);
            }
            else if (_layoutStyle == LayoutStyle.HorizontalLayoutGroup)
            {
                if (rectTr == null)
                {
                    rectTr = this.GetComponent<RectTransform>();
                }

                if (gridSubTotalWidth > scrollRect.sizeDelta.x)
                {
                    rectTr.sizeDelta = new Vector2(gridSubTotalWidth, rectTr.rect.height);
                }
                else
                {
                    rectTr.sizeDelta = new Vector2(scrollRect.sizeDelta.x, rectTr.rect.height);
                }

                // The horizontal case shifts by positive x, unlike the negative y of the vertical
                // case.
                transform.localPosition = new Vector3(gridSubTotalWidth, 0, 0);
            }

        }
    }

    /// <summary>
    /// Rows are children divided by constraintCount, rounded up, each taking cell height plus
    /// vertical spacing: 7 children, 3 per row, cell 100 and spacing 10 give 3 × 110 = 330.
    /// </summary>
    public void gridlayoutGroup()
    {
        rectTr = this.GetComponent<RectTransform>();
        int childTotal = this.transform.childCount;

        //获取包含组件
        GridLayoutGroup mGridLG = transform.GetComponent<GridLayoutGroup>();

        //获取父类面板的长和宽
        RectTransform scrollRect = transform.parent.GetComponent<RectTransform>();
        // Without either RectTransform nothing is changed.
        if (scrollRect == null || rectTr == null)
            return;

        if (state == GridState.Vertical)
        {
            float childH = mGridLG.cellSize.y;
            float cy = mGridLG.spacing.y;
            int constraintCount = mGridLG.constraintCount;
            float mGridHeight = Mathf.Ceil((float)childTotal / (float)constraintCount) * (cy + childH);
            // A grid shorter than the parent takes the parent's full size and keeps its position;
            // only a taller grid is moved by its height.
            if (mGridHeight < scrollRect.sizeDelta.y)
            {
                //设置为默认的尺寸
                rectTr.sizeDelta = scrollRect.sizeDelta;
            }
            else
            {
                //设置为计算后的尺寸
                rectTr.sizeDelta = new Vector2(scrollRect.sizeDelta.x, mGridHeight);
                transform.localPosition = new Vector3(0, -mGridHeight, 0);
            }
        }
    }

    /// <summary>
    /// hight is added to the stored extent, or subtracted when isDeleat is true, on the axis chosen
    /// by _layoutStyle; the total is seeded by refashGrid and rectTr by Start or refashGrid.
    /// </summary>
    public void AddOrDeletChild(float hight, bool isDeleat = false)
    {
        int childTotal = this.transform.childCount;

        if (isDeleat)
        {
            if (_layoutStyle == LayoutStyle.VerticalLayoutGroup)
            {
                gridSubTotaHight -= hight;
            }
            else if (_layoutStyle == LayoutStyle.HorizontalLayoutGroup)
            {
                gridSubTotalWidth -= hight;
            }
        }
        else
        {
            if (_layoutStyle == LayoutStyle.VerticalLayoutGroup)
            {
                gridSubTotaHight += hight;
            }
            else if (_layoutStyle == LayoutStyle.HorizontalLayoutGroup)
            {
                gridSubTotalWidth += hight;
            }
        }

        //获取父类面板的长和宽
        RectTransform scrollRect = transform.parent.GetComponent<RectTransform>();

        // With no children the total still changes but the size stays as it is.
        if (childTotal > 0)
        {
            if (_layoutStyle == LayoutStyle.VerticalLayoutGroup)
            {
                if (gridSubTotaHight > scrollRect.sizeDelta.y)
                {

                    rectTr.sizeDelta = new Vector2(rectTr.rect.width, gridSubTotaHight);
                }
                else
                {
                    rectTr.sizeDelta = new Vector2(rectTr.rect.width, scrollRect.sizeDelta.y);
                    // Raising the total to the parent height means later changes start from that
                    // size: parent 400, total 450, delete 100 gives 350, raised to 400; adding 100
                    // then gives 500.
                    gridSubTotaHight = scrollRect.sizeDelta.y;
                }
            }
            else if (_layoutStyle == LayoutStyle.HorizontalLayoutGroup)
            {
                if (gridSubTotalWidth > scrollRect.sizeDelta.x)
                {
                    rectTr.sizeDelta = new Vector2(gridSubTotalWidth, rectTr.rect.height);
                }
                else
                {
                    rectTr.sizeDelta = new Vector2(scrollRect.sizeDelta.x, rectTr.rect.height);
                    // Same raising for width, so deletions never leave the stored width below the
                    // parent width.
                    gridSubTotalWidth = scrollRect.sizeDelta.x;
                }
            }
        }
    }
}
