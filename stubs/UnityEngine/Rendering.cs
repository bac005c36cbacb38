// Stand-in for Unity's scene rendering components and layers: Camera (Camera.main is the first
// active one; an orthographic view for ScreenToWorldPoint), MeshRenderer, MeshFilter,
// RectTransform and LayerMask. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        // Half the view's height in world units.
        public float orthographicSize = 5f;

        // A screen point in pixels, z being the distance along the view, to world space.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = 2f * orthographicSize / Screen.height;
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
        }
    }

    public class MeshRenderer : Behaviour
    {
        Material m_Material;
        bool m_Own;

        // Reading gives this renderer its own copy of a shared material, as in the engine.
        public Material material
        {
            get
            {
                if (m_Material != null && !m_Own) { m_Material = Instantiate(m_Material); m_Own = true; }
                return m_Material;
            }
            set { m_Material = value; m_Own = false; }
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }

    // A UI transform; AddComponent<RectTransform>() puts it in the place of the Transform. The
    // anchors and pivot are taken as centred, so the anchored position is the local position.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            return layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
        }
    }
}
