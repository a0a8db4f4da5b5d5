// Stand-in for the ImiSensorManager motion-sensor recorder of the IMI SDK (outside code, not available here).
using System.Collections;
using UnityEngine;

public class ImiSensorManager : MonoBehaviour
{
    private readonly Queue queueAcc = new Queue();
    private readonly Queue queueGravity = new Queue();
    private bool checking;

    public void StartCheck()
    {
        queueAcc.Clear();
        queueGravity.Clear();
        checking = true;
    }

    public void EndCheck()
    {
        checking = false;
    }

    public Queue GetQueueAcc()
    {
        return queueAcc;
    }

    public Queue GetQueueGravity()
    {
        return queueGravity;
    }

    // Between StartCheck and EndCheck each frame adds one acceleration and one gravity sample.
    private void Update()
    {
        if (checking)
        {
            queueAcc.Enqueue(Input.gyro.userAcceleration);
            queueGravity.Enqueue(Input.gyro.gravity);
        }
    }
}
