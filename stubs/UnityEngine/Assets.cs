// Stand-in for Unity's asset types: Mesh (its vertex and triangle lists), Material (a colour),
// Texture, Texture2D and Sprite (blank placeholders), and AnimationCurve with its keys.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture { }

    public sealed class Sprite : Object { }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // A curve through its keys (in time order): linear between keys, held flat before the first
    // and after the last.
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }
}
