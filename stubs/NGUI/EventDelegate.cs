// Stand-in for NGUI's EventDelegate (the NGUI plug-in is not available here): a callback, or a
// (target, method name) pair with optional parameters called by reflection as the inspector sets it up.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;
        [NonSerialized] public Type expectedType = typeof(void);
        [NonSerialized] object mValue;

        public Parameter() { }
        public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; }

        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                if (obj == null) return null;
                if (string.IsNullOrEmpty(this.field))
                {
                    var go = obj as GameObject;
                    if (go != null && typeof(Component).IsAssignableFrom(expectedType)) return go.GetComponent(expectedType);
                    return obj;
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                var f = obj.GetType().GetField(this.field, flags);
                if (f != null) return f.GetValue(obj);
                var p = obj.GetType().GetProperty(this.field, flags);
                return p != null ? p.GetValue(obj) : null;
            }
            set { mValue = value; }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    public bool oneShot;

    Callback mCachedCallback;
    bool mRawDelegate;
    MethodInfo mMethod;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    public Parameter[] parameters
    {
        get
        {
            var m = FindMethod();
            if (m != null && (mParameters == null || mParameters.Length != m.GetParameters().Length))
            {
                var old = mParameters;
                mParameters = Array.ConvertAll(m.GetParameters(), p => new Parameter());
                if (old != null) Array.Copy(old, mParameters, Math.Min(old.Length, mParameters.Length));
            }
            return mParameters;
        }
    }

    public bool isValid
    {
        get { return (mRawDelegate && mCachedCallback != null) || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    void Set(Callback call)
    {
        if (call == null) return;
        mCachedCallback = call;
        mTarget = call.Target as MonoBehaviour;
        mRawDelegate = mTarget == null;
        mMethodName = mRawDelegate ? null : call.Method.Name;
    }

    MethodInfo FindMethod()
    {
        if (mMethod != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return mMethod;
        for (var t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == mMethodName) { mMethod = m; break; }
        if (mMethod == null) Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
        return mMethod;
    }

    public bool Execute()
    {
        if (mCachedCallback != null) { mCachedCallback(); return true; }
        if (mTarget == null) return false;
        var m = FindMethod();
        if (m == null) return false;
        var infos = m.GetParameters();
        object[] args = null;
        if (infos.Length > 0)
        {
            args = new object[infos.Length];
            var ps = parameters;
            for (int i = 0; i < infos.Length; i++)
            {
                ps[i].expectedType = infos[i].ParameterType;
                args[i] = ps[i].value;
                if (args[i] == null && infos[i].ParameterType.IsValueType) args[i] = Activator.CreateInstance(infos[i].ParameterType);
            }
        }
        m.Invoke(mTarget, args);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        var call = obj as Callback;
        if (call != null)
        {
            if (call.Equals(mCachedCallback)) return true;
            return mTarget != null && ReferenceEquals(call.Target, mTarget) && mMethodName == call.Method.Name;
        }
        var del = obj as EventDelegate;
        if (del == null) return false;
        if (mRawDelegate || del.mRawDelegate) return mCachedCallback != null && mCachedCallback.Equals(del.mCachedCallback);
        return mTarget == del.mTarget && mMethodName == del.mMethodName;
    }

    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            var del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (Exception ex) { Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        if (list == null) return null;
        foreach (var d in list) if (d != null && d.Equals(callback)) return d;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
    {
        if (list == null || ev == null) return;
        foreach (var d in list) if (d != null && d.Equals(ev)) return;
        list.Add(new EventDelegate(ev.mTarget, ev.mMethodName)
        {
            mParameters = ev.mParameters, mCachedCallback = ev.mCachedCallback, mRawDelegate = ev.mRawDelegate, oneShot = oneShot
        });
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        int i = list.FindIndex(d => d != null && d.Equals(callback));
        if (i < 0) return false;
        list.RemoveAt(i);
        return true;
    }
}
