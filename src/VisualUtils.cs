using UnityEngine;

/// <summary>
/// 界面对象的工具方法
/// </summary>
public static class VisualUtils {
    /// <summary>
    /// 新建一个挂有 T 组件的界面对象
    /// </summary>
    public static GameObject NewUIObj<T>(string name) where T : Component, new() {
        GameObject obj = new GameObject(name);
        obj.AddComponent<T>();
        return obj;
    }
}
