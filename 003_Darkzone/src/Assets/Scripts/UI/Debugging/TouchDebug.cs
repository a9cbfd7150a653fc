/*
 * Shows a running log of touch starts, ends and cancellations, each with its finger id and whether
 * the current EventSystem reports that finger over a UI object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Debugging
{
    public class TouchDebug : MonoBehaviour
    {
        public Text text;

        public TouchDebug()
        {
        }

        public void OnEnable()
        {
            // Re-enabling resets the log to its header; otherwise the log only grows.
            text.text = "Touch Debug";
        }

        public void Update()
        {
            
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    Touch touch = Input.touches[i];
                    bool overUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId);
                    // Moved and Stationary phases are not logged, so each touch adds at most a
                    // start line and an end or cancel line.
                    if (touch.phase == TouchPhase.Began)
                    {
                        text.text += System.Environment.NewLine + "Touch " + touch.fingerId + " Began. Over UI: " + overUI;
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        text.text += System.Environment.NewLine + "Touch " + touch.fingerId + " Ended. Over UI: " + overUI;
                    }
                    else if (touch.phase == TouchPhase.Canceled)
                    {
                        text.text += System.Environment.NewLine + "Touch " + touch.fingerId + " Cancelled. Over UI: " + overUI;
                    }
                }
            }
        }
    }
}
