using UnityEngine;

public class EffectAutoDelete : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //particle system
        if(gameObject.GetComponent<ParticleSystem>() != null && !gameObject.GetComponent<ParticleSystem>().isPlaying)
        {
            // A stopped particle system, including one that never started, removes the object at
            // once.
            Destroy(gameObject);
        }
        //visualeffect
        if(gameObject.GetComponentInChildren<UnityEngine.VFX.VisualEffect>() != null)
        {
            // This runs every frame while the effect exists, so removal comes about two seconds
            // after it appears.
            Destroy(gameObject, 2f);
        }
    }
}
