using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Extensions
{
    public static void Destroy(this GameObject gameObject)
    {
        Object.Destroy(gameObject);
    }

    // the components of that type in the scene's root objects and their children
    public static T[] FindObjectsOfType<T>(this Scene scene)
    {
        var result = new List<T>();
        foreach (var root in scene.GetRootGameObjects())
        {
            result.AddRange(root.GetComponentsInChildren<T>());
        }
        return result.ToArray();
    }
}
