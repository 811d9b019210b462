/*
 * Shows the two victory images, the information object and the boss-name object, and slows the
 * game to a tenth of normal speed. After five real seconds it hides them all and restores a time
 * scale of 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BattleWinFont : MonoBehaviour
{
    public Image de;
    public Image sheng;

    public GameObject information;
    public GameObject bossName;

    private void Start()
    {
        de.enabled = false;
        sheng.enabled = false;
    }

    public void SetupBattlewinFont()
    {
        Debug.Log("启动得胜字体");
        
        de.enabled = true;
        sheng.enabled = true;
        information.SetActive(true);
        bossName.SetActive(true);
        Time.timeScale = 0.1f;

        StartCoroutine(WaitDeshengDisappear());
    }

    private IEnumerator WaitDeshengDisappear()
    {
        // A real-time wait is needed because timeScale is 0.1 here; a scaled five-second wait
        // would last about fifty real seconds.
        yield return new WaitForSecondsRealtime(5f);
        de.enabled = false;
        sheng.enabled = false;
        information.SetActive(false); 
        bossName.SetActive(false);
        Time.timeScale = 1f;
    }
}
