/*
 * Small helpers: null and blank checks, list joining, enum names, starting jobs, and shortcuts for
 * GameObject hierarchy and position.
 */
using System;
using System.Collections.Generic;
using FF.Worker;
using UnityEngine;

/// <summary>
/// 框架的扩展方法
/// </summary>
public static class FFExtensions {
    public static bool IsNull(this object obj) {
        return obj == null;
    }

    public static bool IsNotNull(this object obj) {
        return obj != null;
    }

    public static bool IsBlank(this string str) {
        // Whitespace counts as blank: "  " is blank, " a " is not.
        return string.IsNullOrEmpty(str) || str.Trim().Length == 0;
    }

    public static bool IsNotBlank(this string str) {
        return !str.IsBlank();
    }

    public static bool IsBlank<T>(this IList<T> list) {
        return list == null || list.Count == 0;
    }

    public static bool IsNotBlank<T>(this IList<T> list) {
        return !list.IsBlank();
    }

    public static bool IsNotBlank<T>(this List<T> list) {
        // A null List counts as blank, so this returns false for it.
        return !((IList<T>)list).IsBlank();
    }

    public static string ToString<T>(this List<T> list, string separator) {
        // string.Join calls ToString on each element: a list of 1, 2, 3 with "," gives "1,2,3".
        return string.Join(separator, list);
    }

    public static string GetName(this Enum value) {
        // Returns null for a value that matches no member, such as a number cast to the enum.
        return Enum.GetName(value.GetType(), value);
    }

    public static Yieldable RunAsJob(this IEnumerator<Yieldable> job) {
        // Hands the enumerator to the shared JobCenter and returns the job, which callers can
        // yield to wait on it.
        return JobCenter.Ins.RunJob(job);
    }

    public static GameObject GetParent(this GameObject obj) {
        Transform parent = obj.transform.parent;
        // A root object gives null.
        return parent == null ? null : parent.gameObject;
    }

    public static GameObject GetChildAt(this GameObject obj, int index) {
        return obj.transform.GetChild(index).gameObject;
    }

    public static GameObject AddTo(this GameObject obj, GameObject parent, bool worldPositionStays = false) {
        // With worldPositionStays false the local transform is kept, so the object takes its place
        // relative to the new parent.
        obj.transform.SetParent(parent.transform, worldPositionStays);
        return obj;
    }

    public static RectTransform GetRectTrans(this GameObject obj) {
        return obj.GetComponent<RectTransform>();
    }

    public static GameObject ResetPosition(this GameObject obj, Space space) {
        // Space.Self zeroes the local position; any other space zeroes the world position.
        if (space == Space.Self) {
            obj.transform.localPosition = Vector3.zero;
        } else {
            obj.transform.position = Vector3.zero;
        }
        return obj;
    }
}
