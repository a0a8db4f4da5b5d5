/*
 * Classifies the direction of a hand motion relative to gravity. Pressing the up arrow starts a
 * check, and each frame adds gyro samples while the key is held. Releasing it tallies the angle
 * between gravity and user acceleration into five 45-degree bands, shows the winning band through
 * SensorUICom and appends the samples to a text log. Samples come from Unity's gyro through
 * bounded queues, or from ImiSensorManager's own queues read at the end when b_UseLoacl is false.
 * Separately, m_Tran chases a point set by gravity each frame, and OnGUI prints readings and the
 * two thresholds.
 */
using UnityEngine;
using System.Collections;
using System;

public class S_TestSensor : MonoBehaviour {
    public SensorUICom mCom;
    public Transform m_Tran;
    public ImiSensorManager sensorMgr;

    /// <summary>
    /// Non-generic queues holding boxed Vector3 samples. They are kept in step, so the same index
    /// in each refers to the same frame.
    /// </summary>
    public Queue queueAcc;
     public Queue queueGra;
    public int QueueMaxNum = 200;
    /// <summary>
    /// Scale from gravity to m_Tran's target position; it is also the reset value of
    /// lowPassFilterFactor.
    /// </summary>
    float values =100;
	protected void Start () {
		Input.gyro.enabled = true;
		Input.gyro.updateInterval = 0.005f;
        queueAcc = new Queue(QueueMaxNum);
        queueGra = new Queue(QueueMaxNum);
	}

