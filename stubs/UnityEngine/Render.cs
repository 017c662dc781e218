// Stand-in for the Unity engine (UnityEngine): Renderer, SpriteRenderer, Sprite, Material, Texture,
// Texture2D and ParticleSystem. Nothing is drawn; they hold what the game sets and reads.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        internal Material() { }

        /// <summary>
        /// This copy keeps only name, color and mainTexture. Unity's copy constructor also copies
        /// the shader and every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool owned;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>As in Unity, the first access gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!owned)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material();
                    owned = true;
                }
                return m_Material;
            }
            set { m_Material = value; owned = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
    }
}
