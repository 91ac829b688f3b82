// Stand-in for Unity's UnityEngine.UI (uGUI) and UnityEngine.Events: plain working replacement, not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_AlphaHitTestMinimumThreshold;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float alphaHitTestMinimumThreshold { get { return m_AlphaHitTestMinimumThreshold; } set { m_AlphaHitTestMinimumThreshold = value; } }

        public void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = new Vector2(m_Sprite.textureRect.width, m_Sprite.textureRect.height);
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; } }

        // No font here: 14 units per character.
        public float preferredWidth { get { return 14f * (m_Text == null ? 0 : m_Text.Length); } }
    }

    public class Button : MonoBehaviour
    {
        [SerializeField] UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick { get { return m_OnClick; } }
    }

    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType { Unrestricted, Elastic }

        [SerializeField] MovementType m_MovementType = MovementType.Elastic;

        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        // No layout here: no gap between children.
        public float spacing { get { return 0; } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio { get; set; }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        // One result per active, enabled, raycastTarget Graphic under this object whose rectangle holds the point.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (gameObject.activeInHierarchy) Collect(transform, eventData.position, resultAppendList);
        }

        static void Collect(Transform t, Vector2 point, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeSelf) return;
            foreach (Component c in t.gameObject.m_Components)
                if (c is Graphic g && g.enabled && g.raycastTarget && Contains(g.rectTransform, point)) hits.Add(new RaycastResult());
            foreach (Transform child in t.m_Children) Collect(child, point, hits);
        }

        static bool Contains(RectTransform r, Vector2 point)
        {
            Vector3 center = r.position, scale = r.lossyScale;
            Vector2 size = r.sizeDelta;
            // This test takes the position as the centre of the rectangle, as with a pivot of
            // (0.5, 0.5), and it ignores rotation and alphaHitTestMinimumThreshold. Unity uses the
            // real pivot and rotation, and can reject clear pixels of a sprite.
            return Math.Abs(point.x - center.x) <= size.x * Math.Abs(scale.x) / 2 && Math.Abs(point.y - center.y) <= size.y * Math.Abs(scale.y) / 2;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }
}
