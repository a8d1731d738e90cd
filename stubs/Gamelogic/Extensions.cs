// Replacement for the Gamelogic Extensions asset: base behaviour and helper extensions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gamelogic.Extensions
{
    public class GLMonoBehaviour : MonoBehaviour
    {
    }

    public static class VectorExtensions
    {
        public static Vector2 HadamardMul(this Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }
    }

    public static class TransformExtensions
    {
        public static void DestroyChildren(this Transform transform)
        {
            var children = new List<Transform>();

            for (var i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }

            foreach (var child in children)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
    }

    public static class ComponentExtensions
    {
        public static T Instantiate<T>(this T prefab) where T : Component
        {
            return UnityEngine.Object.Instantiate(prefab);
        }
    }
}

namespace Gamelogic.Extensions.Internal
{
    [AttributeUsage(AttributeTargets.Class)]
    public class VersionAttribute : Attribute
    {
        public VersionAttribute(int major, int minor, int patch)
        {
        }
    }
}
