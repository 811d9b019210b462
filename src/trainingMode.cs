/*
 * A training driver attached to the boss. On every frame it sets the enemy's trainingMode flag,
 * which stops idle from starting its own decisions. It also maps B, N and M to forced slash,
 * slash-guard and solidStone spell animations. The public train methods give buttons the same
 * slash, stand and jab moves, and Start shows the training button when one is assigned.
 */
using UnityEngine;

public class TrainingMode : MonoBehaviour
{
    private Enemy bossController;
    public GameObject TrainingBtn;
    private void Awake()
    {
        bossController=GetComponent<Enemy>();
    }
    void Start()
    {
        if(TrainingBtn!=null)
        {
            TrainingBtn.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //训练模式开启忽略其他状态
        bossController.trainingMode=true;
        if(Input.GetKeyDown(KeyCode.B))
        {
            // Marking the slash as heavy makes the hurt state's entry skip its reset while this
            // attack plays.
            bossController.isHeavyAttack = true;
            bossController.anim.Play("slash");
            bossController.anim.SetBool("isAttack",true);
        }
        if(Input.GetKeyDown(KeyCode.N))
        {
            bossController.anim.Play("slash-guard-1");
            bossController.anim.SetBool("isAttack", true);
        }
        if(Input.GetKeyDown(KeyCode.M))
        {
            // Movement is zeroed before the spell so the boss stays in place while casting.
            bossController.currentSpeed = 0;
            bossController.rb.velocity =Vector3.zero;
            bossController.isSpell = true;
            bossController.anim.SetBool("isSpell",true);
            bossController.anim.SetTrigger("solidStone");
        }
    }
    public void SlashTrain()
    {
        bossController.isHeavyAttack = true;
        bossController.isAttack = true;
        bossController.anim.Play("slash");
    }
    public void StandTrain()
    {
        // Unlike SlashTrain, stand and jab do not set isHeavyAttack, so a hit during them still
        // runs the full hurt reset.
        bossController.isAttack = true;
        bossController.anim.Play("stand");
    }
    public void JabTrain()
    {
        bossController.isAttack = true;
        bossController.anim.Play("jab");
    }
}
