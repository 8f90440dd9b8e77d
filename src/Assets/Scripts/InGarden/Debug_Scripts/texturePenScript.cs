/*
 * Lets a tester drive this object over the terrain tagged "Ground" and probe it there. Each frame,
 * W, A, S and D move it one unit per second along its own axes. Holding J paints the "ground"
 * texture at its x/z position through TerrainScript.SetTexture. Holding K logs what
 * TerrainScript.checkTerrain reports there. The Terrain is looked up again every frame, while the
 * TerrainScript is found once in Start.
 */
using UnityEngine;

public class texturePenScript : MonoBehaviour
{
    TerrainScript terrainScript;
    Terrain tur;
    int tPosX;
    int tPosZ;
    // Start is called before the first frame update
    void Start()
    {
		terrainScript = GameObject.FindGameObjectWithTag("Ground").GetComponent<TerrainScript>();
    }

    // Update is called once per frame
    void Update()
    {
        tur = GameObject.FindGameObjectWithTag("Ground").GetComponent<Terrain>();
		Vector3 terrainPos = this.transform.position -tur.transform.position;
		// Turns the position relative to the terrain into a 0..1 fraction of its size. That
		// fraction is then scaled to alphamap cells, for example 25 units on a 100-unit terrain
		// with a 512-wide alphamap gives cell 128.
		Vector3 mapPos = new Vector3(terrainPos.x/tur.terrainData.size.x,0,terrainPos.z/tur.terrainData.size.z);
		tPosX = (int)(mapPos.x * tur.terrainData.alphamapWidth);
		tPosZ = (int)(mapPos.z * tur.terrainData.alphamapHeight);
        if(Input.GetKey(KeyCode.J)) 
        {
        terrainScript.SetTexture (
					   this.transform.position.x,
					   this.transform.position.z, "ground", 5);
        }
        if(Input.GetKey(KeyCode.K)) 
        {
        Debug.Log(terrainScript.checkTerrain (
					   this.transform.position.x,
					   this.transform.position.z));
        }
        if(Input.GetKey(KeyCode.W))
    	{
            transform.Translate(Vector3.forward * Time.deltaTime);
    	}
		if(Input.GetKey(KeyCode.A))
    	{ 
            transform.Translate(Vector3.left * Time.deltaTime);
    	}
		if(Input.GetKey(KeyCode.S))
    	{
            transform.Translate(Vector3.back * Time.deltaTime);
    	}
		if(Input.GetKey(KeyCode.D))
    	{
            transform.Translate(Vector3.right * Time.deltaTime);
    	}
    }
}
