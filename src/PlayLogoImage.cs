/*
 * Fades a logo image out and then moves to the loading scene. Start makes the image opaque and
 * schedules BeginUpdate one second later. From then on, Update lowers alpha by 0.5 per second,
 * which clears the image in about two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
    public class PlayLogoImage : MonoBehaviour
    {
        public Image m_Image;
        float m_a;

        bool isOpen = false;
        // Use this for initialization
        void Start()
        {
            this.m_Image.color = new Color(1, 1, 1, 1);
            this.m_a = 1;
            isOpen = false;
            Invoke("BeginUpdate", 1);
        }

        public void BeginUpdate()
        {
            isOpen = true;
        }

        // Update is called once per frame
        public void Update()
        {
            if (isOpen)
            {
                if (this.m_Image.color.a > 0)
                {
                    m_a -= 0.5f * Time.deltaTime;
                    this.m_Image.color = new Color(1, 1, 1, m_a);
                }
                else if (this.m_Image.color.a < 0)
                {
                    // Reached once alpha undershoots zero. Pinning it at exactly 0 makes both
                    // branches false afterwards, so SceneChanger runs only once.
                    m_a = 0;
                    this.m_Image.color = new Color(1, 1, 1, 0);
                    Debug.Log("SceneLoading");
                    this.SceneChanger();
                }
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
