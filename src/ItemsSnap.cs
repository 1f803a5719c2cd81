/*
 * Makes a vertical ScrollRect settle on one child of its content at a time and scales the children
 * by nearness. Each frame Update turns the content's y position into a fractional item index and
 * picks the nearest as selectedItem. When no drag is active and scrolling has slowed, it eases the
 * content toward that item. Call UpdateItems after the content's children change.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ItemsSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IEventSystemHandler
{
    #region Variables
    // Public
    [Range(.1f, 1f)] public float backItemsScale = 0.8f;
    public float snapLerp = 0.1f;
    public float minScrollVelocityToSnap = 40f;
    [System.NonSerialized] public int selectedItem;
    [System.NonSerialized] public RectTransform[] items;
    // Private
    bool dragging;
    ScrollRect scrollRect;
    VerticalLayoutGroup layout;
    #endregion
    #region Unity Callbacks
    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        layout = scrollRect.content.GetComponent<VerticalLayoutGroup>();

        UpdateItems();

        SelectItem(0);
    }

    void Update()
    {
        if(items == null)
            return;
        // With one item or none there is nothing to snap between, and items.Length - 1 below would
        // be zero.
        if(items.Length <= 1)
            return;

        // calc margin:
        float margin = scrollRect.content.sizeDelta.y / 2f - scrollRect.viewport.sizeDelta.y / 2f;

        // normalize position:
        float normalizedPosition = (scrollRect.content.localPosition.y + margin);
        // Example: content 1000 high, viewport 200 and 5 items give margin 400 and a step of 200
        // per item; y = -140 gives 260 / 200 = 1.3, so item 1 is selected.
        normalizedPosition = Mathf.Abs(normalizedPosition) / (margin * 2f / (items.Length - 1));

        // update selected item:
        selectedItem = Mathf.RoundToInt(normalizedPosition);

        // get continuos position:
        int min = Mathf.FloorToInt(normalizedPosition);
        int max = Mathf.CeilToInt(normalizedPosition);
        float diff = normalizedPosition - min;

        // scaling factor:
        float scaleDiff = 1f - backItemsScale;
        for(int i = 0; i < items.Length; i++)
        {
            // Continuing 1.3 with backItemsScale 0.8: item 1 scales to 0.94, item 2 to 0.86 and
            // the rest to 0.8; at a whole index, min equals max and that item gets full size 1.
            if(i == min)
                items[i].localScale = Vector3.one * (backItemsScale + scaleDiff * (1f - diff));
            else if(i == max)
                items[i].localScale = Vector3.one * (backItemsScale + scaleDiff * diff);
            else
                items[i].localScale = Vector3.one * backItemsScale;
        }
        
        // snap
        if(!dragging)
        {
            if(Mathf.Abs(scrollRect.velocity.y) <= minScrollVelocityToSnap)
            {
                // Item height without the gaps; the target y is -margin plus selectedItem steps of
                // item height plus gap, e.g. -400 + 1 * 200 = -200 with no gap.
                float spacing = (scrollRect.content.sizeDelta.y - (items.Length - 1) * layout.spacing) / items.Length;
                normalizedPosition = -margin + selectedItem * (spacing + layout.spacing);

                // Lerp clamps its factor to 1, so when a frame lasts longer than snapLerp the
                // content jumps straight to the target.
                scrollRect.content.localPosition = Vector3.Lerp(scrollRect.content.localPosition, new Vector3(scrollRect.content.localPosition.x, normalizedPosition), Time.deltaTime / snapLerp);
            }
        }
    }
    #endregion
    #region Public Methods
    public void SelectItem(int item)
    {
        // Out-of-range indexes are ignored, including the call from Awake when the content has no
        // children.
        if(items.Length == 0 || items.Length <= item)
            return;

        selectedItem = item;

        // calc margin:
        float margin = scrollRect.content.sizeDelta.y / 2f - scrollRect.viewport.sizeDelta.y / 2f;

        // calc spacing without margin:
        float spacing = (scrollRect.content.sizeDelta.y - (items.Length - 1) * layout.spacing) / items.Length;

        scrollRect.content.localPosition = new Vector3(scrollRect.content.localPosition.x, -margin + selectedItem * (spacing + layout.spacing));
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
    }
    
    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
    }

    public void UpdateItems()
    {
        items = new RectTransform[scrollRect.content.childCount];
        for(int i = 0; i < items.Length; i++)
        {
            items[i] = (RectTransform)scrollRect.content.GetChild(i);
        }
    }
    #endregion
}