	protected void Update () {
		
		if(Input.GetKeyDown(KeyCode.DownArrow)){
            values = 100f;
            // The reset restores the step speed to 100 along with the scale.
            lowPassFilterFactor = values;
            m_Tran.localPosition = Vector3.zero;
            mCom.ShowInfo(string.Empty, string.Empty, string.Empty);
            mCom.ShowIcon(false,false,false,false,false,false,false,false);
            maxAcc = maxGravity = Vector3.zero;
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape restores the thresholds that CheckDirection uses. The left and right arrows
			// raise them in steps of 0.001.
			LenLimit=0.0f;
			LevelLimit=0.001f;
		}
        Vector3 _gravity = Input.gyro.gravity;
        // Moves at most lowPassFilterFactor × deltaTime per frame toward gravity × 100, which is 2
        // units at 0.02 seconds a frame, so the marker trails fast tilts. z is then zeroed to keep
        // it in the UI plane.
        m_Tran.transform.localPosition = Vector3.MoveTowards(m_Tran.transform.localPosition, _gravity * values, lowPassFilterFactor * Time.deltaTime);
        m_Tran.transform.localPosition = new Vector3(m_Tran.transform.localPosition.x, m_Tran.transform.localPosition.y, 0);

        // StartCheck runs before Checking and EndCheck after it, so the frames of both key press
        // and key release contribute samples.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            StartCheck();
        }
        Checking();
		if(Input.GetKeyUp(KeyCode.UpArrow)){
            EndCheck();
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			LenLimit+=0.001f;
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)){
			LevelLimit+=0.001f;
		}
	}
    string DirStr = string.Empty;
    void OnGUI() {
        GUI.Label(new Rect(50f, 100f, 500f, 50f), "重力:" + Input.gyro.gravity);
        GUI.Label(new Rect(50f, 200f, 500f, 50f), "加速度:" + Input.gyro.userAcceleration);
        GUI.Label(new Rect(50f, 300f, 500f, 50f), "速度最小阈值:" + LenLimit);
        GUI.Label(new Rect(50f, 400f, 500f, 50f), "速度挡位阈值:" + LevelLimit);
        GUI.Label(new Rect(50f, 500f, 500f, 50f), string.Empty+DirStr);
    }
    bool doCheck = false;
    /// <summary>
    /// When true, Checking samples Unity's gyro; when false, Checking returns at once and sensorMgr
    /// gathers the samples instead.
    /// </summary>
    public bool b_UseLoacl;
    public float LenLimit = 0.0f;
    public float LevelLimit = 0.0f;
    public Vector3 maxGravity;
    public Vector3 maxAcc;
    float lowPassFilterFactor = 100;

    object[] accObjs;
    object[] graObjs;
    /// <summary>
    /// Sample counts per angle band, from 0 for acceleration along gravity to 4 for acceleration
    /// against it. StartCheck replaces the array.
    /// </summary>
    int[] Dirs = new int[5];
    void Checking() {
        if (!doCheck) return;
        if (!b_UseLoacl) return;
        Vector3 g_acc = Input.gyro.userAcceleration;
        Vector3 g_gra = Input.gyro.gravity;
        // A zero vector means no gyro data this frame, and magnitudes under 0.06 are treated as
        // noise.
        if (g_acc == Vector3.zero || g_gra == Vector3.zero) return;
       
        if (g_acc.magnitude < 0.06f) return;
        // Dropping the oldest sample before adding keeps each queue at no more than QueueMaxNum of
        // the newest samples.
        if (queueAcc.Count >= QueueMaxNum)
            queueAcc.Dequeue();
        queueAcc.Enqueue(g_acc);

        if (queueGra.Count >= QueueMaxNum)
            queueGra.Dequeue();
        queueGra.Enqueue(g_gra);

        // Vector3.Angle lies between 0 and 180, so the five bands cover every result. A sideways
        // push at 90 degrees lands in band 2.
        float _angle = Vector3.Angle(g_gra, g_acc);
        if (_angle < 22.5f)
        {
            Dirs[0]++;
        }
        else if (_angle < 67.5f)
        {
            Dirs[1]++;
        }
        else if (_angle < 112.5f)
        {
            Dirs[2]++;
        }
        else if (_angle < 157.5f)
        {
            Dirs[3]++;
        }
        else
        {
            Dirs[4]++;
        }
    }
    /// <summary>
    /// Counts restart with each check. The local queues are cleared only when sampling locally,
    /// since otherwise sensorMgr starts its own.
    /// </summary>
    void StartCheck() {
		Dirs = new int[5];
        doCheck = true;
        mCom.ShowIcon(false, false, false, false, false, false, false, false);
        if (b_UseLoacl)
        {
            queueAcc.Clear();
            queueGra.Clear();
        }
        else
        {
            sensorMgr.StartCheck();
        }
    }
    public void EndCheck() {
        doCheck = false;
        DirStr = "未知";
        if (b_UseLoacl)
        {
            // Local samples were already counted in Checking, so here they are only appended to
            // the log strings.
            accObjs = queueAcc.ToArray();
            graObjs = queueGra.ToArray();
            int _minLen = accObjs.Length > graObjs.Length ? graObjs.Length : accObjs.Length;
            for (int i = 0; i < _minLen; i++)
            {
                Vector3 _acc = (Vector3)accObjs[i];
                Vector3 _Gra = (Vector3)graObjs[i];
                accStr += _acc.ToString();
                graStr += _Gra.ToString();
            }
        }
        else
        { 
        	/// 服务接口
            sensorMgr.EndCheck();
            accObjs = sensorMgr.GetQueueAcc().ToArray();
            graObjs = sensorMgr.GetQueueGravity().ToArray();
            // Uses the shorter length so every acceleration has a matching gravity sample.
            int _minLen = accObjs.Length>graObjs.Length?graObjs.Length:accObjs.Length;
            for (int i = 0; i < _minLen; i++)
            {
				Vector3 _acc = (Vector3)accObjs[i];
				Vector3 _Gra = (Vector3)graObjs[i];
				float _len = _acc.magnitude;
				// Applies the same noise threshold and bands as Checking, but after the fact to
				// the manager's samples.
				if(_len<0.06f) continue;
				float _angle = Vector3.Angle(_Gra, _acc);
		        if (_angle < 22.5f)
		        {
		            Dirs[0]++;
		        }
		        else if (_angle < 67.5f)
		        {
		            Dirs[1]++;
		        }
		        else if (_angle <112.5f)
		        {
		            Dirs[2]++;
		        }
		        else if (_angle < 157.5f)
		        {
		            Dirs[3]++;
		        }
		        else
		        {
		            Dirs[4]++;
		        }
		        // accStr and graStr are appended to and not reset in this class, so each log line
		        // also holds the samples from earlier checks.
		        accStr += _acc.ToString();
                graStr += _Gra.ToString();
            }
        }
        // The band with the most samples wins; on a tie the lower index is kept because the test
        // is strictly greater, so with no samples no band is chosen.
        int C1=0,C2=-1;
        for (int i = 0; i < Dirs.Length; i++) {
			Debug.LogError(i+" times was "+Dirs[i]);
			if(Dirs[i] > C1){
				C1 = Dirs[i];
				C2 = i;
			}
		}
		// With no counted samples, C2 stays -1 and no case matches. DirStr then keeps its unknown
		// text, and the icons stay cleared from StartCheck.
		switch(C2){
			case 0:
            	// Each band lights its own icons: band 0 north only, band 4 south only, band 2
            	// east and west, band 1 both northern diagonals and band 3 both southern
            	// diagonals.
            	mCom.ShowIcon(true, false, false, false, false, false, false, false);
            	DirStr = "向上运动";
				break;
			case 1:
            	mCom.ShowIcon(false, false, false, false, true, false, true, false);
            	DirStr = "斜着向上";
				break;
			case 2:
            	mCom.ShowIcon(false, false, true, true, false, false, false, false);
            	DirStr = "水平运动";
				break;
			case 3:
            	mCom.ShowIcon(false, false, false, false, false, true, false, true);
            	DirStr = "斜着向下";
				break;
			case 4:
            	mCom.ShowIcon(false, true, false, false, false, false, false, false);
            	DirStr = "向下运动";
				break;
		}

        // 保存位置数据到txt文件便于管理
     
        string _date = System.DateTime.Now.ToString();
        // Each log record holds the time, the direction, the two array lengths, then every
        // acceleration and gravity vector, written to the file named SensorDataTxt.
        string str_infoToPrint = _date + "|" + DirStr + "|" + accObjs.Length + "|" + graObjs.Length + "__Acc :" + accStr + "\n Gravity :" + graStr + "\n";
        FENRELIO.VixUtil_Txt.WriteIntoTxt(str_infoToPrint, "SensorDataTxt");
    }
    void CheckDirection(Vector3 _gravity,Vector3 _acc) 
    {
        // maxAcc and maxGravity hold the last sample above LenLimit, not a running maximum.
        if (_acc.magnitude <= LenLimit) return;

        maxAcc = _acc;
        maxGravity = _gravity;
        // Level counts LevelLimit steps above LenLimit. With LenLimit 0, LevelLimit 0.001 and
        // magnitude 0.0015, level is 1.5 and the icons scale to 0.8. With LevelLimit 0, any
        // passing sample gives infinity and a scale of 1.2.
        float _level = (_acc.magnitude - LenLimit) / LevelLimit;
        mCom.mIcons.localScale = Vector3.one* (_level < 1f ? 0.4f : (_level < 2f ? 0.8f : 1.2f));
        float _angle = CalcDot(_gravity, _acc);
        // Uses the same bands as Checking, but an angle exactly on a boundary such as 67.5 matches
        // no branch and leaves the icons unchanged.
        if (_angle < 22.5f)
        {
            mCom.ShowIcon(true, false, false, false, false, false, false, false);
        }
        else if (_angle > 157.5f)
        {
            mCom.ShowIcon(false, true, false, false, false, false, false, false);
        }
        else if (_angle > 22.5f && _angle < 67.5f)
        {
            mCom.ShowIcon(false, false, false, false, true, false, true, false);
        }
        else if (_angle > 67.5f && _angle < 112.5f)
        {
            mCom.ShowIcon(false, false, true, true, false, false, false, false);
        }
        else if (_angle > 112.5f && _angle < 157.5f)
        {
            mCom.ShowIcon(false, false, false, false, false, true, false, true);
        }
        mCom.ShowInfo("重力：" + maxGravity.ToString("F4"), "加速度：" + maxAcc.ToString("F4"), string.Empty);
    }
    #region 测试计算角度的算法
    public float CalcDot(Vector3 a, Vector3 b) {
        float dotturnvariable = Vector3.Dot(a, b);
        float dotturn;
        float dotturn1 = Vector3.Angle(a, b);
        Debug.LogError("  ====  "+dotturn1);
        // Gives the angle in degrees from the arc cosine of the normalized dot product. A zero
        // vector normalizes to zero, which gives a dot of 0 and a result of 90.
        dotturnvariable = Vector3.Dot(a.normalized, b.normalized);
        float dotturn2 = Mathf.Acos(dotturnvariable);
        dotturn = dotturn2 * Mathf.Rad2Deg;
        return dotturn;
    }
    public float CalcCross(Vector3 a, Vector3 b) {
        Vector3 normal = Vector3.Cross(a, b);
        float cross = Mathf.Asin(Vector3.Distance(Vector3.zero, Vector3.Cross(a.normalized, b.normalized)));
        float angle = cross * Mathf.Rad2Deg;
        // Returns only which way the cross product points along y. For a=(1,0,0) and b=(0,0,1) the
        // cross is (0,-1,0), so it returns -1.
        if (normal.y > 0)
            return 1;
        else if (normal.y == 0)
            return 0;
        else
            return -1;
    }
    public float CalcAngle(Vector3 a, Vector3 b) {
        Vector3 normal = Vector3.Cross(a, b);
        float angle = Vector3.Angle(a, b);
        // The first sign compares the cross product with itself and is positive. The second uses
        // the reversed cross and is negative unless the vectors are parallel, so (1,0,0) and
        // (0,1,0) log 90, then -90, and return -90.
        float sign = Mathf.Sign(Vector3.Dot(normal.normalized, Vector3.Cross(a.normalized, b.normalized)));
        float signed_angle = angle * sign;
        Debug.Log("b -> a :" + signed_angle);
        sign = Mathf.Sign(Vector3.Dot(normal.normalized, Vector3.Cross(b.normalized, a.normalized)));
        signed_angle = angle * sign;
        Debug.Log("a -> b :" + signed_angle);
        return signed_angle;
    }
    #endregion
    #region 数据统计
    /// <summary>
    /// Log text built in EndCheck, one Vector3 string per sample.
    /// </summary>
    string accStr = string.Empty;
    string graStr = string.Empty;
    #endregion
}
