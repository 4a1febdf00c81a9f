// Stand-in for UnityEngine.SpriteRenderer: keeps its sprite, tint and size; draws nothing.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
    }
}
