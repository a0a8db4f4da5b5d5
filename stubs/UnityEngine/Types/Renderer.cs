// Stand-in for UnityEngine.Renderer, MeshRenderer and LineRenderer (Unity engine, not available here). They hold their values and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;
        private bool m_Instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_Material;
            set { m_Material = value; m_Instanced = false; }
        }

        // Like the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (m_Material != null && !m_Instanced)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m_Instanced = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                var p = new Vector3[value < 0 ? 0 : value];
                System.Array.Copy(m_Positions, p, System.Math.Min(p.Length, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position;
        }

        // Extra points beyond positionCount are dropped.
        public void SetPositions(Vector3[] positions)
        {
            int n = System.Math.Min(positions.Length, m_Positions.Length);
            System.Array.Copy(positions, m_Positions, n);
        }
    }
}
