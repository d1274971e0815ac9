// Stands in for Unity's built-in components (renderers, camera, canvas, animator, particles, 2D collision).
// Nothing is drawn, played or simulated: they hold the values set on them that are read back.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Renderer : Component
    {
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
        // A disabled canvas draws nothing and takes no touch; what it holds stays active.
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    // With no controller nothing moves on: no state is ever current, and the parameters set on it are
    // not read back.
    public class Animator : Behaviour
    {
        public void SetInteger(string name, int value) { }
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name) { return false; }
    }

    // Nothing is simulated: playing and emitting leave nothing to read back.
    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) { }
        public void Emit(int count) { }
    }

    public class Collider2D : Behaviour { }

    // Nothing collides here (no physics), so no OnCollisionEnter2D is ever sent.
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }
}
