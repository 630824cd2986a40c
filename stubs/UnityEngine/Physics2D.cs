// Stand-in for Unity's engine: 2D trigger colliders; the engine's frame loop sends their messages.
namespace UnityEngine
{
    public class Collider2D : Component { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // centre and half size on the screen: position + offset and size, both times |localScale|; rotation ignored
        internal (Vector2, Vector2) Box()
        {
            var s = transform.localScale;
            float sx = System.Math.Abs(s.x), sy = System.Math.Abs(s.y);
            var p = transform.position;
            return (new Vector2(p.x + offset.x * sx, p.y + offset.y * sy), new Vector2(size.x * sx / 2, size.y * sy / 2));
        }
    }

    public sealed class Rigidbody2D : Component { }
}
