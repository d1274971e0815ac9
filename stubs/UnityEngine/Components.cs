// Stands in for Unity's built-in components (renderers, camera, canvas, animator, particles, 2D collision).
// Nothing is drawn, played or simulated: they hold the values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        [field: SerializeField] public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    // Holds the parameters set on it and the state that Play names; with no controller nothing moves on.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly Dictionary<int, string> _states = new Dictionary<int, string>();

        public void SetInteger(string name, int value) { _ints[name] = value; }
        // As in Unity, GetBool also reads whether a trigger is set.
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { _bools[name] = true; }
        public void ResetTrigger(string name) { _bools[name] = false; }

        public void Play(string stateName, int layer = -1) { _states[layer < 0 ? 0 : layer] = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state;
            return new AnimatorStateInfo(_states.TryGetValue(layerIndex, out state) ? state : null);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;
        internal AnimatorStateInfo(string name) { _name = name; }
        public bool IsName(string name) { return _name != null && (_name == name || name.EndsWith("." + _name)); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true;
        }
        public void Emit(int count) { particleCount += count; }
    }

    public class Collider2D : Behaviour { }

    // Nothing collides here (no physics), so no OnCollisionEnter2D is ever sent.
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
}
