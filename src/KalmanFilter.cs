using UnityEngine;

public class KalmanFilter
{

    private long mTimeStamp;
    private float mNewHx;
    private float mNewHy;
    private float mVariance;

    private float mLastHx;
    private float mLastHy;

    public KalmanFilter()
    {
        mTimeStamp = 0;
        mNewHx = 0.0f;
        mNewHy = 0.0f;
        mVariance = -1;
        mLastHx = 0;
        mLastHy = 0;
    }
    /**
     * @param hx           测量坐标
     * @param hy           测量坐标
     * @param timeStamp    测量时间戳
     * @param accuracy     测量精度
     */
    public void SetState(float hx, float hy, long timeStamp, float accuracy)
    {
        // 初始化坐标
        mNewHx = mLastHx = hx;
        mNewHy = mLastHy = hy;

        mTimeStamp = timeStamp;
        mVariance = accuracy * accuracy;
    }

    /*
        As you do a new estimation, all the previous estimation residuals are used to calculate a new variance. 
        In this way the filter is adapting according to measurement and movement conditions.
    */

    public Vector2 Process(float hx, float hy, long newTimeStamp)
    {
        // Fixed measurement noise. The first call starts the variance at R² = 36.
        float R = 6.0f;

        // update
        if (mVariance < 0)
        {
            // 第一次赋值
            SetState(hx, hy, newTimeStamp, R);
        }
        else
        {
            // 计算先前测量点之间的距离和时间，得到速度
            float diffDist = Mathf.Sqrt(Mathf.Pow((hx - mLastHx), 2) + Mathf.Pow((hy - mLastHy), 2));
            long diffTime = newTimeStamp - mTimeStamp;

            if (diffTime > 0)
            {
                // Speed is in pixels per millisecond. Faster movement grows the variance so the
                // output follows more closely. Two readings in the same millisecond skip this
                // growth.
                float v = diffDist / diffTime;
                mVariance += diffTime * v * v / 30.0f;
                mTimeStamp = newTimeStamp;
            }

            // 测量
            float K = mVariance / (mVariance + R * R);

            // 计算最优值
            mNewHx += K * (hx - mNewHx);
            mNewHy += K * (hy - mNewHy);

            // update 方差
            mVariance = (1 - K) * mVariance;

            // 保存上一次的坐标
            mLastHx = hx;
            mLastHy = hy;
        }
        return new Vector2(mNewHx, mNewHy);
    }
}
