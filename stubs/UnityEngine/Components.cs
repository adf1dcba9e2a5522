// Stand-in for the Unity engine: cameras, renderers and their blank sprites and textures, Animator, audio,
// and 2D physics (velocity only: no gravity, no collision detection; the host delivers contacts).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>The camera on the active object tagged MainCamera.</summary>
        public static Camera main { get { foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera")) { Camera c = g.GetComponent<Camera>(); if (c != null) return c; } return null; } }
        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2f + Screen.width / 2f, (p.y - c.y) / orthographicSize * Screen.height / 2f + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth, c.y + (p.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + p.z);
        }
    }

    /// <summary>A blank texture: a name and a size in pixels.</summary>
    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "white" }; } }
    }

    /// <summary>A blank sprite: a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;
        public Texture2D texture;
        public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
        public Bounds bounds { get { return new Bounds(Vector3.zero, size); } }
        public Rect rect { get { return new Rect(0, 0, size.x * 100, size.y * 100); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        protected virtual Vector3 LocalSize { get { return Vector3.zero; } }
        /// <summary>The box around the sprite (or mesh) sized by the scale and turned by the z rotation, at the object's position.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
                double r = transform.eulerAngles.z * Math.PI / 180;
                float c = Math.Abs((float)Math.Cos(r)), n = Math.Abs((float)Math.Sin(r)), x = Math.Abs(s.x), y = Math.Abs(s.y);
                return new Bounds(transform.position, new Vector3(x * c + y * n, x * n + y * c, Math.Abs(s.z)));
            }
        }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        protected override Vector3 LocalSize { get { return sprite == null ? Vector3.zero : (Vector3)sprite.size; } }
    }
    public class MeshRenderer : Renderer
    {
        /// <summary>The mesh's size in local units (set by the host; there is no mesh here).</summary>
        public Vector3 meshSize = Vector3.one;
        protected override Vector3 LocalSize { get { return meshSize; } }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public bool IsName(string name) { return state == name; }
    }
    /// <summary>Play sets the state; normalizedTime runs 0→1 per second of game time.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        float time;
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; time = normalizedTime < 0 ? 0 : normalizedTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state, normalizedTime = time }; }
        internal void Advance(float dt) { if (isEnabled) time += dt; }
    }

    /// <summary>A blank clip: a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }
    /// <summary>isPlaying from Play until the clip's length has passed (never, when looping) or Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        float played = -1;
        public bool isPlaying { get { return played >= 0 && clip != null && (loop || played < clip.length); } }
        public void Play() { played = 0; }
        public void Stop() { played = -1; }
        internal void Advance(float dt) { if (played >= 0) played += dt; }
    }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1f;
        public bool isKinematic;
        public CollisionDetectionMode2D collisionDetectionMode;
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); } }
        public void AddForce(Vector2 force) { velocity = velocity + force * Time.fixedDeltaTime; }
        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
        /// <summary>The physics step: moves by the velocity and turns by the angular velocity (degrees a second).</summary>
        internal void Step(float dt)
        {
            if (dt <= 0) return;
            transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0) rotation = rotation + angularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class PolygonCollider2D : Collider2D { }

    public class Joint2D : Behaviour { }
    public class WheelJoint2D : Joint2D { public Vector2 connectedAnchor; }

    /// <summary>What a collision message tells of the other object.</summary>
    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider2D collider { get { return gameObject.GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody { get { return gameObject.GetComponent<Rigidbody2D>(); } }
    }
}
