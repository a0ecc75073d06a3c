// Stand-in for NGUI's event classes: EventDelegate, UIEventListener, UIButton, UIButtonScale.
// Input reaches them as Unity messages sent to the touched object (OnClick, OnPress(bool), OnHover(bool),
// OnDrag(Vector2), OnDrop(GameObject)), the way NGUI's camera sends them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A call kept in a list: a callback, or a method of a MonoBehaviour named as text.</summary>
public class EventDelegate
{
    public delegate void Callback();

    readonly MonoBehaviour target;
    readonly string methodName;
    readonly Callback callback;
    bool oneShot;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (callback != null)
        {
            callback();
            return;
        }
        if (target == null || string.IsNullOrEmpty(methodName))
            return;
        MethodInfo m = null;
        for (System.Type t = target.GetType(); t != null && m == null; t = t.BaseType)
            m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, System.Type.EmptyTypes, null);
        if (m == null)
            Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
        else
            m.Invoke(target, null);
    }

    bool Same(EventDelegate other)
    {
        return callback != null ? callback == other.callback : other.callback == null && target == other.target && methodName == other.methodName;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        EventDelegate ed = new EventDelegate(callback);
        ed.oneShot = oneShot;
        return Add(list, ed);
    }

    /// <summary>Adds the call unless the list holds the same one already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
    {
        foreach (EventDelegate e in list)
            if (e.Same(ev))
                return e;
        list.Add(ev);
        return ev;
    }

    /// <summary>Runs every call of the list in order; one-shot calls are removed once run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate e in list.ToArray())
        {
            if (e.oneShot)
                list.Remove(e);
            e.Execute();
        }
    }
}

/// <summary>Forwards the input messages its object receives to delegates. A press held for
/// longPressTime seconds calls onLongPress(true), and onLongPress(false) when released.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public BoolDelegate onLongPress;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public float longPressTime = 1f;

    float pressedFor = -1f;
    bool longPressed;

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.AddMissingComponent<UIEventListener>(go);
    }

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    void OnPress(bool pressed)
    {
        if (onPress != null)
            onPress(gameObject, pressed);
        pressedFor = pressed ? 0f : -1f;
        if (!pressed && longPressed)
        {
            longPressed = false;
            if (onLongPress != null)
                onLongPress(gameObject, false);
        }
    }

    void Update()
    {
        if (pressedFor < 0 || longPressed)
            return;
        pressedFor += Time.deltaTime;
        if (pressedFor >= longPressTime)
        {
            longPressed = true;
            if (onLongPress != null)
                onLongPress(gameObject, true);
        }
    }

    void OnHover(bool over)
    {
        if (onHover != null)
            onHover(gameObject, over);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
            onDrag(gameObject, delta);
    }

    void OnDrop(GameObject dragged)
    {
        if (onDrop != null)
            onDrop(gameObject, dragged);
    }
}

/// <summary>A button: runs onClick when clicked while enabled. Disabling it turns its collider off,
/// so touches no longer reach it.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get
        {
            Collider[] c = GetComponents<Collider>();
            return enabled && (c.Length == 0 || c[0].enabled);
        }
        set
        {
            Collider[] c = GetComponents<Collider>();
            if (c.Length > 0)
                c[0].enabled = value;
            else
                enabled = value;
        }
    }

    void OnClick()
    {
        if (isEnabled)
            EventDelegate.Execute(onClick);
    }
}

/// <summary>Scales its object by <c>pressed</c> while it is held down.</summary>
public class UIButtonScale : MonoBehaviour
{
    public Vector3 pressed = new Vector3(0.95f, 0.95f, 0.95f);
    Vector3 normal;
    bool down;

    void OnPress(bool isPressed)
    {
        if (isPressed == down || isPressed && !enabled)
            return;
        down = isPressed;
        if (down)
            normal = transform.localScale;
        transform.localScale = down ? Vector3.Scale(normal, pressed) : normal;
    }
}
