// Stand-in for the Unity engine's API (not Unity's code): 2D bodies, boxes, contacts, sprites, UI text
// and scenes.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool freezeRotation;
    }

    // A box of the given size centred on its object's position, read by the contact step.
    public class BoxCollider2D : Component
    {
        public Vector2 size;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Replaces the scene with the host's scene of that index.
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
