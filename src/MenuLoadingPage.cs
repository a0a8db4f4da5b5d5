/*
 * Shows a loading page for a set time and then runs a callback. Create reuses the single instance,
 * reactivating it, or instantiates the prefab under the UI root. Init then restarts the timer, and
 * MenuShowEnd runs the action and hides the page.
 */
using UnityEngine;
    public class MenuLoadingPage : MonoBehaviour
    {
        private static MenuLoadingPage ins;

        private System.Action m_EndAction;
        private float m_ShowTime = 1f;

        public static MenuLoadingPage Create(System.Action nextAct, float showTime)
        {
            MenuLoadingPage page;
            if (ins == null)
            {
                GameObject o = NGUITools.AddChild(ConstGame.UIRootObj(), GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIPrefab, "MenuLoadingPage", "MenuLoadingPage"));
                page = o.GetComponent<MenuLoadingPage>();
            }
            else
            {
                page = MenuLoadingPage.ins;
                ins.gameObject.SetActive(true);
            }
            page.Init(nextAct, showTime);
            return page;
        }
        private void Init(System.Action nextAct, float showTime, float hideTime = 0.8f)
        {
            // ins is first assigned here, so it stays null until the first Create has run Init.
            ins = this;
            // Cancelling the pending timer first means a second Create made before it fires
            // replaces the earlier action and restarts the countdown.
            CancelInvoke("MenuShowEnd");
            m_EndAction = nextAct;
            m_ShowTime = showTime;
            Invoke("MenuShowEnd", m_ShowTime);
        }

        private void MenuShowEnd()
        {
            if (m_EndAction != null)
            {
                m_EndAction();
            }
            this.Hide();
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
