// Stand-in for the engine's built-in components (UnityEngine): TextMesh, SpriteRenderer, LineRenderer, Collider,
// AudioSource, Animation. Nothing is drawn or heard; the components keep what they are given.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[0];

        public void SetVertexCount(int count) => System.Array.Resize(ref points, count);
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    /// <summary>Taps reach a button only while its collider is enabled.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animation : Behaviour
    {
        /// <summary>The last clip played.</summary>
        public string ClipName { get; private set; }
        public void Play(string animation) => ClipName = animation;
    }
}
