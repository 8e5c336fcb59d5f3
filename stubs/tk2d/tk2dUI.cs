// Stand-in for the 2D toolkit's UI items and layouts (tk2d): taps are simulated, layouts only parent their items.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName;

    /// <summary>A tap: refused (false) unless the item is enabled, active and has an enabled Collider; else raises
    /// OnClick, then sends SendMessageOnClickMethodName to sendMessageTarget.</summary>
    public bool SimulateClick()
    {
        var c = GetComponent<Collider>();
        if (!enabled || !gameObject.activeInHierarchy || c == null || !c.enabled) return false;
        Engine.Try(OnClick);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public class tk2dUILayout : MonoBehaviour { }

public class tk2dUILayoutItem
{
    public static tk2dUILayoutItem FixedSizeLayoutItem() => new tk2dUILayoutItem();
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public tk2dUILayoutContainer ContentLayoutContainer;
}

public class tk2dUILayoutContainer : tk2dUILayout
{
    List<tk2dUILayout> items = new List<tk2dUILayout>();

    public int ItemCount => items.Count;

    /// <summary>Parents the layout's transform under the container's, at that position.</summary>
    public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
    {
        index = Math.Clamp(index, 0, items.Count);
        items.Insert(index, layout);
        layout.transform.SetParent(transform, index);
    }
}
