/*
 * Replaces itself at Start with a ResearchButton spawned from the prefab under the same parent and
 * at the same position, initialised with this object's research type and links.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchButtonSimple : MonoBehaviour {
    public ResearchType researchType;
    public Image[] links;
    public GameObject buttonPrefab;

    void Start() {
        GameObject research = UnityUtils.InstantiateFromPrefab(buttonPrefab, this.gameObject.transform.parent);
        ResearchButton rb = research.GetComponent<ResearchButton>();
        research.transform.position = this.gameObject.transform.position;
        
        rb.Init(researchType, links);
        Destroy(this.gameObject);
    }
}
