/*
 * Paints terrain under the cursor with the selected terrain type while the A button is held, and
 * cycles that type with the R, L and Y buttons. Each frame it forces the cursor scale and box
 * collider back to the standard footprint from the Cursor component, so size changes made
 * elsewhere do not persist. Paint calls go to the TerrainScript on the Ground-tagged object, and
 * an animator flag and a particle object show the effect while painting.
 */
using UnityEngine;

public class TerrainPackCursor : MonoBehaviour
{
	TerrainScript terrainScript;
	public terrain selectedTerrain;
	private string selectedTerrainString;
    private Cursor CursorScript;
	
	private float standartCursorSize;

	BoxCollider boxColliderSize;
	
	Vector3 CursorSize;
	public Animator anim;
	public GameObject fxObject;

	


	public Material grassMaterial;
	public Material groundMaterial;
	public Material sandMaterial;
	public Material grassPowder;
	public Material groundPowder;
	public Material sandPowder;


	public GameObject cover1;
	public GameObject cover2;

	public bool aButtonPressedDown;

    // Start is called before the first frame update
    void Start()
    {
		terrainScript = GameObject.FindGameObjectWithTag("Ground").GetComponent<TerrainScript>();
		CursorScript = gameObject.GetComponent<Cursor>();
		standartCursorSize = CursorScript.standartCursorSize;
		boxColliderSize = gameObject.GetComponent<BoxCollider>();
		CursorSize = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
		CursorSize.x = standartCursorSize;
		CursorSize.z = standartCursorSize;
		transform.localScale = CursorSize;

		boxColliderSize.size = new Vector3(standartCursorSize,1f,standartCursorSize);

		// Holding only counts after a press was seen here, and release clears the flag, so a hold
		// already in progress when this component starts updating does not paint.
		if(Input.GetButtonDown("AButton")){
			aButtonPressedDown = true;
		}

		if(Input.GetButton("AButton") && aButtonPressedDown){

			if(selectedTerrain == terrain.Grass){
				selectedTerrainString = "grass";
			}
			if(selectedTerrain == terrain.Ground){
				selectedTerrainString = "ground";
			}
			if(selectedTerrain == terrain.Sand){
				// Sand is passed to the terrain under the name "dryGround".
				selectedTerrainString = "dryGround";
			}
			anim.SetBool("usingPackage",true);
			fxObject.SetActive(true);
			terrainScript.SetTexture(transform.position.x,transform.position.z,selectedTerrainString,1);
		}
		else{
			anim.SetBool("usingPackage",false);
			fxObject.SetActive(false);
		}
		
		if(Input.GetButtonUp("AButton")){
			aButtonPressedDown = false;
		}

		
		
		// R or Y steps forward and L steps backward, wrapping between Grass and Sand; pressing R
		// and L in the same frame leaves the selection unchanged, e.g. Sand goes to Grass and then
		// back to Sand.
		if(Input.GetButtonDown("RButton") || Input.GetButtonDown("LButton") || Input.GetButtonDown("YButton")){

			if(Input.GetButtonDown("RButton") || Input.GetButtonDown("YButton")){
				if(selectedTerrain == terrain.Sand){
					selectedTerrain = terrain.Grass;
				}
				else{
					selectedTerrain = selectedTerrain + 1;
				}
			}
			if(Input.GetButtonDown("LButton")){
				if(selectedTerrain == terrain.Grass){
					selectedTerrain = terrain.Sand;
				}
				else{
					selectedTerrain = selectedTerrain - 1;
				}
			}
			// Cover and powder materials are only changed here, so until the first switch they
			// keep whatever was assigned beforehand.
			if(selectedTerrain == terrain.Grass){
				cover1.GetComponent<MeshRenderer>().material = grassMaterial;
				cover2.GetComponent<MeshRenderer>().material = grassMaterial;
				fxObject.GetComponent<ParticleSystemRenderer>().material = grassPowder;
			}
			if(selectedTerrain == terrain.Ground){
				cover1.GetComponent<MeshRenderer>().material = groundMaterial;
				cover2.GetComponent<MeshRenderer>().material = groundMaterial;
				fxObject.GetComponent<ParticleSystemRenderer>().material = groundPowder;
			}
			if(selectedTerrain == terrain.Sand){
				cover1.GetComponent<MeshRenderer>().material = sandMaterial;
				cover2.GetComponent<MeshRenderer>().material = sandMaterial;
				fxObject.GetComponent<ParticleSystemRenderer>().material = sandPowder;
			}
		}
    }
}
