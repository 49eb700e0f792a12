/*
 * Drives a looping loading animation from two Images and is exposed to Lua. Update fills the top
 * image by 1/24 per frame, then hides it and drains the bottom image the same way, alternating
 * with no end. index tracks the phase by parity, odd for top and even for bottom. Stop destroys
 * the GameObject of the most recently awakened instance, so one must exist.
 */
using UnityEngine;
using UnityEngine.UI;
[SLua.CustomLuaClass]
public class EnterLoading : MonoBehaviour {


    public Image m_Top;
    public Image m_Bottom;

    private static EnterLoading el;

    int intervalTime = 30;
    int index = 1;
   
    void Awake()
    {
        el = this;
    }

    void Start()
    {
         intervalTime = 30;
         index = 1;
         m_Top.gameObject.SetActive(true);
         m_Bottom.gameObject.SetActive(false);

    }

    void Update()
    {
        // Wrapping from 11 to 1 keeps odd parity, so the cycle just continues; each phase lasts
        // about 24 frames, e.g. index 1 becomes 2 once the top is full.
        if (index == 11)
        {
            index = 1;
        }
        if (index % 2 == 1)
        {

            m_Top.fillAmount += 1f / 24f;

            if (m_Top.fillAmount >= 1)
            {
                // Reset to empty while hidden so the next top phase starts from zero.
                m_Top.fillAmount = 0f;
                index++;
                m_Top.gameObject.SetActive(false);
                m_Bottom.gameObject.SetActive(true);
            }
               
        }
        else if (index % 2 == 0)
        {
           
            m_Bottom.fillAmount -= 1f / 24f;

            if (m_Bottom.fillAmount <= 0)
            {
                m_Bottom.fillAmount = 1f;
                index++;
                m_Top.gameObject.SetActive(true);
                m_Bottom.gameObject.SetActive(false);
            }
               
        }

    }


    public static void Stop()
    {
        Destroy(el.gameObject);
    }

}
