/*
 * Gyro test screen. While the up arrow is held, Update moves TarTran by the device's user
 * acceleration scaled by a speed factor and tilts TarParent against gravity. The labels under
 * LbsTran show the factor, the position and the acceleration each frame. Left and right arrows
 * change the factor, and the down arrow returns both transforms to rest. DataRecord and DataShow
 * keep and print per-axis minimum and maximum readings for acceleration, rotation rate and angle
 * values, and the down arrow resets them.
 */
using UnityEngine;

public class S_Test : MonoBehaviour {
	public Transform LbsTran;
	UILabel Lb_Xvalue;
	UILabel Lb_Yvalue;
	UILabel Lb_Zvalue;


	UILabel Lb_Xmin;
	UILabel Lb_Ymin;
	UILabel Lb_Zmin;

	UILabel Lb_Xmax;
	UILabel Lb_Ymax;
	UILabel Lb_Zmax;

	public Transform TarTran;
	public Transform TarParent;
	public Transform RotTran;
	public Transform Model1;
	public Transform Model2;
	public Transform Model3;
	[HideInInspector]public float xValue=0;
	[HideInInspector]public float yValue=0;
	[HideInInspector]public float zValue=0;
	/// <summary>
	/// Running extremes start at zero and only ever widen, so each min stays at or below zero and
	/// each max at or above it.
	/// </summary>
	private float AccXmin=0;
	private float AccYmin=0;
	private float AccZmin=0;
	
	private float AccXmax=0;
	private float AccYmax=0;
	private float AccZmax=0;

	private float RoteXmin=0;
	private float RoteYmin=0;
	private float RoteZmin=0;
	
	private float RoteXmax=0;
	private float RoteYmax=0;
	private float RoteZmax=0;

	private float Xmin=0;
	private float Ymin=0;
	private float Zmin=0;
	
	private float Xmax=0;
	private float Ymax=0;
	private float Zmax=0;

	private float accX = 0;
	private float accY = 0;
	private float accZ = 0;

