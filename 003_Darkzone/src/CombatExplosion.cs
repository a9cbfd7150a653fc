using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the animators and sprite an explosion needs; all three are assigned in the inspector.
/// </summary>
public class CombatExplosion : MonoBehaviour
{
    public Animator explosionAnimator;

    public Animator waveAnimator;

    public SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
    }
}
