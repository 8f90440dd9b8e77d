/*
 * Maps prefab names to preview textures through a list filled in the inspector, which
 * GetPrefabPreviewPicture searches in order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PrefabPreviewItem{
    public string prefabName;
    public Texture2D prefabImage;
}

public class PrefabPreviewDB : MonoBehaviour
{
    public List<PrefabPreviewItem> prefabPreviewItems;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

     public Texture2D GetPrefabPreviewPicture(string prefabName){
     
     // The name match is exact and case-sensitive. With duplicate names, the first matching entry
     // wins, and an unknown name returns null.
     foreach(PrefabPreviewItem prefabPreviewItem in prefabPreviewItems){
           if(prefabPreviewItem.prefabName == prefabName ){
               return prefabPreviewItem.prefabImage;
           }
       }
    return null;
  }
}
