/*
 * Recolours the two-slot cursor model every frame to match the active tool that the Cursor
 * component reports and the state of that tool's component. Update takes the renderer's shared
 * materials and decides slot 0 (main colour) and slot 1 (accent). The hand branch runs first and
 * resets slot 1 for every other tool, so later tool branches can only override it. Update then
 * writes the array back. A slot that no branch touches keeps the material it had on the previous
 * frame.
 */
using UnityEngine;

public class CursorColorChange : MonoBehaviour
{
    public Material handCursorMainMaterial;
    public Material handCursorSubMaterial;
    public Material terrainCursorGrassMainMaterial;
    public Material terrainCursorGroundMainMaterial;
    public Material terrainCursorSandMainMaterial;
    public Material shovelCursorMainMaterial;
    public Material wateringDeviceCursorMainMaterial;
    public Material builderCursorMainMaterial;
    public Material sellCursorMainMaterial;

    /// <summary>
    /// Its Renderer must have at least two material slots, because Update writes index 1 for every
    /// tool.
    /// </summary>
    public GameObject cursorModel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The sharedMaterials getter returns a copy of the array, so edits reach the renderer only
        // through the assignment at the end of Update.
        Material[] mats = cursorModel.GetComponent<Renderer>().sharedMaterials;

        if(gameObject.GetComponent<Cursor>().selectTool == Tools.hand)
        {
            mats[0] = handCursorMainMaterial;
            if (gameObject.GetComponent<HandCursor>().animalCursor2)
            {
                mats[1] = handCursorMainMaterial;
            }
            else if (gameObject.GetComponent<HandCursor>().collideObject != null && !gameObject.GetComponent<HandCursor>().objectTaken)
            {
                mats[1] = sellCursorMainMaterial;
            }
            else
            {
                mats[1] = handCursorSubMaterial;
            }
        }
        else
        {
            mats[1] = handCursorSubMaterial;
        }

        if (gameObject.GetComponent<Cursor>().selectTool == Tools.terrainPack)
        {
            // A selectedTerrain other than these three leaves slot 0 unchanged.
            if (gameObject.GetComponent<TerrainPackCursor>().selectedTerrain == terrain.Grass)
            {
                mats[0] = terrainCursorGrassMainMaterial;
            }
            if (gameObject.GetComponent<TerrainPackCursor>().selectedTerrain == terrain.Ground)
            {
                mats[0] = terrainCursorGroundMainMaterial;
            }
            if (gameObject.GetComponent<TerrainPackCursor>().selectedTerrain == terrain.Sand)
            {
                mats[0] = terrainCursorSandMainMaterial;
            }
        }
        if (gameObject.GetComponent<Cursor>().selectTool == Tools.shovel)
        {
            // While the shovel touches an object, only the accent slot turns to the sell material.
            // Slot 0 is not set in this case and keeps last frame's material.
            if (gameObject.GetComponent<Shovel>().collideObject != null)
            {
                mats[1] = sellCursorMainMaterial;
            }
            else
            {
                mats[0] = shovelCursorMainMaterial;
            }
        }
        if (gameObject.GetComponent<Cursor>().selectTool == Tools.water)
        {
            mats[0] = wateringDeviceCursorMainMaterial;
        }
        if (gameObject.GetComponent<Cursor>().selectTool == Tools.builder)
        {
            if (gameObject.GetComponent<BuildingCursor>().collideObject != null && !gameObject.GetComponent<BuildingCursor>().objectTaken)
            {
                mats[1] = sellCursorMainMaterial;
            }
            else
            {
                mats[0] = builderCursorMainMaterial;
            }
        }
        if(gameObject.GetComponent<Cursor>().selectTool == Tools.seller)
        {
            mats[0] = sellCursorMainMaterial;
        }

        cursorModel.GetComponent<Renderer>().sharedMaterials = mats;
    }
}
