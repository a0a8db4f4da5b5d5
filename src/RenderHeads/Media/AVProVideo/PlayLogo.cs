/*
 * Waits for the MediaPlayer's video to finish, then loads the loading scene. Before that, it
 * registers a load of UIScene as the callback that SceneChange runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RenderHeads.Media.AVProVideo
{
    public class PlayLogo : MonoBehaviour
    {
        public MediaPlayer m_MobileMovie;//视屏播放
        bool isChange = true;
        // Use this for initialization
        void Start()
        {
            this.isChange = true;
        }

        // Update is called once per frame
        public void Update()
        {
        UnityEngine.Debug.Log( m_MobileMovie.Control.IsFinished() );
            if (this.m_MobileMovie.Control.IsFinished() && this.isChange)
            {
                // Cleared first so the switch is requested only once.
                this.isChange = false;
                this.SceneChanger();
                return;
            }
        }
        private void SceneChanger()
        {
            SceneChange.onSceneBufferFinish = delegate ()
            {
                SceneManager.LoadSceneAsync("UIScene");
            };
            SceneManager.LoadScene("SceneLoading");
        }
    }
}
