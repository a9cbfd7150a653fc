/*
 * Flips an uplink animation between two positions with animator triggers. The first flip comes
 * once the game clock passes 4 s, then each after a random 1.5 to 5 s. Starting at PositionB, the
 * first trigger sent is BtoA.
 */
using System;
using UnityEngine;

public class UplinkAI : MonoBehaviour
{
    [SerializeField]
    public Animator animator;
    private enum UplinkPosition
    {
        PositionA,
        PositionB
    }

    private UplinkPosition uplinkPosition = UplinkPosition.PositionB;
    private float idleTime = 4f;

    private float GetIdleTime()
    {
        return Time.time + UnityEngine.Random.Range(1.5f, 5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (TimeForMoving())
        {
            switch (uplinkPosition)
            {
                case UplinkPosition.PositionA:
                    uplinkPosition = UplinkPosition.PositionB;
                    animator.SetTrigger("AtoB");
                    break;
                case UplinkPosition.PositionB:
                    uplinkPosition = UplinkPosition.PositionA;
                    animator.SetTrigger("BtoA");
                    break;
                default:
                    break;
            }
        }
    }

    bool TimeForMoving()
    {
        // The next deadline is set as it reports true, so each deadline yields exactly one move.
        if (Time.time > idleTime)
        {
            idleTime = GetIdleTime();
            return true;
        }
        else
        {
            return false;
        }
    }

}
