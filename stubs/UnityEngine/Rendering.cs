// Stand-in for Unity's engine: sprites, materials, the animator, sound and the camera. Nothing is
// drawn or played: each keeps the state that the scripts read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    /// <summary>
    /// Colours and floats by property name; 0 or clear when never set.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new();
        private readonly Dictionary<string, float> floats = new();

        public Material() { }

        public Material(Material source)
        {
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public Material material = new Material();
    }

    /// <summary>
    /// The part of a .controller asset that the scripts rely on: the state each trigger enters, and
    /// for a state that ends, its length and animation events (a time and a method name).
    /// </summary>
    public class AnimatorController
    {
        internal readonly Dictionary<string, string> triggers = new();
        internal readonly Dictionary<string, (float length, (float time, string method)[] events)> clips = new();

        public AnimatorController On(string trigger, string state, float length = 0, params (float time, string method)[] events)
        {
            triggers[trigger] = state;
            if (length > 0) clips[state] = (length, events);
            return this;
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private AnimatorController controller;
        private readonly Dictionary<string, bool> bools = new();
        private string state = "Idle";
        private float stateTime;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        /// <summary>
        /// Enters the state the controller maps the trigger to; an unmapped trigger changes nothing.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (controller != null && controller.triggers.TryGetValue(name, out string next))
            {
                state = next;
                stateTime = 0;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        /// <summary>
        /// Runs once a frame: sends each event whose time is reached to every script on this object,
        /// and returns to "Idle" when the state's length has run.
        /// </summary>
        internal void Advance()
        {
            if (controller == null || !controller.clips.TryGetValue(state, out var clip)) return;
            string playing = state;
            float from = stateTime;
            stateTime += Time.deltaTime;
            foreach (var (time, method) in clip.events)
            {
                if (state == playing && time >= from && (time < stateTime || stateTime >= clip.length))
                {
                    Host.SendAll(gameObject, method);
                }
            }
            if (state == playing && stateTime >= clip.length)
            {
                state = "Idle";
                stateTime = 0;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => state == name;
    }

    public class AudioSource : Behaviour
    {
        private float level = 1;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get => level;
            set => level = Mathf.Clamp(value, 0, 1);
        }

        public void Play() => isPlaying = true;
    }

    /// <summary>
    /// An orthographic camera of orthographicSize 5 on a 1920x1080 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main =>
            Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            const float unit = 2 * 5f / 1080;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - 960) * unit, at.y + (position.y - 540) * unit, at.z + position.z);
        }
    }

    /// <summary>
    /// Editor drawing: nothing is drawn here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
