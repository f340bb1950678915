// Stand-in for the Unity engine: the UI components (UnityEngine.UI) and pointer events (UnityEngine.EventSystems).
using System;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// Plain data: nothing is drawn, and ScrollRect positions move no content. GridLayoutGroup
    /// places cells only when Arrange is called, with no spacing or padding, unlike Unity's
    /// automatic layout.
    /// </summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth;
        public float preferredHeight;
        public bool ignoreLayout;
    }

    /// <summary>Lays its active children out in rows of cellSize from the top left corner of its own rect.</summary>
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize;

        internal void Arrange()
        {
            RectTransform rect = (RectTransform)transform;
            int columns = Math.Max(1, (int)(rect.sizeDelta.x / cellSize.x + 0.001f));
            Transform[] cells = rect.children.Where(c => c.gameObject.activeSelf && !(c.GetComponent<LayoutElement>()?.ignoreLayout ?? false)).ToArray();
            for (int i = 0; i < cells.Length; i++)
            {
                ((RectTransform)cells[i]).sizeDelta = cellSize;
                cells[i].localPosition = new Vector3(-rect.sizeDelta.x / 2 + cellSize.x * (i % columns + 0.5f), rect.sizeDelta.y / 2 - cellSize.y * (i / columns + 0.5f), 0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
