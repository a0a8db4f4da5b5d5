/*
 * Runs the static delayAction once, after more than delayTime seconds have passed since Start,
 * then clears it; resetting startTime to zero stops any later checks.
 */
using UnityEngine;
    public class MenuLoading : MonoBehaviour
    {
        public static System.Action delayAction;
        public static float delayTime = 0f;

        void Start()
        {
            startTime =Time.time;
        }
        float startTime = 0;
        void Update()
        {
            if (startTime != 0 && Time.time - startTime > delayTime && delayAction != null)
            {
                startTime = 0;
                delayAction();
                delayAction = null;
            }
        }
    }
