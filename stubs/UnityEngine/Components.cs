// A stand-in for Unity's engine, written from the scripts' calls: the built-in components, which hold state only
// (no drawing and no sound), trigger contacts, and the attributes.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A circle around its object, its radius under half a tile so that neighbouring tiles do not touch.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal const float radius = 0.4f;

        internal bool Touches(Collider2D other)
        {
            return Vector3.Distance(transform.position, other.transform.position) < radius + radius;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first active collider, on a layer in the mask, whose circle overlaps; else null.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D collider in Engine.Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && Vector3.Distance(point, collider.transform.position) < radius + Collider2D.radius)
                {
                    return collider;
                }
            }
            return null;
        }
    }

    public class Animator : Behaviour
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        private float? fixedAspect;

        /// <summary>
        /// The screen's width over its height, until it is set.
        /// </summary>
        public float aspect
        {
            get { return fixedAspect ?? (float)Screen.width / Screen.height; }
            set { fixedAspect = value; }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
