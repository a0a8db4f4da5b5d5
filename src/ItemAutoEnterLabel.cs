/*
 * Shows a whole-second countdown label and runs a callback when time runs out. StartCountDown sets
 * the time, callback and text, then shows the object. Update subtracts frame time, rewrites the
 * label only when the rounded-up second changes, and fires the callback once the timer reaches
 * zero. StopCountDown halts the countdown and hides the label.
 */
using UnityEngine;

public class ItemAutoEnterLabel : MonoBehaviour {

    public UILabel m_CountDown;

    float timer;
    bool isCountDown;
    System.Action mAction;

    int count;

    void Start()
    {
        // The label starts hidden and only appears once a countdown activates it.
        if (!isCountDown) this.gameObject.SetActive(false);
    }

    public void StartCountDown(int delayTime, System.Action action )
    {
        timer = count = delayTime;
        mAction = action;
        m_CountDown.text = count.ToString();
        isCountDown = true;
        this.gameObject.SetActive(true);
    }

    public void StopCountDown()
    {
        isCountDown = false;
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        if (timer > 0 && isCountDown)
        {
            timer -= Time.deltaTime;
            var t = Mathf.CeilToInt(timer);
            if (count != t)
            {
                count = t;
                m_CountDown.text = count.ToString();
            }

            if (timer <= 0)
            {
                mAction();
            }
        }
    }
}
