// Stand-in for Unity's terrain (UnityEngine): a terrain holds its data; the data holds its layers and a splat (alpha) map.
namespace UnityEngine
{
    public sealed class TerrainLayer : Object { }

    public sealed class TerrainData : Object
    {
        private float[,,] m_Alphamaps = new float[0, 0, 0];
        private TerrainLayer[] m_Layers = new TerrainLayer[0];

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        /// <summary>
        /// Nothing here sets these, so they stay 0 and every alphamap is empty, whereas Unity's
        /// terrain data has a nonzero alphamap resolution.
        /// </summary>
        public int alphamapWidth { get; private set; }
        public int alphamapHeight { get; private set; }

        public TerrainLayer[] terrainLayers
        {
            get => (TerrainLayer[])m_Layers.Clone();
            set
            {
                m_Layers = value ?? new TerrainLayer[0];
                m_Alphamaps = new float[alphamapHeight, alphamapWidth, m_Layers.Length];
            }
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var result = new float[height, width, m_Layers.Length];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                    for (int k = 0; k < m_Layers.Length; k++)
                        result[i, j, k] = m_Alphamaps[y + i, x + j, k];
            return result;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++)
                    for (int k = 0; k < map.GetLength(2) && k < m_Layers.Length; k++)
                        m_Alphamaps[y + i, x + j, k] = map[i, j, k];
        }
    }

    public sealed class Terrain : Behaviour
    {
        public static Terrain activeTerrain => Object.FindObjectOfType<Terrain>();

        public TerrainData terrainData { get; set; }
    }
}
