// Stand-in for NGUI's input controls UIButton, UIToggle, UIProgressBar and UISlider (the NGUI plug-in is
// not available here): the host's click arrives as the "OnClick" message; values notify onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Only the component's enabled flag is read and set here, where NGUI's UIButton also checks
    /// and toggles the collider.
    /// </summary>
    public bool isEnabled { get { return enabled; } set { enabled = value; } }

    public void AddListener(EventDelegate.Callback callback) { EventDelegate.Add(onClick, callback); }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled && UICamera.isProcessing)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled && UICamera.isProcessing) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle t in FindObjectsOfType(typeof(UIToggle)))
                if (t != this && t.group == group && t.mStarted) t.Set(false);
        mIsActive = state;
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnDragFinished onDragFinished;

    [SerializeField] protected float mValue = 1f;

    bool mStarted;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = System.Math.Clamp(value, 0f, 1f);
            if (mValue == val) return;
            mValue = val;
            if (mStarted) Notify();
        }
    }

    protected void Start()
    {
        mStarted = true;
        Notify();
    }

    void Notify()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}

public class UISlider : UIProgressBar
{
    // The value follows the touch along the slider's collider, from its left edge (0) to its right edge (1).
    void OnPress(bool pressed)
    {
        if (pressed) OnDrag(Vector2.zero);
        else if (onDragFinished != null) onDragFinished();
    }

    void OnDrag(Vector2 delta)
    {
        Bounds b = GetComponent<Collider>().bounds;
        Ray ray = UICamera.current.cachedCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        float enter;
        if (new Plane(Vector3.back, b.center).Raycast(ray, out enter))
            value = (ray.GetPoint(enter).x - b.min.x) / b.size.x;
    }
}
