/*
 * Drives a 2D player character: it reads input actions and on-screen button calls, checks each
 * request against a set of boolean state flags, and turns accepted requests into Rigidbody2D
 * velocity or impulses, animation calls, audio and UnityEvents. Update derives the input direction
 * and a speed tier every frame, and FixedUpdate then calls Walk, Move or Run according to that
 * tier. Most actions come in two forms: a private callback that Awake wires to an input action,
 * and a public parameterless method for buttons, each with its own guard conditions. The skill
 * keys raise skillBall with a skill index and a parry flag; AttackManager takes an index and a
 * ball count, dispatches to the matching attack method, then plays audio and raises reading. Short
 * coroutines reset the timed flags for perfect dodge, combo windows and combo confirmation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
public class Character : MonoBehaviour
{
    
    
    [Header("基本组件")] 
    public PlayerInputControl inputControl;
    /// <summary>
    /// The keyboard or gamepad Move value plus mobileDirection, recomputed every Update. Its x
    /// component scales the horizontal velocity in Walk, Move and Run.
    /// </summary>
    public Vector2 inputDirection;
    /// <summary>
    /// Button-driven direction: Walk_Right, Walk_Left, Run_Right and Run_Left set x to 1 or -1, and
    /// CancelMove sets it back to 0.
    /// </summary>
    public Vector2 mobileDirection;
    public Rigidbody2D rb;
    public PhysicsCheck physicsCheck;
    public PlayerAnimation playerAnimation;
    public Data data;
    public BoxCollider2D boxColl;
    public FashuSkill fashuSkill;
    /// <summary>
    /// Walk, Move, Run, FlipTo and CancelMove face toward this transform. While it is null, Update
    /// disables the input map every frame and the movement methods return early.
    /// </summary>
    public Transform target;
    [HideInInspector]public PlayerAudio playerAudio;
    
    [Header("多豆攻击判定")]
    private PlayerDamageMultiplier playerDamageMultiplier;
    private ForceManager forceManager;
    
    [Header("移动速度")] 
    public float walkSpeed;
    public float moveFrontSpeed;
    
    public float moveBackSpeed;
    public float runSpeed;
    /// <summary>
    /// Update recomputes this every frame from the input flags, so a value written by Walk_Right or
    /// Run_Right lasts only until the next Update.
    /// </summary>
    public float currentSpeed;
    
    
    [Header("喝酒回血")]
    [Range(0,1)]
    public float drinkProcess;
    
    /// <summary>
    /// Reset to 0 each time a drink starts.
    /// </summary>
    public float drinkTimer;
    /// <summary>
    /// Passed to data.Heal one second after a non-empty drink starts, provided the drink was not
    /// interrupted.
    /// </summary>
    public float healValue;
    [Header("方向")] 
    public int faceDir = 1;
    /// <summary>
    /// Horizontal-only input direction. With no horizontal input it points opposite to faceDir, so
    /// evades and DodgeForce go backwards by default.
    /// </summary>
    private Vector2 inputDir;
    
    
    
    [Header("受力管理")]
    public float jumpForce;
    public float  evadeForce;
    public float appelForce;
    public float hurtForce;
    
    


    [Header("状态判断")]
    public bool isWalking;
    public bool isRunning;
    public bool isHurt;
    /// <summary>
    /// Set by BeKnockOut. GetHurt rebinds the animator when a heavy hit lands while this or
    /// isHeavyHurt is set, so the heavy-hurt clip starts over.
    /// </summary>
    public bool isKnockOut;
    public bool isHeavyHurt;
    public bool isDead;
    public bool isSpell;
    public bool isDrink;
    /// <summary>
    /// Set through DrinkEmpty. While it is true, a drink still plays its animation and sets
    /// isDrink, but no audio or heal follows.
    /// </summary>
    public bool isDrinkEmpty;
    /// <summary>
    /// Selects the aerial variant in the attack methods, and blocks the grounded branch of the
    /// input-driven normal attack.
    /// </summary>
    public bool onAir;
    
    [Header("连招管理")] 
    public bool canCombo;
    public bool canNextCombo;
    /// <summary>
    /// The two comfirm flags below this one are only pulsed true for 0.05 s by StopComfirmCombo.
    /// </summary>
    public bool comfirmNormalAttackCombo;
    public bool comfirmFirstCombo;
    public bool comfirmNextCombo;
    public int secondComboType;
    public int firstComboType;
    /// <summary>
    /// Picks which of the five normal-attack animations plays. Jump, the evade and appel callbacks,
    /// and ClearAttack reset it to 1, and values outside 1–5 hit the default case and play nothing.
    /// </summary>
    public int normalAttackCombo = 1;
    [Header("攻击状态")] 
    public bool canNormalAttackCombo;
    /// <summary>
    /// True only while the Flower action is held and the press was accepted. Most other actions
    /// refuse to start while it is set.
    /// </summary>
    public bool isFlourishFront;
    public bool isLightAttack;
    public bool isAttack;
    public bool isHeavyAttack;

    [Header("闪避状态")] 
    public bool isEvade;
    public bool isPerfectDodge;
    
    [Header("事件")]
    public UnityEvent<int,bool> skillBall;
    /// <summary>
    /// Raised with (attack index, ball count) by AttackManager, and with (99, 4) by both evade
    /// methods.
    /// </summary>
    public UnityEvent<int,int> reading;
    /// <summary>
    /// Raised only after a drink heal completes.
    /// </summary>
    public UnityEvent drinkVolumeChange;
    
    private void Awake()
    {
        // Creates a fresh input-action instance. Its PlayerInput map stays disabled until
        // GameBegin, so none of the callbacks below fire before then.
        inputControl = new PlayerInputControl();
        playerAudio = GetComponent<PlayerAudio>();
        playerDamageMultiplier = GetComponent<PlayerDamageMultiplier>();
        forceManager = GetComponent<ForceManager>();
        
        //监听方位键盘
        inputControl.PlayerInput.Jump.started += Jump;
        // Most actions are hooked on started, so they fire once per press. Flower uses performed
        // and canceled so the hold and the release come as a pair.
        inputControl.PlayerInput.Evade.started += Evade;
        inputControl.PlayerInput.Appel.started += Appel;
        inputControl.PlayerInput.Flower.performed += FlowerFront;//按下
        inputControl.PlayerInput.Flower.canceled += FlowerFrontEnd; //松开
        inputControl.PlayerInput.One.started += One;
        inputControl.PlayerInput.Two.started += Two;
        inputControl.PlayerInput.Three.started += Three;
        inputControl.PlayerInput.Four.started += Four;
        inputControl.PlayerInput.Five.started += Five;
        inputControl.PlayerInput.Six.started += Six;
        inputControl.PlayerInput.Seven.started += Seven;
        inputControl.PlayerInput.Eight.started += Eight;
        inputControl.PlayerInput.Nine.started += Nine;
        inputControl.PlayerInput.Ten.started += Ten;
        inputControl.PlayerInput.NormalAttack.started += NormalAttack;
        inputControl.PlayerInput.Fashu1.started += Fashu1;
        inputControl.PlayerInput.Fashu2.started += Fashu2;
        inputControl.PlayerInput.Drink.started += Drink;
    }

    public void GameBegin()
    {
        // Must be called before any key or button input reaches the callbacks.
        inputControl.PlayerInput.Enable();
    }
    private void OnDisable()
    {
        inputControl.PlayerInput.Disable();
    }
    void Update()
    {
        // Adds keyboard and button input. With only a button held and no key pressed, x is ±1.
        inputDirection = inputControl.PlayerInput.Move.ReadValue<Vector2>() + mobileDirection;

        // Example: with no horizontal input and faceDir 1, this gives (-1, 0), a backward
        // direction.
        inputDir = inputDirection.x != 0 ? new Vector2(inputDirection.x , 0) : new Vector2(-faceDir , 0);
    
        // Both flags need the action pressed past 0.1 and some horizontal input, so holding Run
        // while standing still does not count as running.
        isRunning = inputControl.PlayerInput.Run.ReadValue<float>() > 0.1f && inputDirection.x != 0;
        isWalking = inputControl.PlayerInput.Walk.ReadValue<float>() > 0.1f && inputDirection.x != 0;
    
        // Checked in priority order: drinking forces walkSpeed, then run, then walk, otherwise
        // front or back speed. Example: faceDir 1 and input x -1 give a product of -1, so
        // moveBackSpeed is used. With no input, inputDir still points backwards, so the speed is
        // non-zero even though the resulting velocity is zero.
        currentSpeed = isDrink ? walkSpeed : isRunning ? runSpeed : isWalking ? walkSpeed : (faceDir * inputDir.x > 0 ? moveFrontSpeed : moveBackSpeed);
        if (target == null)
        {
            inputControl.PlayerInput.Disable();
        }
    }
    
    private void FixedUpdate()
    {
        // Every branch requires the character to be free of hurt, attack, evade, spell and
        // perfect-dodge states. With no input, this still routes through Walk or Move, which write
        // an x velocity of 0 and turn toward the target each physics step. A currentSpeed of 0
        // matches no branch and leaves the velocity untouched.
        if (!isHurt && !isAttack && !isEvade && !isSpell && (currentSpeed <= walkSpeed && currentSpeed > 0) && !isPerfectDodge)
        {
            Walk();
        }
        else if (!isHurt && !isAttack && !isEvade && !isSpell &&currentSpeed >= runSpeed && !isPerfectDodge)
        {
            Run();
        }
        else if (!isHurt && !isAttack && !isEvade && !isSpell  && currentSpeed < runSpeed&&currentSpeed>walkSpeed && !isPerfectDodge)
        {
            Move();
        }
            

    }

    public void DestroyAfterAnimation()
    {
        // Destroys the whole GameObject, not only this component.
        Destroy(this.gameObject);
    }
    public void FlipTo()
    {
        //根据目标判断面朝向
        float distance = target.transform.position.x - transform.position.x;
        if (distance > 0)
        {
            faceDir = 1;
        }

        if (distance < 0)
        {
            faceDir = -1;
        }
        
        // Overwrites the full scale, so any y or z scale set elsewhere on this transform is reset
        // to 1.
        transform.localScale = new Vector3(faceDir , 1 , 1);
    }

    public void Walk()
    {
        // Unlike Move and Run, this does not clear isDrink, which lets a drink continue while
        // walking.
        if (target == null || isDead) return;
        isWalking = true;
        float distance = target.transform.position.x - transform.position.x;
        //速度
        if (!isHurt&& !isHeavyHurt)
        {
            // Only x is replaced; y keeps its current value so gravity and jumps are not
            // cancelled. Example: currentSpeed 3 and input x -1 give an x velocity of -3.
            rb.velocity = new Vector2(currentSpeed*inputDirection.x , rb.velocity.y);
        }
        //根据目标判断面朝向
       
        if (distance > 0)
        {
            
            faceDir = 1;
        }

        if (distance < 0)
        { 
            faceDir = -1;
        }
        
        transform.localScale = new Vector3(faceDir , 1 , 1);
    }
    
    public void Move()
    {
        if (target == null || isDead) return;
        float distance = target.transform.position.x - transform.position.x;
        // Clearing this makes the DrinkComplete check fail, so moving at front or back speed
        // cancels a pending heal.
        isDrink = false;
        if (!isHurt && !isHeavyHurt)
        {
            rb.velocity = new Vector2(currentSpeed*inputDirection.x , rb.velocity.y);
        }
        //根据目标判断面朝向
       
        if (distance > 0)
        {
            
            faceDir = 1;
        }

        if (distance < 0)
        { 
            faceDir = -1;
        }
        
        transform.localScale = new Vector3(faceDir , 1 , 1);
    }

    public void Run()
    {
        if (target == null || isDead) return;
        isDrink = false;
        if (!isHurt && !isHeavyHurt)
        {
            rb.velocity = new Vector2(currentSpeed*inputDirection.x , rb.velocity.y);
        }
        
    
        // Unlike Walk and Move, this faces the movement direction, not the target. A zero input x
        // leaves faceDir unchanged.
        if (inputDirection.x > 0)
        {
            faceDir = 1;
        }

        if (inputDirection.x < 0)
        {
            faceDir = -1;
        }

        
        
        transform.localScale = new Vector3(faceDir , 1 , 1);
    }

    public void Walk_Right()
    {
        mobileDirection.x = 1;
        currentSpeed = walkSpeed;
    }
    public void Walk_Left()
    {
        mobileDirection.x = -1;
        currentSpeed = walkSpeed;
    }
    
    /// <summary>
    /// Button release handler. When there is no target, it returns before clearing anything, so
    /// mobileDirection and currentSpeed keep their values.
    /// </summary>
    public void CancelMove()
    {
        if (target == null) return;
        float distance = target.transform.position.x - transform.position.x;
        if (distance > 0)
        {
            faceDir = 1;
        }

        if (distance < 0)
        { 
            faceDir = -1;
        }
        transform.localScale = new Vector3(faceDir , 1 , 1);
        // The velocity is kept during an evade so that releasing a button does not stop the dodge
        // movement.
        if (!isEvade)
        {
            rb.velocity = Vector2.zero;
        }
        currentSpeed = 0;
        mobileDirection.x = 0;
        isRunning = false;
    }

    
    
    public  void Run_Right()
    {
        isRunning = true;
        mobileDirection.x = 1;
        currentSpeed = runSpeed;
    }
    
    public void Run_Left()
    {   
        isRunning = true;
        mobileDirection.x = -1;
        currentSpeed = runSpeed;
    } 


    private void Jump(InputAction.CallbackContext context)
    {
        // A jump needs ground contact and no attack, evade, spell, perfect dodge, hurt or flourish
        // state.
        if (physicsCheck.isGround && 
            !isAttack && 
            !isEvade && 
            !isHeavyAttack && 
            !isSpell &&
            !isPerfectDodge &&
            !isHurt &&
            !isHeavyHurt &&
            !isFlourishFront)
        {
            //在跳跃时，可以进行普通攻击
            canNormalAttackCombo = true;
            // Restarting the normal-attack count means the next grounded normal attack begins at
            // stage 1.
            normalAttackCombo = 1;
            rb.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);
            playerAudio.PlayJumpUpAudio();
        }
    }

    private void Evade(InputAction.CallbackContext context)
    {
        // The invulnerable check blocks a new evade until data's invulnerability window has ended.
        if (physicsCheck.isGround && !isEvade &&
            !data.invulnerable &&
            !isHeavyAttack &&
            !isSpell &&
            !isPerfectDodge&&
            !isHurt &&
            !isHeavyHurt &&
            !isFlourishFront)
        {
            // Zeroing the velocity first stops current motion from adding to the dodge.
            rb.velocity = Vector2.zero;
            //退出所有攻击
            canNormalAttackCombo = true;
            normalAttackCombo = 1;
            isAttack = false;
            isLightAttack = false;
            
            // The animation receives the facing, the input direction (backward when idle) and
            // whether the character was running, and picks its variant from those.
            playerAnimation.Evade(faceDir , inputDir.x , isRunning);
            isEvade = true;
            isPerfectDodge = false;
            isRunning = false;
            reading.Invoke(99 , 4);
            // Starts invulnerability by loading the counter with the full duration.
            data.invulnerableCounter = data.invulnerableDuration;
            data.invulnerable = true;
        
        }
    }
    private void Appel(InputAction.CallbackContext context)
    {
        if (physicsCheck.isGround && 
            !isEvade &&
            !data.invulnerable &&
            !isHeavyAttack &&
            !isSpell &&
            !isPerfectDodge&&
            !isHurt &&
            !isHeavyHurt&&
            !isFlourishFront)
        {
            canNormalAttackCombo = true;
            normalAttackCombo = 1;
            //关闭碰撞箱，防止卡招式
            boxColl.enabled = false;
            isAttack = false;
            isLightAttack = false;
            isRunning = false;
            rb.velocity = Vector2.zero;
            // Marking this as an evade makes it share the evade lockout in FixedUpdate and the
            // other guards, but it does not grant invulnerability.
            isEvade = true;
            
            playerAudio.PlayAppelAudio();
            playerAnimation.Appel();
        }
    }

    
    private void Drink(InputAction.CallbackContext context)
    {
        if (physicsCheck.isGround && 
            !isEvade && 
            !isDrink &&
            !isAttack && 
            !data.invulnerable &&
            !isSpell &&
            !isHeavyAttack&&
            !isPerfectDodge&&
            !isHurt &&
            !isHeavyHurt&&
            !isFlourishFront)
        {
            drinkTimer = 0;
            isDrink = true;
            playerAnimation.PlayerDrink();
            
            // An empty drink still sets isDrink and plays the animation, but starts no heal timer.
            if (!isDrinkEmpty)
            {
                playerAudio.PlayDrinkAudio();
                StartCoroutine(DrinkComplete ());
            }
        }

       
    }

    IEnumerator DrinkComplete ()
    {
        // WaitForSeconds uses scaled time, so a change in Time.timeScale lengthens or shortens the
        // one-second wait.
        yield return new WaitForSeconds (1);
        // Move and Run set isDrink to false, so leaving the drink in that second skips the heal
        // and the drinkVolumeChange event.
        if (isDrink)
        {
            Debug.Log("喝酒回血成功！");
            data.Heal(healValue);
            drinkVolumeChange?.Invoke();
        }
    }
    
    
    
    
    private void NormalAttack(InputAction.CallbackContext context)
    {
        //瞬移接平A
        if (!physicsCheck.isGround&& !isHurt && !isHeavyHurt)
        {
            isAttack = true;
            rb.velocity = Vector2.zero;
            playerAnimation.DownKick_1();
        }

        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isHeavyAttack &&
            !isSpell &&!isDrink &&!isPerfectDodge&&  canNormalAttackCombo && !isHurt && !isHeavyHurt && !isFlourishFront && !onAir)
        {
            comfirmNormalAttackCombo = true;
            isAttack = true;
            isLightAttack = true;
            isRunning = false;
            rb.velocity = Vector2.zero;
            // Only values 1 to 5 play an animation. Any other value still leaves isAttack and
            // isLightAttack set.
            switch (normalAttackCombo)
            {
                default:
                    break;
                
                case 1:
                    playerAnimation.NormalAttack1();
                    break;
                case 2:
                    playerAnimation.NormalAttack2();
                    break;
                case 3:
                    playerAnimation.NormalAttack3();
                    break;
                case 4:
                    playerAnimation.NormalAttack4();
                    break;
                case 5:
                    playerAnimation.NormalAttack5();
                    break;
            }
            
        }
    }

    void FlowerFront(InputAction.CallbackContext context)
    {
      
        // Setting isAttack stops FixedUpdate movement for as long as the flourish is held.
        if (physicsCheck.isGround && !isEvade && !data.invulnerable &&!isAttack && !isSpell && !isHurt && !isHeavyHurt && context.performed)
        {
            //给主体增加动画播放状态，让状态机不会切换平A1
            isAttack = true;
            isFlourishFront = true;
        }
    }

    void FlowerFrontEnd(InputAction.CallbackContext context)
    {
        // Runs on every release, whether or not the press was accepted, so it also clears an
        // isAttack set by another action.
        isFlourishFront = false;
        isAttack = false;
    }
    
    private void Fashu1(InputAction.CallbackContext context)
    {
        // Unlike the public Fashu1, this does not check isAttack, invulnerability or perfect
        // dodge; it interrupts the current attack through ClearAttack and an animator rebind.
        if (physicsCheck.isGround && 
            !isEvade && 
            !isHeavyAttack && 
            !isSpell && 
            !fashuSkill.isCoolDownMask1 &&
            !isHurt && 
            !isHeavyHurt && 
            !isFlourishFront)
        {
            //攻击模式
            isSpell = true;
            //释放计数
            CountManager.Instance.fashu1_Count++;
            //动作
            ClearAttack();
            rb.velocity = Vector2.zero;
            playerAnimation.RebindAnim();
            playerAnimation.Ding();
            
            //图标
            fashuSkill.CoolDown(1);
            
        }
      
       
    }
    
    
    private void Fashu2(InputAction.CallbackContext context)
    {
        // Has the same guards and interrupt behaviour as the Fashu1 callback, but reads the second
        // cooldown mask and plays the other spell.
        if (physicsCheck.isGround && 
            !isEvade && 
            !isHeavyAttack && 
            !isSpell && 
            !fashuSkill.isCoolDownMask2 &&
            !isHurt && 
            !isHeavyHurt && 
            !isFlourishFront)
        {
            //攻击模式
            isSpell = true;
            //释放计数
            CountManager.Instance.fashu2_Count++;
            //动作
            ClearAttack();
            rb.velocity = Vector2.zero;
            playerAnimation.RebindAnim();
            playerAnimation.SolidStone();
            //图标
            fashuSkill.CoolDown(2);
            
        }
      
       
    }

    void ClearAttack()
    {
        // Returns every attack flag to idle and reopens the normal-attack window at stage 1.
        isLightAttack = false;
        isAttack = false;
        isHeavyAttack = false;
        normalAttackCombo = 1;
        canNormalAttackCombo = true;
        
    }


    public void NormalAttack()
    {
        // Button form of the normal attack. It has no airborne down-kick branch and does not check
        // isDrink or onAir.
        if (physicsCheck.isGround && !isEvade && !data.invulnerable  && !isHeavyAttack &&
            !isSpell && !isPerfectDodge &&  canNormalAttackCombo && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            comfirmNormalAttackCombo = true;
            isAttack = true;
            isLightAttack = true;
            isRunning = false;
            rb.velocity = Vector2.zero;
            switch (normalAttackCombo)
            {
                default:
                    break;
                
                case 1:
                    playerAnimation.NormalAttack1();
                    break;
                case 2:
                    playerAnimation.NormalAttack2();
                    break;
                case 3:
                    playerAnimation.NormalAttack3();
                    break;
                case 4:
                    playerAnimation.NormalAttack4();
                    break;
                case 5:
                    playerAnimation.NormalAttack5();
                    break;
            }
        }
    }

    public void Jump()
    {
        // Button form of the jump. Unlike the callback, it leaves the normal-attack combo state
        // alone.
        if (physicsCheck.isGround && 
            !isAttack && 
            !isEvade && 
            !isHeavyAttack && 
            !isSpell &&
            !isPerfectDodge &&
            !isHurt &&
            !isHeavyHurt &&
            !isFlourishFront)
        {
            rb.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);
            playerAudio.PlayJumpUpAudio();
        }
    }

    public void Evade()
    {
        // Button form of the evade. It does not reset the combo or clear isRunning, which the
        // callback does.
        if (physicsCheck.isGround && !isEvade &&
            !data.invulnerable &&
            !isHeavyAttack &&
            !isSpell &&
            !isPerfectDodge&&
            !isHurt &&
            !isHeavyHurt &&
            !isFlourishFront)
        {
            rb.velocity = Vector2.zero;
            //退出所有攻击
            isAttack = false;
            isLightAttack = false;
            isPerfectDodge = false;
            
            playerAnimation.Evade(faceDir , inputDir.x , isRunning);
            isEvade = true;

            reading.Invoke(99 , 4);
            data.invulnerableCounter = data.invulnerableDuration;

            data.invulnerable = true;
           
        }
    }
    
    public void Appel()
    {
        // Button form of the appel. The collider stays enabled and the attack and running flags
        // are left as they are.
        if (physicsCheck.isGround &&
            !isEvade &&
            !data.invulnerable &&
            !isHeavyAttack &&
            !isSpell &&
            !isPerfectDodge&&
            !isHurt &&
            !isHeavyHurt&&
            !isFlourishFront)
        {
            isAttack = false;
            rb.velocity = Vector2.zero;
            isEvade = true;
            playerAudio.PlayAppelAudio();
            playerAnimation.Appel();
        }
    }


    public void Fashu1()
    {
        // Button form of the first spell. Because it checks isAttack, it cannot interrupt an
        // attack the way the callback does.
        if (physicsCheck.isGround && 
            !isEvade && 
            !data.invulnerable && 
            !isHeavyAttack && 
            !isSpell && 
            !isPerfectDodge &&
            !isAttack && 
            !fashuSkill.isCoolDownMask1 &&
            !isHurt && 
            !isHeavyHurt && 
            !isFlourishFront)
        {
            //攻击模式
            CountManager.Instance.fashu1_Count++;
            isSpell = true;
            //动作
            rb.velocity = Vector2.zero;
            playerAnimation.Ding();
            //图标
            fashuSkill.CoolDown(1);
            
        }
        
      
    }
    
    
    public void Fashu2()
    {
        if (physicsCheck.isGround && 
            !isEvade && 
            !data.invulnerable && 
            !isHeavyAttack && 
            !isSpell && 
            !isPerfectDodge &&
            !isAttack && 
            !fashuSkill.isCoolDownMask2 &&
            !isHurt && 
            !isHeavyHurt && 
            !isFlourishFront)
        {
            //攻击模式
            CountManager.Instance.fashu2_Count++;
            isSpell = true;
            //动作
            rb.velocity = Vector2.zero;
            playerAnimation.SolidStone();
            //图标
            fashuSkill.CoolDown(2);
            
        }
      
       
    }
    
    public void Drink()
    {
     // Same guards and behaviour as the Drink callback.
     if (physicsCheck.isGround && 
         !isEvade && 
         !isDrink && 
         !isAttack && 
         !data.invulnerable &&
         !isSpell &&
         !isHeavyAttack&&
         !isPerfectDodge&&
         !isHurt &&
         !isHeavyHurt&&
         !isFlourishFront)
     {
         drinkTimer = 0;
         isDrink = true;
         playerAnimation.PlayerDrink();
         
         if (!isDrinkEmpty)
         {
             playerAudio.PlayDrinkAudio();
             StartCoroutine(DrinkComplete ());
         }
        
     }

     
    }

    #region 移动端技能


    public void One_Mobile()
    {
        // This airborne check is a separate if, not part of the else chain below. The grounded
        // pair then picks the plain skill when no parry is pending, or the parry follow-up when
        // data.isParry is set and canCombo is open. The parry branch does not require !isAttack,
        // so it can fire during an attack.
        if (onAir && isAttack)
        {
            skillBall.Invoke(1 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable &&  !isAttack && !isSpell && !data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(1 , false);
        }
       
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(1 , true);
        }
    }
    public void Two_Mobile()
    {
       
        
        // Same three-way check as One_Mobile, for skill index 2.
        if (onAir && isAttack)
        {
            skillBall.Invoke(2 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable &&  !isAttack && !isSpell && !data.isParry && !isHurt && !isHeavyHurt&& !isFlourishFront)
        {
            skillBall.Invoke(2 , false);
        }
       
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(2 , true);
        }
    }
    public void Three_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(3 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable &&  !isAttack && !isSpell && !data.isParry && !isHurt && !isHeavyHurt&& !isFlourishFront)
        {
            skillBall.Invoke(3 , false);
        }
       
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(3 , true);
        }
    }
    public void Four_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(4 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt&& !isFlourishFront)
        {
            skillBall.Invoke(4 , false);
        }
       
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(4 , true);
        }
    }
    public void Five_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(5 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt&& !isFlourishFront)
        {
            skillBall.Invoke(5 , false);
        }
       
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(5 , true);
        }
    }
    public void Six_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(6 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt&& !isFlourishFront)
        {
            skillBall.Invoke(6 , false);
        }
       
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(6 , true);
        }
    }
    public void Seven_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(7 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable &&  !isAttack && !isSpell && !data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(7 , false);
        }
       
        else if (physicsCheck.isGround && !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(7 , true);
        }
    }
    public void Eight_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(8 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack && !isSpell && !data.isParry && !isHurt && !isHeavyHurt&& !isFlourishFront)
        {
            skillBall.Invoke(8 , false);
        }
       
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(8 , true);
        }
    }
    public void Nine_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(9 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack && !isSpell && !data.isParry &&  !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(9 , false);
        }
       
        else if (physicsCheck.isGround && !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(9 , true);
        }
    }
    public void Ten_Mobile()
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(10 , false);
        }
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack && !isSpell && !data.isParry &&  !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(10 , false);
        }
       
        else if (physicsCheck.isGround && !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt && !isFlourishFront)
        {
            skillBall.Invoke(10 , true);
        }
    }
    #endregion


    #region PC技能

    private void One(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(1 , false);
        }
        
        // The keyboard forms use the same checks as the mobile forms, except that they do not
        // block on isFlourishFront.
        if (physicsCheck.isGround  && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(1 , false);
        }
            
        else if (physicsCheck.isGround   && !isEvade && !data.invulnerable &&  canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(1 , true);
        }
    }
    
    private void Two(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(2 , false);
        }
        
        if (physicsCheck.isGround  && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(2 , false);
        }
            
        else if (physicsCheck.isGround   && !isEvade && !data.invulnerable &&  canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(2 , true);
        }
    }
    
    private void Three(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(3 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable  && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(3 , false);
        }
            
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable &&  canCombo &&!isSpell &&  data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(3 , true);
        }
    }
    
    private void Four(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(4 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(4 , false);
        }
            
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable &&  canCombo &&!isSpell &&  data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(4 , true);
        }
    }
    
    private void Five(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(5 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(5 , false);
        }
            
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable &&  canCombo && !isSpell &&  data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(5 , true);
        }
    }
    
    private void Six(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(6 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(6 , false);
        }
            
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable &&  canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(6 , true);
        }
    }
    
    private void Seven(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(7 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(7 , false);
        }
            
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo &&!isSpell&& data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(7 , true);
        }
    }
    
    private void Eight(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(8 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(8 , false);
        }
            
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable &&  canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(8 , true);
        }
    }
    
    private void Nine(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(9 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(9 , false);
        }
            
        else if (physicsCheck.isGround && !isEvade && !data.invulnerable &&  canCombo &&!isSpell &&data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(9 , true);
        }
    }
    
    private void Ten(InputAction.CallbackContext context)
    {
        if (onAir && isAttack)
        {
            skillBall.Invoke(10 , false);
        }
        
        if (physicsCheck.isGround && !isEvade && !data.invulnerable && !isAttack &&!isSpell && !data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(10 , false);
        }
            
        else if (physicsCheck.isGround &&  !isEvade && !data.invulnerable && canCombo && !isSpell && data.isParry && !isHurt && !isHeavyHurt)
        {
            skillBall.Invoke(10 , true);
        }
    }

    #endregion

    
    public void PerfectDodge()
    {
        // Logs a fixed message to the console on each perfect dodge.
        Debug.Log("完美闪避位移");
        playerAudio.PlayPerfectDodgeAudio();
        // While this is set, FixedUpdate movement and most actions are blocked, and four-ball
        // Stand and Jab pick their instant variants.
        isPerfectDodge = true;
        CountManager.Instance.perfectDodgeCount++;
        playerAnimation.PerfectDodge();
        // Each call starts its own 0.7 s timer, and the earliest one to finish clears the flag.
        StartCoroutine(StopPerfectDodge());
    }

    IEnumerator StopPerfectDodge()
    {
        yield return new WaitForSeconds(0.7f);
        isPerfectDodge = false;
    }
    
    public void GetHurt(Transform attacker)
    {
        // Expects the attacker to carry an Attack component and reads its Damage.
        var damage = attacker.GetComponent<Attack>().Damage;
        
        playerAudio.PlayHurtAudio();
        isHurt = true;
        
        // Hurt audio and isHurt are applied before this check. During a heavy attack, the hit
        // therefore gives no knockback, no hurt animation and no damage tally.
        if (isHeavyAttack) return;
        rb.velocity = Vector2.zero;
        // The push points away from the attacker on the x axis only. When both x positions are
        // equal, normalizing gives a zero vector and no push.
        Vector2 dir = new Vector2(transform.position.x - attacker.position.x, 0).normalized;
        data.globelParryCounter = 0;
        CountManager.Instance.cumulativeInjury += damage;
        // Example: damage 30 plays the light hurt and pushes by hurtForce. Damage 60 turns toward
        // the attacker, plays the heavy hurt and uses the impulse from forceManager.ApplyForce(1,
        // 3). Exactly 45 counts as light.
        if (damage <= 45f)
        {
            playerAnimation.PlayerHurt();
            rb.AddForce(dir * hurtForce, ForceMode2D.Impulse);
        }

        if (damage > 45f)
        {
            FlipTo();
            if (isHeavyHurt || isKnockOut)
            {
                playerAnimation.RebindAnim();
            }
            playerAnimation.PlayerHeavyHurt();
            isHeavyHurt = true;
            rb.AddForce(dir * forceManager.ApplyForce(1 , 3), ForceMode2D.Impulse);
        }
        
    }
    
    
    public void BeKnockOut()
    {
        isHurt = true;
        isKnockOut = true;
        playerAnimation.PlayerBeKnockOut();
        rb.velocity = Vector2.zero;
        // The knockout pushes opposite to the facing direction, not away from any attacker.
        var dir = new Vector2(-faceDir,0).normalized;
        rb.AddForce(dir * hurtForce, ForceMode2D.Impulse);
        data.globelParryCounter = 0;
        // Opening canCombo lets the parry-follow-up branch of the skill keys fire after a
        // knockout.
        canCombo = true;
    }
   
   public void DrinkEmpty(bool drinkEmpty)
   {
       // Each call with false increments the drink count, even if the flag was already false.
       isDrinkEmpty = drinkEmpty;
       if (!isDrinkEmpty)
       {
           CountManager.Instance.drinkCount++;
       }
   }

    public void PlayerDead()
    {
        // The isDead guard makes death effects run once. The hurt flags also keep FixedUpdate and
        // the movement paths from acting afterwards.
        if (!isDead)
        {
            playerAudio.PlayDieAudio();
            playerAnimation.PlayerDie();
            inputControl.PlayerInput.Disable();
            isDead = true;
            isHurt = true;
            isHeavyHurt = true;
        }
    }

    public void DodgeForce()
    {
        // The impulse follows inputDir, so with no horizontal input the dodge goes backwards.
        rb.AddForce(inputDir * forceManager.ApplyForce(1 , 2) ,ForceMode2D.Impulse);
    }
    
    public void NormalAttackCombo()
    {
        canNormalAttackCombo = true;

    }
    
    
    //松手接下一招
    public void NextCombo()
    {
        // Opens a 0.3 s follow-up window. Setting canNextCombo before the timer ends keeps the
        // window open.
        canCombo = true;
        StartCoroutine(StopNextCombo());
    }

    IEnumerator StopNextCombo()
    {
        yield return new WaitForSeconds(0.3f);
        if (!canNextCombo)
        {
            canCombo = false;
        }
    }
    
    //第一拳接招
    public void FirstCombo()
    {
        canCombo = true;
    }

    public void BeginFirstCombo(int comboType)
    {
        firstComboType = comboType;
        comfirmFirstCombo = true;
        // Both confirm methods share StopComfirmCombo, which clears both flags 0.05 s later, so
        // one method's timer also ends a confirm set by the other.
        StartCoroutine(StopComfirmCombo());
        
    }
    
    public void ComfirmCombo(int comboType)
    {
        comfirmNextCombo = true;
        secondComboType = comboType;
        StartCoroutine(StopComfirmCombo());
        
    }

     IEnumerator StopComfirmCombo()
    {
        yield return new WaitForSeconds(0.05f);
        comfirmFirstCombo = false;
        comfirmNextCombo = false;
    }

    
    
    public void AttackManager(int index , int ballCount)
    {
        // Example: (1, 5) calls Slash, (1, 2) calls NormalSlash, and (6, 3) calls SlashGuard1,
        // which returns early. An index outside 1–10 triggers no attack, but the audio and the
        // reading event below still run.
        switch (index)
        {
            case 1:
                if (ballCount >= 4) Slash(ballCount);
                else NormalSlash(ballCount);
               
                break;
            
            case 2:
                Stand(ballCount);
                break;
            
            case 3:     
                Jab(ballCount);
                break;
            
           
            
            case 4:     
                Ding(ballCount);
                break;
            
            case 5:     
                SolidStone(ballCount);
                break;
            
            case 6:     
                SlashGuard1(ballCount);
                break;
            
            case 7:     
                SlashGuard2(ballCount);
                break;
            
            case 8:     
                StandGuard1(ballCount);
                break;
            
            case 9:     
                StandGuard2(ballCount);
                break;
            
            case 10:     
                JabGuard2(ballCount);
                break;
        }

        playerAudio.PlayAttackAudio(index , ballCount);
        reading.Invoke(index, ballCount);
        
    }


    /// <summary>
    /// 削
    /// </summary>
    public void Slash(int ballCount)
    {
        // From AttackManager, ballCount is always 4 or more here, so only onAir chooses between
        // the aerial and grounded heavy attacks. Only the grounded one counts toward the four-ball
        // tally.
        if (ballCount >= 4 && onAir)
        {
            isHeavyAttack = true;
            isAttack = true;
            playerAnimation.HeavyAttack2();
            rb.velocity = Vector2.zero;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
        }
        else
        {
            isAttack = true;
            isHeavyAttack = true;
            playerAnimation.SlashAttack();
            rb.velocity = Vector2.zero;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
            CountManager.Instance.fourBallHeavyATKCount++;
        }
    }
    
    public void NormalSlash(int ballCount)
    {
        // From AttackManager, ballCount is always 3 or less here, so onAir alone chooses between
        // the down attack and the normal slash.
        if (ballCount <= 3 && onAir)
        {
            isHeavyAttack = false;
            isAttack = true;
            playerAnimation.DownATK_1();
            rb.velocity = Vector2.zero;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
        }
        else
        {
            rb.velocity = Vector2.zero;
            isAttack = true;
            isHeavyAttack = false;
            playerAnimation.NormalSlashAttack();
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
        }
    }

    /// <summary>
    /// 立
    /// </summary>
    /// <param name="ballCount"></param>
    public void Stand(int ballCount)
    {
        // At four or more balls, the tally, multiplier and stop happen first. Then a perfect dodge
        // takes precedence, giving the instant variant, before the air and ground choices.
        if (ballCount >= 4)
        {
            CountManager.Instance.fourBallHeavyATKCount++;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
            rb.velocity = Vector2.zero;
            isAttack = true;
            if (isPerfectDodge)//即刻
            {
                isHeavyAttack = false;
                playerAnimation.InstantStandAttack();

            }
            else   //四豆高扰
            {
                // In the air the four-ball stand turns into the shared heavy aerial attack. On the
                // ground it plays the ordinary stand animation with isHeavyAttack false.
                if (onAir)
                {
                    isHeavyAttack = true;
                    playerAnimation.HeavyAttack2();
                }
                else
                {
                    isHeavyAttack = false;
                    isAttack = true;
                    playerAnimation.StandAttack();
                    rb.velocity = Vector2.zero;
                    playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
                }
               
            }

        }

        else if (ballCount <= 3 && onAir)
        {
            isHeavyAttack = false;
            isAttack = true;
            playerAnimation.DownATK_1();
            rb.velocity = Vector2.zero;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
        }
        else //三豆低扫
        {
            isHeavyAttack = false;
            isAttack = true;
            playerAnimation.StandAttack();
            rb.velocity = Vector2.zero;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
        }
    }

    /// <summary>
    /// 刺
    /// </summary>
    public void Jab(int ballCount)
    {
        // Follows the same branching as Stand: instant during a perfect dodge, heavy aerial in the
        // air, and the jab animation on the ground.
        if (ballCount >= 4)
        {
            CountManager.Instance.fourBallHeavyATKCount++;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
            rb.velocity = Vector2.zero;
            isAttack = true;
            if (isPerfectDodge)//即刻
            {
                isHeavyAttack = false;
                playerAnimation.InstantJabAttack();
            }
            else
            {
                if (onAir)
                {
                    isHeavyAttack = true;
                    playerAnimation.HeavyAttack2();
                }
                else
                {
                    isAttack = true;
                    playerAnimation.JabAttack();
                    rb.velocity = Vector2.zero;
                    playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
                }
              
            }
        }
        
        else if (ballCount <= 3 && onAir)
        {
            isHeavyAttack = false;
            isAttack = true;
            playerAnimation.DownATK_1();
            rb.velocity = Vector2.zero;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
        }
        else
        {
            isAttack = true;
            playerAnimation.JabAttack();
            rb.velocity = Vector2.zero;
            playerDamageMultiplier.HandleAttackWithMultiplier(ballCount);
        }
    }

    /// <summary>
    /// 削太刀
    /// </summary>
    public void SlashGuard1(int ballCount)
    {
        // Acts only with fewer than two balls. Otherwise nothing happens here, although
        // AttackManager still plays the audio and raises reading.
        if (ballCount >= 2) return;
        isAttack = true;
        rb.velocity = Vector2.zero;
        playerAnimation.SlashGuard1Attack();
        comfirmFirstCombo = true;
        // Uses up the pending parry: clears it, notifies OnParry listeners with false, and resets
        // data's global parry counter.
        data.isParry = false;
        data.OnParry.Invoke(data.isParry);
        data.globelParryCounter = 0;

    }
    
    /// <summary>
    /// 削城
    /// </summary>
    public void SlashGuard2(int ballCount)
    {
        // Has no ball-count limit and, unlike the other guard attacks, keeps the current velocity.
        isAttack = true;
        playerAnimation.SlashGuard2Attack();
        data.isParry = false;
        data.OnParry.Invoke(data.isParry);
        data.globelParryCounter = 0;
    }
    
    /// <summary>
    /// 立太刀
    /// </summary>
    public void StandGuard1(int ballCount)
    {
        if (ballCount >= 2) return;
        // Also disables the collider, which this method does not turn back on.
        boxColl.enabled = false;
        isAttack = true;
        rb.velocity = Vector2.zero;
        playerAnimation.StandGuard1Attack();
        comfirmFirstCombo = true;
        data.isParry = false;
        data.OnParry.Invoke(data.isParry);
        data.globelParryCounter = 0;
    }
    
    /// <summary>
    /// 立城
    /// </summary>
    public void StandGuard2(int ballCount)
    {
        isAttack = true;
        playerAnimation.StandGuard2Attack();
        rb.velocity = Vector2.zero;
        data.isParry = false;
        data.OnParry.Invoke(data.isParry);
        data.globelParryCounter = 0;
    }
    
    /// <summary>
    /// 刺城
    /// </summary>
    public void JabGuard2(int ballCount)
    {
        if (ballCount >= 2) return;
        boxColl.enabled = false;// 关闭箱体 防止怪物进入箱体影响动画
        isAttack = true;
        playerAnimation.JabGuard2Attack();
        rb.velocity = Vector2.zero;
        
        // The dash follows the input direction; with no horizontal input it goes backwards from
        // the facing.
        Vector2 otherDir  = inputDirection.x != 0 ? new Vector2(inputDirection.x, 0) : new Vector2(-faceDir, 0);
        rb.AddForce(otherDir * evadeForce, ForceMode2D.Impulse);
        data.isParry = false;
        data.OnParry.Invoke(data.isParry);
        data.globelParryCounter = 0;
    }
    /// <summary>
    /// 祷
    /// </summary>
    public void Ding(int ballCount)
    { 
        // Sets isSpell with no cooldown or guard check here; the checks are made by the callers.
        isSpell = true;
        playerAnimation.Ding();
        rb.velocity = Vector2.zero;
    }
    
    /// <summary>
    /// 坚石
    /// </summary>
    public void SolidStone(int ballCount)
    { 
        boxColl.enabled = false;
        isSpell = true;
        playerAnimation.SolidStone();
        rb.velocity = Vector2.zero;
        // Starts the same invulnerability window as an evade, and also disables the collider.
        data.invulnerableCounter = data.invulnerableDuration;
        data.invulnerable = true;
    }
    
}
