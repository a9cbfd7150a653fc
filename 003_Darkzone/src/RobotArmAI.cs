/*
 * Swings a robot arm between a left and a right pose on a timer. Update waits until the stored
 * deadline passes. MoveArmPosition then flips the state, fires the animator trigger, sometimes
 * toggles an extra slide pose, plays a turn sound and hides the tool effect. A coroutine later
 * moves the tool effect to the new side and restarts its sparks and glow after a fixed delay.
 */
using UnityEngine;

public class RobotArmAI : MonoBehaviour
{
    public Animator animator;
    public BuildingAudioController buildingAudioController;
    public Transform toolEffect;
    public ParticleSystem toolSparks;
    public SpriteRenderer toolGlow;

    public bool slideArms = false;
    private bool lastSlideLeft;
    
    public Vector3 toolPositionLeft = new Vector3(-0.03f, 0.73f, 0.1f);
    public Vector3 toolPositionRight = new Vector3(0.29f, 0.6f, 0.1f);

    public float slideChance = 0.5f;

    enum ArmState { AtLeft, AtRight }
    /// <summary>
    /// Built once and shared by every instance, so each swing reuses the same 1.8 second wait
    /// object.
    /// </summary>
    static readonly WaitForSeconds WaitDelay = new WaitForSeconds(1.8f);
    private ArmState armState = ArmState.AtRight;
    /// <summary>
    /// The initial deadline makes the first swing wait until game time passes 10 seconds. After
    /// that, GetStayTime sets it 3 to 6 seconds ahead.
    /// </summary>
    private float stayTime = 10; 

    private float GetStayTime() {
        return Time.time + Random.Range(3f, 6f); 
    }

    void Update()
    {
        switch (armState) {
            case ArmState.AtLeft:
                if (Time.time > stayTime) {
                    MoveArmPosition(ArmState.AtRight, "ToRight", toolPositionRight);
                }
                break;
            case ArmState.AtRight:
                if (Time.time > stayTime) {
                    MoveArmPosition(ArmState.AtLeft, "ToLeft", toolPositionLeft);
                }
                break;
        }
    }

    private void MoveArmPosition(ArmState nextArmState, string animationTrigger, Vector3 targetToolPosition) {
        stayTime = GetStayTime();

        armState = nextArmState;
        animator.SetTrigger(animationTrigger);
        // With the default slideChance of 0.5, about half of the swings also toggle the slide
        // pose.
        if(slideArms && Random.Range(0f, 1f) < slideChance) {
            ToggleSlidePosition();
        }
        SoundManager.instance.PlayTowerTurn1SFX(buildingAudioController.GetAudioSource());

        toolSparks.Stop();
        toolGlow.enabled = false;
        StartCoroutine(MoveAndPlayToolEffect(targetToolPosition));
    }

    /// <summary>
    /// lastSlideLeft starts false, so the first toggle fires ArmLeft and the next one fires
    /// ArmRight.
    /// </summary>
    private void ToggleSlidePosition() {
        if (lastSlideLeft) {
            animator.SetTrigger("ArmRight");
        }
        else {
            animator.SetTrigger("ArmLeft");
        }
        lastSlideLeft = !lastSlideLeft;
    }

    private System.Collections.IEnumerator MoveAndPlayToolEffect(Vector3 targetPosition) {
        yield return WaitDelay;

        //Move before playing effects
        toolEffect.localPosition = targetPosition;
        toolSparks.Play();
        toolGlow.enabled = true;
    }


}
