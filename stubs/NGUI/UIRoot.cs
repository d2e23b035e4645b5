// Stand-in for NGUI's UIRoot, UICamera, UIGrid, UIScrollView and UIDragScrollView (the NGUI plug-in is not
// available here). Clicks come from the host and reach widgets only while an enabled UICamera is active, as
// NGUI processes input only through enabled UICameras; a touch is raycast onto colliders for OnPress/OnDrag.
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
            RaycastHit hit;
            mPressed = Physics.Raycast(cachedCamera.ScreenPointToRay(touch.position), out hit) ? hit.collider.gameObject : null;
            if (mPressed != null) mPressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (mPressed != null && touch.phase == TouchPhase.Moved)
            mPressed.SendMessage("OnDrag", touch.deltaPosition, SendMessageOptions.DontRequireReceiver);
        else if (mPressed != null && touch.phase == TouchPhase.Ended)
        {
            mPressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            mPressed = null;
        }
    }

    internal static bool isProcessing
    {
        get
        {
            foreach (UICamera c in FindObjectsOfType(typeof(UICamera)))
                if (c.isActiveAndEnabled) return true;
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
