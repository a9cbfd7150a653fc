using UnityEngine;
using UnityEngine.UI;

public class ScrollResetScript : MonoBehaviour
{
    public ScrollRect scrollRect;
    // Use this for initialization
    void Start ()
    {
        // Zero moves the view to its bottom-left corner, once at start.
        scrollRect.normalizedPosition = Vector2.zero;
        Debug.Log("correcting position!");
    }
    
    // Update is called once per frame
    void Update () {
    }
}
