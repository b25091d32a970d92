// Stand-in for Unity's UI (Text, Image, Button, Slider), UnityEvent, and the 2D components the game
// uses (Sprite, Font, SpriteRenderer, Rigidbody2D, Collider2D, BoxCollider2D). There is no renderer:
// these only hold their values.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the values the game sets on UI, event and 2D components, with no drawing, layout or
    /// physics step. The internal Overlaps treats both colliders as axis-aligned boxes centred on
    /// their transforms. It reports a hit only when the centres are closer than the summed
    /// half-sizes on both axes. A plain Collider2D counts as 1 by 1 and a BoxCollider2D as its
    /// size, so two unit boxes exactly 1 apart do not overlap.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 extents
        {
            get { return new Vector2(0.5f, 0.5f); }
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < extents.x + other.extents.x && Math.Abs(a.y - b.y) < extents.y + other.extents.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 extents
        {
            get { return size * 0.5f; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// Unity clamps fillAmount to the range 0 to 1; this field keeps any value.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Unity's Slider clamps value between minValue and maxValue; here there is no minValue and
        /// value is never clamped.
        /// </summary>
        public float value;
        public float maxValue = 1f;
    }
}
