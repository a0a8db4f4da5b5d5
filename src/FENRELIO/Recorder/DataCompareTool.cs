/*
 * Drives a scoring session against recorded event times. StartCompare resets the score and loads
 * the event times from a text file. It also hands ActCompare to the body-data player as its
 * compare callback. After a five-second countdown it starts playback and sets the shared tool
 * state to 2. Each time ActCompare sees the shifted playback time reach the next event time, it
 * scores the two displayed skeletons with LimbsMgr, adds the score to the total and shows a
 * tween-scaled label. Start must run first, because it caches the tween that ShowScoreAdd plays.
 */
using UnityEngine;

namespace FENRELIO.Recorder
{
    public class DataCompareTool : BaseT<DataCompareTool>
    {
        public UILabel lbTotal;
        public UILabel lbAdd;
        int totalScore = 0;
        private TweenScale ts;
        public void Start()
        {
            // Caches the tween and hides the label whenever the tween finishes; ShowScoreAdd
            // relies on ts being set here.
            ts = lbAdd.GetComponent<TweenScale>();
            ts.AddOnFinished(tweenEnd);
        }

        public void StartCompare()
        {
            totalScore = 0;
            lbTotal.text = "得分：" + totalScore;
            // Each line must parse as a number of seconds. Events are consumed in file order, so
            // the times should ascend.
            GameData.EventLines = WriteAndReadIO.instance.ReadLineFromTxt(GameData.EventTxtName);
            GameData.NextEvId = 0;
            // Zero marks the normalization bone as unset, so the next recording picks a new one.
            GameData.NormalizationBone = Vector3.zero;
            BodyDataPlayerTool.instance.compareAct = ActCompare;
            TimeDownTool td = BaseT<TimeDownTool>.Create(EAssetType.UIPrefab, GameData.UiRootPath + GameData.UiTimeDownPrefab, GameUIRoot.Root.gameObject);
            td.StartIt(delegate
            {
                //player start
                BodyDataPlayerTool.instance.StartPlayer();
                // State 2 makes the live skeleton go to the second body display.
                GameData.ToolState = 2;
            }, 5, false, true);
           
        }
        public void StopCompare()
        {
            BodyDataPlayerTool.instance.StopPlayer();
        }
        public void ActCompare()
        {
            int score = LimbsMgr.CompareLimbs(BodyDataShow.instance.m_bodyShow.m_skeleton, BodyDataShow.instance.m_bodyShow2.m_skeleton);
            // Adds 0.4 s to the playback time, so an event at 3.0 s is scored once boneTime
            // reaches 2.6.
            double curPlayerTime = BodyDataPlayerTool.instance.boneTime+0.4f;

            if (GameData.NextEvId < GameData.EventLines.Length)
            {
                double nextEvTime = System.Convert.ToDouble(GameData.EventLines[GameData.NextEvId]);

                // The first frame whose shifted time reaches the event scores it; then the next
                // event is awaited.
                if (curPlayerTime >= nextEvTime)
                {
                    // Grades the raw limb score, e.g. 58 gives Perfect, 51 Great, 43 Good, 31 Not
                    // Bad and 30 Miss.
                    string info = score > 57 ? "Perfect" : score > 50 ? "Great" : score > 42 ? "Good" : score > 30 ? "Not Bad" : "Miss";

                    totalScore += score;
                    lbTotal.text = " 得分：" + totalScore;
                    ShowScoreAdd(info+"!!!    +"+score);
                    // Inside the length check this always increments. After the last event,
                    // NextEvId equals the line count and no further frames score.
                    GameData.NextEvId = GameData.NextEvId >= (GameData.EventLines.Length ) ? (GameData.EventLines.Length - 1 ): GameData.NextEvId + 1;
                }
            }
        }

        public void ShowScoreAdd(string info)
        {
            lbAdd.gameObject.SetActive(true);
            ts.ResetToBeginning();
            lbAdd.text = info;
            ts.PlayForward();
        }
        private void tweenEnd()
        {
            lbAdd.gameObject.SetActive(false);
        }
    }
}
