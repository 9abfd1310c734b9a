// Stand-in for NGUI's EventDelegate: a callback or a method named on a MonoBehaviour, called by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    /// <summary>
    /// One argument of a named-method delegate: the member <c>field</c> of <c>obj</c>, or <c>obj</c>
    /// itself when it has no such member.
    /// </summary>
    public class Parameter
    {
        public object obj;
        public string field;

        public Parameter() { }

        public Parameter(object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public object value
        {
            get
            {
                string name = this.field;
                if (obj == null) return null;
                if (!string.IsNullOrEmpty(name))
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    Type type = obj.GetType();
                    FieldInfo fi = type.GetField(name, flags);
                    if (fi != null) return fi.GetValue(obj);
                    PropertyInfo pi = type.GetProperty(name, flags);
                    if (pi != null && pi.GetIndexParameters().Length == 0) return pi.GetValue(obj);
                }
                return obj;
            }
        }
    }

    private MonoBehaviour mTarget;
    private string mMethodName;
    private Callback mCallback;
    private MethodInfo mMethod;
    private Parameter[] mParameters;
    private bool mCached;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>One slot per parameter of the named method, filled by the caller.</summary>
    public Parameter[] parameters
    {
        get
        {
            Cache();
            return mParameters;
        }
    }

    private void Cache()
    {
        if (mCached) return;
        mCached = true;
        mParameters = new Parameter[0];
        if ((object)mTarget == null || string.IsNullOrEmpty(mMethodName)) return;

        // Walk up the class chain so private methods of base classes are found too.
        for (Type type = mTarget.GetType(); type != null && mMethod == null; type = type.BaseType)
        {
            foreach (MethodInfo mi in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (mi.Name == mMethodName)
                {
                    mMethod = mi;
                    break;
                }
            }
        }
        if (mMethod == null)
        {
            Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
            return;
        }
        int count = mMethod.GetParameters().Length;
        mParameters = new Parameter[count];
        for (int i = 0; i < count; ++i) mParameters[i] = new Parameter();
    }

    /// <summary>Calls the callback or the named method; false when there is nothing to call.</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        Cache();
        if (mMethod == null || mTarget == null) return false;

        object[] args = new object[mParameters.Length];
        for (int i = 0; i < args.Length; ++i)
        {
            args[i] = (mParameters[i] != null) ? mParameters[i].value : null;
        }
        mMethod.Invoke(mTarget, args);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A handler may add or remove delegates; run a copy, skipping ones removed meanwhile.
        EventDelegate[] copy = list.ToArray();
        foreach (EventDelegate del in copy)
        {
            if (del != null && list.Contains(del)) del.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate del in list)
        {
            if (del != null && del.mCallback == callback) return del;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].mCallback == callback)
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
