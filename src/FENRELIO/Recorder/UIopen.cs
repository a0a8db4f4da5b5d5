/*
 * Per-frame bridge from the depth camera to the body displays. Awake picks the device once, IMI if
 * an ImiDecive object exists and Kinect otherwise, and Update branches on that choice every frame.
 * Both paths fill GameData.skeletonPos from the tracked player. They push it to the first body
 * display when ToolState is 0 and to the second when it is 2, so recording and comparison read the
 * same shared list. A toggle handler shows one of the record, play and compare panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Windows.Kinect;
using System.Linq;
using BodyObject = Windows.Kinect.Body;
using Joint = Windows.Kinect.Joint;
using JointType = Windows.Kinect.JointType;
using UnityEngine.SceneManagement;

namespace FENRELIO.Recorder
{
    public class UIOpen : MonoSingleton<UIOpen>
    {
        public ColorSourceManager _ClrManager;
        public InfraredSourceManager _InfraredManager;
        public BodySourceManager _BodyManager;

        public UITexture m_temp;

        public GameObject Recorder;
        public GameObject Player;
        public GameObject Compareer;
        public UITexture m_CLRBAK;

        void Awake()
        {
            // Requests 60 frames per second for the per-frame sensor polling.
            Application.targetFrameRate = 60;
            var imi = FindObjectOfType<ImiDecive>();
            if (imi != null)
            {
                GameData.CurDevice = Device.IMI;
            }
            else
            {
                GameData.CurDevice = Device.Kinect;
            }

        }
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (GameData.CurDevice == Device.Kinect)
            {
                KinectUpdt();
            }
            else
            {
                ImiUpdt();
            }



        }
        void KinectUpdt()
        {
            if (_ClrManager != null)
            {
                // Texture updates run whenever a manager is assigned, even when no body is
                // tracked.
                BodyDataShow.instance.SetClrTex(_ClrManager.GetColorTexture());
            }


            if (_InfraredManager != null)
            {
                BodyDataShow.instance.SetDepthTex(_InfraredManager.GetInfraredTexture());
            }
            if (_BodyManager != null)
            {
                var datas = _BodyManager.GetData();
                if (datas == null)
                {
                    return;
                }


                // Only the first tracked body in the sensor's array is shown; any others are
                // ignored for that frame.
                foreach (var body in datas)
                {
                    if (body == null)
                    {
                        continue;
                    }
                    if (body.IsTracked)
                    {
                        RefreshBodyObject(body);
                        break;
                    }
                }
            }
        }

        void ImiUpdt()
        {


            // GetClrTex and GetDepthTexture return null on this path, so the displays receive null
            // textures.
            BodyDataShow.instance.SetClrTex(GetClrTex());

            BodyDataShow.instance.SetDepthTex(GetDepthTexture());
            int playerId = IMIPlayerManager.Instance.GetMainPlayerId();
            // A positive id means the IMI manager has a main player; otherwise the skeleton is
            // left as it was.
            if (playerId > 0)
            {
                // Replaces the shared list with a new one each frame, so references taken earlier
                // keep the old data.
                GameData.skeletonPos = IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerJointsPos().ToList<Vector3>();

                if (GameData.ToolState == 0)
                {
                    BodyDataShow.instance.m_bodyShow.SetPos(GameData.skeletonPos);
                    BodyDataShow.instance.m_bodyShow.SetImage(GetDepthMainTex());
                }
                else if (GameData.ToolState == 2)
                {
                    BodyDataShow.instance.m_bodyShow2.SetPos(GameData.skeletonPos);
                    BodyDataShow.instance.m_bodyShow2.SetImage(GetClrTexture());
                }
            }
        }
        /// <summary>
        /// For Kinect this needs _ClrManager assigned, since it is called without a null check.
        /// </summary>
        public Texture2D GetClrTex()
        {
            if (GameData.CurDevice == Device.IMI)
            {
                return null;
            }
            else
            {
                return _ClrManager.GetColorTexture();
            }
        }
        public Texture2D GetClrTexture()
        {
            if (GameData.CurDevice == Device.IMI)
            {
                return null;
            }
            else
            {
                return _ClrManager.GetColorTexture();
            }
        }
        public Texture2D GetDepthTexture()
        {
            return null;

        }
        public Texture2D GetDepthMainTex()
        {
            return null;
        }
        /// <summary>
        /// States other than 0 and 2 leave GameData.skeletonPos untouched.
        /// </summary>
        private void RefreshBodyObject(BodyObject body)
        {
            if (GameData.ToolState == 0 || GameData.ToolState == 2)
            {
                // Clears and refills the shared list in place, so everything holding the list sees
                // the new frame.
                GameData.skeletonPos.Clear();
                // Walks the Kinect joint enum from SpineBase through ThumbRight, all 25 joints.
                // Enum order becomes the list index, which LimbsMgr's fixed bone indices depend
                // on.
                for (Windows.Kinect.JointType jt = Windows.Kinect.JointType.SpineBase; jt <= Windows.Kinect.JointType.ThumbRight; jt++)
                {
                    Windows.Kinect.Joint sourceJoint = body.Joints[jt];
                    GameData.skeletonPos.Add(GetVector3FromJoint(sourceJoint));
                }

                if (GameData.ToolState == 0)
                {
                    BodyDataShow.instance.m_bodyShow.SetPos(GameData.skeletonPos);
                }
                else if (GameData.ToolState == 2)
                {
                    BodyDataShow.instance.m_bodyShow2.SetPos(GameData.skeletonPos);
                }
            }
        }

        private static Vector3 GetVector3FromJoint(Windows.Kinect.Joint joint)
        {
            // Scales camera-space metres by 0.8, e.g. (1, 0.5, 2) becomes (0.8, 0.4, 1.6).
            return new Vector3(joint.Position.X, joint.Position.Y, joint.Position.Z) * 0.8f;
        }


        public void OnToggleValueChange(UIToggle tog)
        {
            // Toggles also fire when switched off; only the one being switched on changes the
            // panels.
            if (tog.value == false)
            {
                return;
            }
            // Matches the toggle's GameObject name; an unknown name leaves the panels unchanged.
            switch (tog.name)
            {
                case "Tog_Record":
                    Recorder.SetActive(true);
                    Player.SetActive(false);
                    Compareer.SetActive(false);

                    break;
                case "Tog_Play":
                    Recorder.SetActive(false);
                    Player.SetActive(true);
                    Compareer.SetActive(false);
                    break;
                case "Tog_Compare":
                    Recorder.SetActive(false);
                    Player.SetActive(false);
                    Compareer.SetActive(true);
                    break;
            }
        }
    }
}
