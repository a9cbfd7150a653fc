/*
 * Moves a character from path node to path node. Init hands it a start node. Update then runs a
 * loop of Walking toward exitData.nextNode, GetExit to read the exit data of the node it reached,
 * and Idle while an optional animation plays. exitData is the shared state and is replaced at each
 * node. SetDirection both mirrors the sprite through localScale.x and yields the walk AnimID.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Character : MonoBehaviour
{
    public Animator animator;
    public float movementSpeed = 5;
    private float originalXScale = 1;
    private float finishIdleTime;
    private NodeExitData exitData = new NodeExitData();
    private CharacterState characterState = CharacterState.Idle;

    private void Awake()
    {
        // Stored so SetDirection can mirror by flipping the sign without losing the scale set in
        // the scene.
        originalXScale = transform.localScale.x;
    }

    public void Init(GameObject startNode)
    {
        // Walk reads exitData.nextNode every frame, so a node must be set before the state becomes
        // Walking.
        exitData.nextNode = startNode;
        characterState = CharacterState.Walking;
    }

    void Update()
    {
        switch (characterState)
        {
            case CharacterState.Init:
                break;
            case CharacterState.Walking:
                Walk();
                break;
            case CharacterState.GetExit:
                GetExit();
                break;
            case CharacterState.Idle:
                Idle();
                break;
            default:
                break;
        }
    }

    private void Walk()
    {
        var distanceThisUpdate = movementSpeed * Time.deltaTime;
        var distanceToDestination = exitData.nextNode.transform.position - transform.position;

        // Squared lengths avoid a square root. At speed 5 and deltaTime 0.02 the step is 0.1, or
        // 0.01 squared, so a remaining 0.08 (0.0064) counts as arrived. The character then stops
        // short of the node instead of overshooting it.
        if (distanceToDestination.sqrMagnitude < (distanceThisUpdate * distanceThisUpdate))
        {
            characterState = CharacterState.GetExit;
        }
        else
        {
            transform.position += Vector3.Normalize(distanceToDestination) * distanceThisUpdate;
        }
    }

    private void GetExit()
    {
        // The new exit data names the node to walk to next, so the node just reached must carry a
        // PathNode.
        exitData = exitData.nextNode.GetComponent<PathNode>().GetExitData();
        SetDirection();

        //New Duration is relative to the Anim Speed.  Just think of it as duration = real seconds
        if (exitData.animationChance > Random.Range(0f, 0.99f))
        {
            finishIdleTime = Time.time + Random.Range(exitData.minDuration, exitData.maxDuration);
            animator.SetInteger("AnimID", exitData.animID);
            characterState = CharacterState.Idle;
        }

        else
        {
            SetWalking();
        }
    }

    private void Idle()
    {
        if (Time.time > finishIdleTime)
        {
            SetWalking();
        }
    }

    private void SetWalking()
    {
        // North directions return 2 and south directions return 1, so the walk animation matches
        // the new heading.
        animator.SetInteger("AnimID", SetDirection());
        characterState = CharacterState.Walking;
    }


    private int SetDirection()
    {
        
        // East and west share an animation and differ only in the sign of the x scale. northEast
        // and southWest keep it, while southEast and northWest negate it. The default case leaves
        // the scale untouched and returns 1.
        switch (exitData.GetDirection())
        {
            case Direction.northEast:
                transform.localScale = new Vector3(originalXScale, transform.localScale.y, transform.localScale.z);
                return 2;


            case Direction.southEast:
                transform.localScale = new Vector3(-originalXScale, transform.localScale.y, transform.localScale.z);
                return 1;

            case Direction.northWest:
                transform.localScale = new Vector3(-originalXScale, transform.localScale.y, transform.localScale.z);
                return 2;

            case Direction.southWest:
                transform.localScale = new Vector3(originalXScale, transform.localScale.y, transform.localScale.z);
                return 1;

            default:
                return 1;
        }
    }
}
