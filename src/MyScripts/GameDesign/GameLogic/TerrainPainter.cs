/*
 * Writes one terrain layer into the alphamap cells within paintSize world units of a point, and
 * another layer into the ring beyond it out to paintSize times one plus _borderSize. PaintSpot
 * converts the point and the outer radius into alphamap cells. It reads only the clamped rectangle
 * around them, rewrites the cells in range and writes the rectangle back in one call.
 */
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Paints the active terrain's texture layers around a spot: inside the radius the "in" layer
    /// takes over, in a ring just outside it the "out" layer (a soft border).
    /// </summary>
    public class TerrainPainter : MonoBehaviour
    {
        #region Setup
        [Header("======== TERRAIN PAINTER")]
        [Tooltip("Terrain to paint; the active terrain when empty.")]
        [SerializeField] private Terrain _terrain;
        /// <summary>
        /// E.g. paintSize 4 and 0.5 give an outer radius of 6 world units, so the ring is 2 units
        /// wide; 0 leaves no ring.
        /// </summary>
        [Tooltip("Width of the border ring, as a fraction of the paint size.")]
        [SerializeField, Range(0f, 1f)] private float _borderSize = 0.5f;
        #endregion

        public void PaintSpot(Vector3 worldPos, float paintSize, TerrainLayer layerIn, TerrainLayer layerOut)
        {
            Terrain terrain = _terrain != null ? _terrain : Terrain.activeTerrain;
            if (terrain == null || terrain.terrainData == null) return;

            TerrainData data = terrain.terrainData;
            int idIn = System.Array.IndexOf(data.terrainLayers, layerIn);
            int idOut = System.Array.IndexOf(data.terrainLayers, layerOut);
            // IndexOf gives -1 for a layer the terrain does not hold, so nothing is painted unless
            // both layers are already in its layer list.
            if (idIn < 0 || idOut < 0) return;

            // World position to alphamap cells.
            Vector3 local = worldPos - terrain.transform.position;
            float cellsPerUnitX = data.alphamapWidth / data.size.x;
            float cellsPerUnitZ = data.alphamapHeight / data.size.z;
            float outerRadius = paintSize * (1f + _borderSize);
            // Rounded up so the rectangle covers the whole circle. E.g. 512 cells over 1000 units
            // is 0.512 cells per unit, so a radius of 6 units is 3.072 cells and becomes 4.
            int radiusX = Mathf.CeilToInt(outerRadius * cellsPerUnitX);
            int radiusZ = Mathf.CeilToInt(outerRadius * cellsPerUnitZ);
            int centerX = Mathf.RoundToInt(local.x * cellsPerUnitX);
            int centerZ = Mathf.RoundToInt(local.z * cellsPerUnitZ);

            int startX = Mathf.Clamp(centerX - radiusX, 0, data.alphamapWidth);
            int startZ = Mathf.Clamp(centerZ - radiusZ, 0, data.alphamapHeight);
            int width = Mathf.Clamp(centerX + radiusX, 0, data.alphamapWidth) - startX;
            int height = Mathf.Clamp(centerZ + radiusZ, 0, data.alphamapHeight) - startZ;
            if (width <= 0 || height <= 0) return;

            float[,,] maps = data.GetAlphamaps(startX, startZ, width, height);
            int layers = maps.GetLength(2);
            for (int z = 0; z < height; z++)
            {
                for (int x = 0; x < width; x++)
                {
                    float dx = (startX + x - centerX) / cellsPerUnitX;
                    float dz = (startZ + z - centerZ) / cellsPerUnitZ;
                    float distance = Mathf.Sqrt(dx * dx + dz * dz);
                    int paintLayer;
                    if (distance <= paintSize) paintLayer = idIn;
                    else if (distance <= outerRadius) paintLayer = idOut;
                    else continue;

                    for (int l = 0; l < layers; l++)
                    {
                        // Each painted cell gets a weight of 1 on one layer and 0 on every other
                        // layer, so its weights sum to 1 and whatever it held before is dropped.
                        maps[z, x, l] = l == paintLayer ? 1f : 0f;
                    }
                }
            }
            data.SetAlphamaps(startX, startZ, maps);
        }
    }
}