	private float z;
	private float x;
	private float[] xx=new float[10];
	private float[] zz=new float[10];
	private float values =1;
	void Start () {
		// Keeps the screen from dimming during the test. The gyro is then sampled every 0.005
		// seconds.
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;//防止休眠
		Input.gyro.enabled = true;
		Input.gyro.updateInterval = 0.005f;
		// Each label is a direct child of LbsTran found by exact name. A missing child makes Find
		// return null, and GetComponent then throws here.
		Lb_Xvalue = LbsTran.Find("Lb_Xvalue").GetComponent<UILabel>();
		Lb_Yvalue = LbsTran.Find("Lb_Yvalue").GetComponent<UILabel>();

		Lb_Zvalue = LbsTran.Find("Lb_Zvalue").GetComponent<UILabel>();

		Lb_Xmin = LbsTran.Find("Lb_Xmin").GetComponent<UILabel>();
		Lb_Ymin = LbsTran.Find("Lb_Ymin").GetComponent<UILabel>();
		Lb_Zmin = LbsTran.Find("Lb_Zmin").GetComponent<UILabel>();

		Lb_Xmax = LbsTran.Find("Lb_Xmax").GetComponent<UILabel>();
		Lb_Ymax = LbsTran.Find("Lb_Ymax").GetComponent<UILabel>();
		Lb_Zmax = LbsTran.Find("Lb_Zmax").GetComponent<UILabel>();
		
	}
	void Update () {
	
		// While the up arrow is held, TarTran moves ½·a·dt²·values per frame. With a of 1 on y, dt
		// of 0.02 and values of 1, it moves 0.0002 per frame.
		Vector3 acceleration = Input.gyro.userAcceleration;
		//拖拽测试
		if(Input.GetKey(KeyCode.UpArrow)){

            ////////////移动测试
            TarTran.localPosition += (acceleration * Time.deltaTime * Time.deltaTime) * values/2;
			// Points TarParent's up axis opposite the gravity vector, so the child's local motion
			// follows the device tilt.
			TarParent.up = -Input.gyro.gravity;
		}

		//运动速度调整
		if(Input.GetKey(KeyCode.LeftArrow)){
			// Held keys change the factor by 1 per frame rather than per second. It can reach zero
			// or go negative, which stops or reverses the motion.
			values--;
		}
		if(Input.GetKey(KeyCode.RightArrow)){
			values++;
		}
		//初始化
		if(Input.GetKeyDown(KeyCode.DownArrow)){
			// Resets position and orientation only; the speed factor keeps its value.
			TarTran.localPosition=Vector3.zero;
			TarParent.up = Vector3.up;
		}
		Lb_Xvalue.text= "移动速度: "+ values;

		// Shows position and userAcceleration to four decimal places.
		Lb_Yvalue.text=string.Format("位置：({0},{1},{2})",TarTran.localPosition.x.ToString("F4"),TarTran.localPosition.y.ToString("F4"),TarTran.localPosition.z.ToString("F4"));
		Lb_Zvalue.text=string.Format("重力：({0},{1},{2})",acceleration.x.ToString("F4"),acceleration.y.ToString("F4"),acceleration.z.ToString("F4"));
	}
	private void DataRecord(){


		//检测遥控时进行数据记录
		if(Input.GetKey(KeyCode.UpArrow)){
			// Extremes widen only while the up arrow is held, comparing the stored accX, accY and
			// accZ values as they stand.
			if(accX < AccXmin){
				AccXmin = accX;
			}
			if(accX > AccXmax){
				AccXmax = accX;
			}	
			
			
			if(accY < AccYmin){
				AccYmin = accY;
			}
			if(accY > AccYmax){
				AccYmax = accY;
			}	
			
			if(accZ < AccZmin){
				AccZmin = accZ;
			}
			if(accZ > AccZmax){
				AccZmax = accZ;
			}	

			// Rotation rate is read from the gyro directly on each comparison.
			if(Input.gyro.rotationRate.x < RoteXmin){
				RoteXmin = Input.gyro.rotationRate.x;
			}
			if(Input.gyro.rotationRate.x > RoteXmax){
				RoteXmax = Input.gyro.rotationRate.x;
			}	
			
			
			if(Input.gyro.rotationRate.y < RoteYmin){
				RoteYmin = Input.gyro.rotationRate.y;
			}
			if(Input.gyro.rotationRate.y > RoteYmax){
				RoteYmax = Input.gyro.rotationRate.y;
			}	
			
			if(Input.gyro.rotationRate.z < RoteZmin){
				RoteZmin = Input.gyro.rotationRate.z;
			}
			if(Input.gyro.rotationRate.z > RoteZmax){
				RoteZmax = Input.gyro.rotationRate.z;
			}	


			if(xValue < Xmin){
				Xmin = xValue;
			}
			if(xValue > Xmax){
				Xmax = xValue;
			}	
			
			if(yValue < Ymin){
				Ymin = yValue;
			}
			if(yValue > Ymax){
				Ymax = yValue;
			}	
			
			if(zValue < Zmin){
				Zmin = zValue;
			}
			if(zValue > Zmax){
				Zmax = zValue;
			}	
			
		}


		if(Input.GetKeyDown(KeyCode.DownArrow)){

			// The down arrow sets all eighteen extremes back to zero.
			AccXmin=AccYmin=AccZmin=0;
			AccXmax=AccYmax=AccZmax=0;

			RoteXmin=RoteYmin=RoteZmin=0;
			RoteXmax=RoteYmax=RoteZmax=0;

			Xmin=Ymin=Zmin=0;
			Xmax=Ymax=Zmax=0;
			
					
		}
	}
	private void DataShow(){


		// The bracketed hex codes are inline color tags that tint each value; the last tag in each
		// group restores the default color.
		Lb_Xvalue.text = string.Format("加速度x  [ff00ff]{0}[ffffff]    陀螺仪x  [ff0000]{1}[ffffff]    旋转角x  [33ff00]{2}[ffffff]",accX.ToString("f4"), Input.gyro.rotationRate.x.ToString("f4"),xValue.ToString("f4"));
		
		Lb_Yvalue.text = string.Format("加速度y  [ff00ff]{0}[ffffff]    陀螺仪y  [ff0000]{1}[ffffff]    旋转角y  [33ff00]{2}[ffffff]",accY.ToString("f4"), Input.gyro.rotationRate.y.ToString("f4"),yValue.ToString("f4"));
		
		Lb_Zvalue.text = string.Format("加速度z  [ff00ff]{0}[ffffff]    陀螺仪z  [ff0000]{1}[ffffff]    旋转角z  [33ff00]{2}[ffffff]",accZ.ToString("f4"), Input.gyro.rotationRate.z.ToString("f4"),zValue.ToString("f4"));



		Lb_Xmin.text = string.Format("最小值        {0}                         {1}                          {2}",AccXmin,RoteXmin,Xmin);
		Lb_Ymin.text = string.Format("最小值        {0}                         {1}                          {2}",AccYmin,RoteYmin,Ymin);
		Lb_Zmin.text = string.Format("最小值        {0}                         {1}                          {2}",AccZmin,RoteZmin,Zmin);

		Lb_Xmax.text = string.Format("最大值        {0}                         {1}                          {2}",AccXmax,RoteXmax,Xmax);
		Lb_Ymax.text = string.Format("最大值        {0}                         {1}                          {2}",AccYmax,RoteYmax,Ymax);
		Lb_Zmax.text = string.Format("最大值        {0}                         {1}                          {2}",AccZmax,RoteZmax,Zmax);

		// Picks the extreme with the larger magnitude and keeps its sign. A min of -3 and a max of
		// 2 give -3, and equal magnitudes give the max.
		float AccX = Mathf.Abs(AccXmin) > Mathf.Abs(AccXmax)?AccXmin:AccXmax;
		float AccY = Mathf.Abs(AccYmin) > Mathf.Abs(AccYmax)?AccYmin:AccYmax;
		float AccZ = Mathf.Abs(AccZmin) > Mathf.Abs(AccZmax)?AccZmin:AccZmax;
	}




	
}
