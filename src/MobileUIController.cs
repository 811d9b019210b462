/*
 * Shows or hides the five on-screen mobile controls together: InMobile sets each object's active
 * state to the flag it receives, so all five always end up in the same state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileUIController : MonoBehaviour
{
    public GameObject operate_Btn;
    public GameObject mobileSkill_Btn;
    public GameObject mobilejoyStick;
    public GameObject mobile_setting;
    public GameObject mobile_fashu_Btn;
    /// <summary>
    /// Every referenced object must be assigned, because each one is used without a null check.
    /// </summary>
    public void InMobile(bool isMobile)
    {
        if (isMobile == true)
        {
            operate_Btn.SetActive(true);
            mobileSkill_Btn.SetActive(true);
            mobilejoyStick.SetActive(true);
            mobile_setting.SetActive(true);
            mobile_fashu_Btn.SetActive(true);
        }
        else
        {
            operate_Btn.SetActive(false);
            mobileSkill_Btn.SetActive(false);
            mobilejoyStick.SetActive(false);
            mobile_setting.SetActive(false);
            mobile_fashu_Btn.SetActive(false);
        }
    }
}
