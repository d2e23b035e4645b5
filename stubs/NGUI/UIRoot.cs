// Stand-in for NGUI's UIRoot, UICamera, UIGrid, UIScrollView and UIDragScrollView (the NGUI plug-in is not
// available here). Clicks come from the host and reach widgets only while an enabled UICamera of a UIRoot is
// active, as NGUI processes input only through enabled UICameras. A touch is raycast onto colliders for
// OnPress/OnDrag, and OnClick when it is released over the object it pressed: a UICamera under a UIRoot sees
// the colliders under a UIRoot (NGUI's UI layer), one on a world camera the others.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualHeight = 720;
}

public class UICamera : MonoBehaviour
{
    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    public static UICamera current;
    public static Vector2 lastTouchPosition;

    GameObject mPressed;

    void Update()
    {
        if (Input.touchCount == 0) return;
        Touch touch = Input.touches[0];
        current = this;
        lastTouchPosition = touch.position;
        if (touch.phase == TouchPhase.Began)
        {
            mPressed = Raycast(touch.position);
            if (mPressed != null) mPressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (mPressed != null && touch.phase == TouchPhase.Moved)
            mPressed.SendMessage("OnDrag", touch.deltaPosition, SendMessageOptions.DontRequireReceiver);
        else if (mPressed != null && touch.phase == TouchPhase.Ended)
        {
            mPressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (Raycast(touch.position) == mPressed) mPressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            mPressed = null;
        }
    }

    GameObject Raycast(Vector2 position)
    {
        bool ui = GetComponentInParent<UIRoot>() != null;
        foreach (var hit in Physics.RaycastAll(cachedCamera.ScreenPointToRay(position)))
            if ((hit.collider.GetComponentInParent<UIRoot>() != null) == ui) return hit.collider.gameObject;
        return null;
    }

    internal static bool isProcessing
    {
        get
        {
            foreach (UICamera c in FindObjectsOfType(typeof(UICamera)))
                if (c.isActiveAndEnabled && c.GetComponentInParent<UIRoot>() != null) return true;
            return false;
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in transform)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// Nothing is clipped or dragged here, so content never lies outside the bounds.
    public bool RestrictWithinBounds(bool instant) { return false; }
}

public class UIDragScrollView : MonoBehaviour
{
}
