/*
 * Makes a vertical ScrollRect act as a carousel. Items near the centre are scaled up, and the
 * content snaps to the nearest item. Start caches the ScrollRect and the content's
 * VerticalLayoutGroup, collects the children, sizes the content and jumps to item 0. Each frame
 * Update rebuilds the item list, works out the item pitch from the content height, padding and
 * spacing, and turns the content y into a fractional item index. It scales the two items around
 * that index and, unless a drag is under way and the scroll is still fast, lerps toward the
 * rounded index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class UIItemSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

    public int selectedItem
    {
        get;
        private set;
    }

    public RectTransform[] items
    {
        get;
        private set;
    }

    /// <summary>
    /// Set between OnBeginDrag and OnEndDrag; snapping is suspended while it is true.
    /// </summary>
    bool dragging;

    ScrollRect scrollRect;
    VerticalLayoutGroup layout;

    /// <summary>
    /// Scale given to items away from the centre; a fully centred item gets scale 1.
    /// </summary>
    [Range(0.1f, 1.0f)]
    public float backItemsScale = 0.8f;
    /// <summary>
    /// The snap moves Time.deltaTime / snapLerp of the remaining distance per frame, so smaller
    /// values snap faster.
    /// </summary>
    public float snapLerp = 0.1f;
    public float minScrollVelocityToSnap = 40f;
    
    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        layout = scrollRect.content.GetComponent<VerticalLayoutGroup>();

        UpdateItems();

        SelectItem(0);
    }

    // Update is called once per frame
    void Update () {
        // Scaling and snapping need at least two items; with zero or one item the frame does
        // nothing.
        if (items == null || items.Length <= 1)
            return;
        
        for (int i = 0; i < items.Length; i++)
        {
            UpdateItems();
        }

        // Content y that the code treats as item 0's position; each later item adds one
        // itemScrollSize.
        float scrollDefaultY = -(scrollRect.content.sizeDelta.y / 2 - scrollRect.viewport.sizeDelta.y / 2);

        //calculate item size
        float itemSize = (scrollRect.content.sizeDelta.y - (layout.padding.top + layout.padding.bottom + (items.Length - 1) * layout.spacing)) / items.Length;
        //add spacing to get the painted size
        float itemScrollSize = itemSize + layout.spacing;
        //get which item is on the current position
        float scrollSelectedItemFloat = (scrollRect.content.localPosition.y - scrollDefaultY) / itemScrollSize;
        //round to select the nearer item
        selectedItem = Mathf.RoundToInt(scrollSelectedItemFloat);
        //get the items that the scroll is in the middle
        int floorSelectedItem = Mathf.FloorToInt(scrollSelectedItemFloat);
        // Worked example: content 500 high, padding 10 + 10, spacing 20, 4 items gives itemSize
        // 105 and pitch 125. An offset of 312.5 gives index 2.5, floor 2, ceil 3 and transition
        // 0.5, so with backItemsScale 0.8 both items get 0.9. At exactly 2.0, floor and ceil are
        // both 2 and the first branch gives item 2 scale 1.
        int topSelectedItem = Mathf.CeilToInt(scrollSelectedItemFloat);
        //percent of the item scroll to change between itens
        float transitionPorcent = scrollSelectedItemFloat - floorSelectedItem;
        float backItemScaleTransition = (1f - backItemsScale);

        for (int i = 0; i < items.Length; i++)
        {
            if (i == floorSelectedItem)
            {
                items[i].localScale = Vector3.one * (backItemsScale + backItemScaleTransition * (1f - transitionPorcent));
            }
            else if (i == topSelectedItem)
            {
                items[i].localScale = Vector3.one * (backItemsScale + backItemScaleTransition * transitionPorcent);
            }
            else
            {
                items[i].localScale = Vector3.one * backItemsScale;
            }

        }

        //snap
        if (!dragging)
        {
            if (Mathf.Abs(scrollRect.velocity.y) <= minScrollVelocityToSnap)
            {
                // The float variable is reused here as the target content y of the rounded item.
                scrollSelectedItemFloat = (scrollDefaultY + selectedItem * itemScrollSize);
                scrollRect.content.localPosition =
                Vector3.Lerp(scrollRect.content.localPosition, new Vector3(scrollRect.content.localPosition.x, scrollSelectedItemFloat), Time.deltaTime / snapLerp);
            }
        }
    }

    /// <summary>
    /// Jumps at once to the item's position with no lerp. Calls are ignored when there are no items
    /// or when the index is at or beyond the item count.
    /// </summary>
    public void SelectItem(int item)
    {
        if (items == null || items.Length <= 0 || items.Length <= item)
        {
            return;
        }

        selectedItem = item;

        float scrollDefaultY = -(scrollRect.content.sizeDelta.y / 2 - scrollRect.viewport.sizeDelta.y / 2);
        float itemSize = (scrollRect.content.sizeDelta.y - (layout.padding.top + layout.padding.bottom + (items.Length - 1) * layout.spacing)) / items.Length;
        float itemScrollSize = itemSize + layout.spacing;

        float scrollSelectedItemFloat = scrollDefaultY + selectedItem * itemScrollSize;

        scrollRect.content.localPosition = new Vector3(scrollRect.content.localPosition.x, scrollSelectedItemFloat);
    }

    /// <summary>
    /// Can run before Start, so it looks up the ScrollRect and layout itself if they are not cached
    /// yet.
    /// </summary>
    public void UpdateItems()
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();
            layout = scrollRect.content.GetComponent<VerticalLayoutGroup>();
        }
        
        items = new RectTransform[scrollRect.content.childCount];
        for (int i = 0; i < items.Length; i++)
        {
            // The cast requires every child of the content to be a RectTransform.
            items[i] = (RectTransform)scrollRect.content.GetChild(i);
        }
        ResizeContent();
    }

    private void ResizeContent()
    {
        if (items == null || items.Length <= 0)
            return;

        // Takes item 0's height for every item. Example: 4 items 105 high, padding 20 in total and
        // spacing 20 give 20 + 420 + 60 = 500.
        scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x, layout.padding.top + layout.padding.bottom + items[0].sizeDelta.y * items.Length + layout.spacing * (items.Length - 1));
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
    }

    
}
