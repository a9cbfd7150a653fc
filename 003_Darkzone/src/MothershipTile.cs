/*
 * Each time this object is enabled, it loads the mothership canvas prefab asynchronously from
 * Resources and parents a copy under this object. On disable it destroys that copy, stops a load
 * that is still running and unloads unused assets.
 */
using System.Collections;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;

public class MothershipTile : MonoBehaviour
{
    public string mothershipPrefabPath;

    Coroutine loadMothershipCoroutine;

    MotherShipCanvas mothershipInstance;
    
    public void OnEnable()
    {
        loadMothershipCoroutine = StartCoroutine(LoadMothership());
    }

    IEnumerator LoadMothership() 
    {
        ResourceRequest request = Resources.LoadAsync<GameObject>(mothershipPrefabPath);
        yield return request;

        UnityEngine.Object resource = request.asset;
        
        if(resource != null) 
        {
            MotherShipCanvas motherShipCanvas = ((GameObject) resource).GetComponent<MotherShipCanvas>();
            // Instantiating the component clones the whole prefab object under this transform; if
            // nothing loads from the path, the instance stays null.
            mothershipInstance = Instantiate(motherShipCanvas, gameObject.transform);
        }

        // The coroutine reference is cleared here, so OnDisable stops only a load that has not
        // finished.
        loadMothershipCoroutine = null;
    }
    
    public MotherShipCanvas GetMothershipInstance()
    {
        return mothershipInstance;
    }
    
    public void OnDisable()
    {
        if (mothershipInstance != null)
        {
            Destroy(mothershipInstance.gameObject);
            mothershipInstance = null;
        }

        if (loadMothershipCoroutine != null)
        {
            StopCoroutine(loadMothershipCoroutine);
        }

        Resources.UnloadUnusedAssets();
    }
}
