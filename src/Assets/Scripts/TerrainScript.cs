/*
 * Paints, reads and summarizes the first three splat layers of the Terrain on this GameObject, and
 * mirrors the grass layer into a black-and-white mask texture on a material. A world x/z position
 * becomes an alphamap cell by subtracting the terrain position, dividing by terrain size and
 * scaling by alphamap width or height. The alphamap is indexed [z, x, layer], with layer 0 grass,
 * 1 dryGround and 2 ground. SetTexture writes cells and then rebuilds the mask, and drawBorderLine
 * repeats SetTexture along a rectangle. The counting method takes its input as one object array,
 * matching how TimeScript starts it on a new Thread, and Start must run first because it fetches
 * the Terrain.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class TerrainScript : MonoBehaviour
{
    private float[,,] originalTerrain;

    private Terrain tur;

    /// <summary>
    /// Last alphamap cell computed by SetTexture or checkTerrain; each call overwrites both, so
    /// they hold only the most recent lookup.
    /// </summary>
    private int tPosX;
    private int tPosZ;

    /// <summary>
    /// Written by getCountOfTexturesinGarden, which TimeScript runs on a separate thread, so
    /// readers see the previous totals until that count finishes.
    /// </summary>
    public int countOfGrass;

    public int countOfDryGround;

    public int countOfGround;

    public Material grassSplashMapMaterial;

    public string texturePropertyName;

    private Texture2D splashMapTexture;

    private string curTexture = "Grass";

    /// <summary>
    /// Scratch buffer for checkTerrain, holding the weights of layers 0, 1 and 2 at one cell.
    /// </summary>
    private float[] textureValues = new float[3];

    void Start()
    {
        tur = gameObject.GetComponent<Terrain>();
        originalTerrain = tur.terrainData.GetAlphamaps(0, 0, tur.terrainData.alphamapWidth, tur.terrainData.alphamapHeight);
        // Builds the grass mask once at start so the material has a texture before any painting.
        ExportSplashMapForGrass();
    }

    /// <summary>
    /// Sets a square of up to 2*paintSize+1 cells per side around the cell under the world point so
    /// that one layer has full weight and the other two have zero. "ground" goes to layer 2,
    /// "dryGround" to layer 1, and any other string to layer 0 (grass). The whole alphamap is read,
    /// edited and written back, and then the grass mask is rebuilt.
    /// </summary>
    public void SetTexture(float xPos, float zPos, string tx, int paintSize = 5)
    {
        float t1;
        float t2;
        float t3;
        if (tx == "ground")
        {
            t1 = 1f; t2 = 0f; t3 = 0f;
        }
        else if (tx == "dryGround")
        {
            t1 = 0f; t2 = 1f; t3 = 0f;
        }
        else
        {
            t1 = 0f; t2 = 0f; t3 = 1f;
        }

        var splashPosition = new Vector3(xPos, 0, zPos) - transform.position;
        // Normalizes the offset into the 0..1 range of the terrain; points off the terrain give
        // values outside that range.
        var terrainData = new Vector3(splashPosition.x / this.tur.terrainData.size.x, 0, (splashPosition.z) / tur.terrainData.size.z);

        // Example: on a terrain 100 units wide with alphamap width 512, a point 25 units from the
        // terrain origin gives 0.25 * 512 = 128.
        tPosX = (int)(terrainData.x * tur.terrainData.alphamapWidth);
        tPosZ = (int)(terrainData.z * tur.terrainData.alphamapHeight);

        Debug.Log(tPosX.ToString() + "+" + tPosZ.ToString());

        var _xLength = tur.terrainData.alphamapWidth;
        var _zLength = tur.terrainData.alphamapHeight;

        float[,,] splatmapData = tur.terrainData.GetAlphamaps(0, 0, _xLength, _zLength);

        // The bounds clip the square at the map edges. With paintSize 5 and tPosZ 2, i runs from
        // -2 to 5, so rows 0 to 7 are touched and no index is negative.
        for (var i = Math.Max(-1 * paintSize, -tPosZ); i <= Math.Min(paintSize, _zLength - 1 - tPosZ); i++)
        {
            for (var j = Math.Max(-1 * paintSize, -tPosX); j <= Math.Min(paintSize, _xLength - 1 - tPosX); j++)
            {
                splatmapData[tPosZ + i, tPosX + j, 2] = t1;
                splatmapData[tPosZ + i, tPosX + j, 1] = t2;
                splatmapData[tPosZ + i, tPosX + j, 0] = t3;
            }
        }
        Debug.Log("The height was changed");

        // Reads the center cell directly, so the point must map inside the alphamap or this
        // indexing throws.
        Debug.Log("Terraintype:" + splatmapData[tPosZ, tPosX, 2] + ";" + splatmapData[tPosZ, tPosX, 1] + ";" + splatmapData[tPosZ, tPosX, 0]);
        // SetAlphamaps must come before ExportSplashMapForGrass, which reads the alphamap back
        // from the terrain.
        this.tur.terrainData.SetAlphamaps(0, 0, splatmapData);
        ExportSplashMapForGrass();
    }

    /// <summary>
    /// Returns the name of the layer with the largest weight at the cell under the world point. The
    /// strict comparison keeps the lower index on ties, and a cell whose weights are all zero
    /// returns "grass". For weights 0.2, 0.5 and 0.3, the result is "dryGround".
    /// </summary>
    public string checkTerrain(float xPos, float zPos)
    {
        var splashPosition = new Vector3(xPos, 0, zPos) - transform.position;
        var terrainData = new Vector3(splashPosition.x / this.tur.terrainData.size.x, 0, (splashPosition.z) / tur.terrainData.size.z);

        tPosX = (int)(terrainData.x * tur.terrainData.alphamapWidth);
        tPosZ = (int)(terrainData.z * tur.terrainData.alphamapHeight);

        Debug.Log(tPosX.ToString() + "+" + tPosZ.ToString());

        var _xLength = tur.terrainData.alphamapWidth;
        var _zLength = tur.terrainData.alphamapHeight;

        tur.terrainData.GetAlphamaps(tPosZ,tPosX,1,1);
        float[,,] splatmapData = tur.terrainData.GetAlphamaps(0, 0, _xLength, _zLength);

        Debug.Log("Terraintype:" + splatmapData[tPosZ, tPosX, 2] + ";" + splatmapData[tPosZ, tPosX, 1] + ";" + splatmapData[tPosZ, tPosX, 0]);

        textureValues[0] = splatmapData[tPosZ, tPosX, 0];
        textureValues[1] = splatmapData[tPosZ, tPosX, 1];
        textureValues[2] = splatmapData[tPosZ, tPosX, 2];

        float max = 0;
        int maxIndex = 0;

        for (int i = 0; i < textureValues.Length; i++)
        {
            if (textureValues[i] > max)
            {
                max = textureValues[i];
                maxIndex = i;
            }
        }

        if (maxIndex == 0) return "grass";
        else if (maxIndex == 1) return "dryGround";
        else return "ground";
    }
    /// <summary>
    /// Counts how many cells in the inclusive rectangle have exactly 1 in layer 0, in layer 1 and
    /// in layer 2, then stores the totals in the public count fields. The array is read by
    /// position: 0 is the first z row, 1 the last z row, 2 the last x column, 3 the first x column
    /// and 5 the alphamap array; entry 4 is not read. Cells with blended weights are counted in no
    /// layer, and indices past the array bounds throw.
    /// </summary>
    public void getCountOfTexturesinGarden(System.Object data)
    {
        Debug.Log("Object:" + data);
        Array convertedToArray = (Array)data;
        var gridZFrom = (int)convertedToArray.GetValue(0);
        var gridZTo = (int)convertedToArray.GetValue(1);
        var gridXTo = (int)convertedToArray.GetValue(2);
        var gridXFrom = (int)convertedToArray.GetValue(3);
        var helpTerrainData = (float[,,])convertedToArray.GetValue(5);


        int _countOfGrassTextures = 0;
        int _countOfDryGroundTextures = 0;
        int _countOfGroundTextures = 0;

        for (var z = gridZFrom; z <= gridZTo; z++)
        {
            for (var x = gridXFrom; x <= gridXTo; x++)
            {
                if (helpTerrainData[z, x, 0] == 1)
                {
                    _countOfGrassTextures++;
                }
                if (helpTerrainData[z, x, 1] == 1)
                {
                    _countOfDryGroundTextures++;
                }
                if (helpTerrainData[z, x, 2] == 1)
                {

                    _countOfGroundTextures++;
                }
                helpTerrainData[z, x, 2] = 1f;
            }
        }
        // The totals are assigned only after the loops, so the fields jump from the old counts to
        // the new ones rather than climbing cell by cell.
        countOfGrass = _countOfGrassTextures;
        countOfDryGround = _countOfDryGroundTextures;
        countOfGround = _countOfGroundTextures;
    }
    /// <summary>
    /// Paints dryGround with paintSize 1 along a rectangle one world unit outside the given bounds,
    /// stepping one world unit at a time. For X 10 to 12, the top and bottom edges run through x =
    /// 9, 10, 11, 12 and 13. Each step calls SetTexture, which rereads and rewrites the whole
    /// alphamap and rebuilds the mask, and the corners are painted twice.
    /// </summary>
    public void drawBorderLine(float coordX1, float coordX2, float coordZ1, float coordZ2)
    {
        float innerCoordX1 = coordX1 - 1;
        float innerCoordX2 = coordX2 + 1;
        float innerCoordZ1 = coordZ1 - 1;
        float innerCoordZ2 = coordZ2 + 1;
        for (var x = innerCoordX1; x <= innerCoordX2; x++)
        {
            Debug.Log("draw border" + x);
            SetTexture(x, innerCoordZ1, "dryGround", 1);
            SetTexture(x, innerCoordZ2, "dryGround", 1);
            Debug.Log(coordX1 + "-" + coordZ1);

        }
        for (var y = innerCoordZ1; y <= innerCoordZ2; y++)
        {
            SetTexture(innerCoordX1, y, "dryGround", 1);
            SetTexture(innerCoordX2, y, "dryGround", 1);
        }
    }

    /// <summary>
    /// Deep copy made by serializing obj with BinaryFormatter into a memory stream and reading it
    /// back; the type and everything it references must be serializable or Serialize throws.
    /// </summary>
    public static T Clone<T>(T obj)
    {
        using (var ms = new MemoryStream())
        {

            var formatter = new BinaryFormatter();
            formatter.Serialize(ms, obj);
            ms.Position = 0;

            return (T)formatter.Deserialize(ms);
        }
    }

    /// <summary>
    /// Deep copy by reflection. Value types and strings are returned as they are, and array
    /// elements are copied one by one into a new array of the same element type and length. Class
    /// instances are created with Activator.CreateInstance, which needs a parameterless
    /// constructor, and each field from GetFields is copied recursively; null fields stay at the
    /// new object's default.
    /// </summary>
    public static object DeepCopy(object obj)
    {
        if (obj == null)
            return null;

        var type = obj.GetType();

        if (type.IsValueType || type == typeof(string))
        {
            return obj;
        }
        if (type.IsArray)
        {
            var elementType = type.GetElementType();
            var array = obj as Array;
            var copied = Array.CreateInstance(elementType, array.Length);
            for (var i = 0; i < array.Length; i++)
            {
                copied.SetValue(DeepCopy(array.GetValue(i)), i);
            }
            return Convert.ChangeType(copied, obj.GetType());
        }
        if (type.IsClass)
        {
            var toret = Activator.CreateInstance(obj.GetType());

            var fields = type.GetFields(System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            foreach (var field in fields)
            {
                var fieldValue = field.GetValue(obj);
                if (fieldValue == null)
                    continue;

                field.SetValue(toret, DeepCopy(fieldValue));
            }
            return toret;
        }
        else
            throw new ArgumentException("Unknown type");
    }
    /// <summary>
    /// Rebuilds the grass mask from the current alphamap: a pixel is white when the grass weight is
    /// above 0.5 and both other weights are below 0.5, and black otherwise. The new texture is set
    /// on grassSplashMapMaterial under texturePropertyName, and the previous mask is destroyed so
    /// repeated calls do not pile up textures.
    /// </summary>
    public void ExportSplashMapForGrass()
    {
        // get alpmap from terrain
        float[,,] alphamapData = tur.terrainData.GetAlphamaps(0, 0, tur.terrainData.alphamapWidth, tur.terrainData.alphamapHeight);

        // create a maske texture to store the informations
        int width = tur.terrainData.alphamapWidth;
        int height = tur.terrainData.alphamapHeight;
        Texture2D maskTexture = new Texture2D(width, height, TextureFormat.RGB24, false);

        // create array to store the color information
        Color32[] colors = new Color32[width * height];

        // iterate through the alpmap data
        System.Threading.Tasks.Parallel.For(0, height, y =>
        {
            // Rows are handled in parallel, and each iteration writes only its own row, y*width to
            // y*width+width-1, so no two threads touch the same slot.
            for (int x = 0; x < width; x++)
            {
                // Texture row y takes alphamap row height-1-y. With height 512, the bottom texture
                // row (y = 0, since SetPixels32 fills from the bottom) reads alphamap row 511.
                int flippedY = height - 1 - y;

                // read the alpha values
                float grass = alphamapData[flippedY, x, 0];
                float dryGround = alphamapData[flippedY, x, 1];
                float ground = alphamapData[flippedY, x, 2];

                // determine the color for the mask With textures, [0] = Grass, [1] = Dryground, [2] = Ground
                if (grass > 0.5f && dryGround < 0.5f && ground < 0.5f)
                {
                    colors[y * width + x] = new Color32(255, 255, 255, 255);
                }
                else
                {
                    colors[y * width + x] = new Color32(0, 0, 0, 255);
                }
            }
        });

        // apply color information to mask
        maskTexture.SetPixels32(colors);
        // Apply uploads the pixels set above, so the GPU texture matches the colors array.
        maskTexture.Apply();

        // assign masktexture to shader
        grassSplashMapMaterial.SetTexture(texturePropertyName, maskTexture);
        // release the mask it replaces
        Destroy(splashMapTexture);
        // Keeps the new mask so the next call can destroy it.
        splashMapTexture = maskTexture;

        Debug.Log("Splash map texture assigned to shader property: " + texturePropertyName);
    }
}
