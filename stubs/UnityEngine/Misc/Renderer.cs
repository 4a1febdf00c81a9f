// Stand-in for UnityEngine.Renderer: keeps its materials, sorting order and enabled flag; draws nothing.
// As in Unity, reading material/materials first gives this renderer its own copies of the shared
// materials, so a tint set through them touches only this renderer.
// A renderer on a placeholder object stands for one from a prefab whose materials are art that
// is not written: it holds as many blank materials as a character's renderer (body, face, cloth,
// eye, mouth) so the game's material slots exist.
namespace UnityEngine
{
    public class Renderer : Component
    {
        const int PlaceholderMaterialCount = 5;

        Material[] m_Materials;
        // Set once this renderer holds its own copies; a copy of the renderer starts without it.
        object m_OwnCopies;

        public bool enabled = true;
        public int sortingOrder;

        Material[] OwnMaterials()
        {
            if (m_Materials == null)
            {
                int count = m_GameObject != null && m_GameObject.m_Lenient ? PlaceholderMaterialCount : 0;
                m_Materials = new Material[count];
                for (int i = 0; i < count; i++) m_Materials[i] = new Material();
                m_OwnCopies = new object();
            }
            if (m_OwnCopies == null)
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
                }
                m_OwnCopies = new object();
            }
            return m_Materials;
        }

        // The first material; a renderer without one gets a blank material.
        public Material material
        {
            get
            {
                if (OwnMaterials().Length == 0) m_Materials = new[] { new Material() };
                return m_Materials[0];
            }
            set
            {
                if (OwnMaterials().Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] materials
        {
            get { return (Material[])OwnMaterials().Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_OwnCopies = new object();
            }
        }
    }
}
