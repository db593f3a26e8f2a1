/*
 * Drives one fighter each frame. While the match is in the Update state it runs the behaviour for
 * the current CharacterStatus and pushes the opponent on contact. In every state it drops the
 * character and ends the round when no ground is found below. Status is set from outside through
 * ChangeStatus. beginStatus records which status has already run its one-time sound or trigger, so
 * each plays once per change. The opponent is the first other transform in GameManage.players; AI
 * characters also pass it to their behaviour tree as "Target".
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class CharacterControl : MonoBehaviour
{
    [Tooltip("推动速度")]
    public float PromoteSpeed = 5;
    [Tooltip("冲刺速度")]
    public float SprintSpeed = 10;

    public bool isPlayer;
    public CharacterStatus characterStatus;
    public Transform center;
    /// <summary>
    /// Half the center box collider's size, scaled by the absolute x world scale. The absolute
    /// value is needed because Idle flips localScale.x to -1. Size (1,2,1) at scale x = -1 gives
    /// (0.5,1,0.5). The overlap check and the ground box cast both use it.
    /// </summary>
    private Vector3 halfExtents;

    /// <summary>
    /// Used both for attack movement and for pushing the opponent. CollisionCheck resets it to
    /// SprintSpeed on every frame without contact.
    /// </summary>
    private float speed = 10;
    private bool isDeath;
    private Transform enemy;
    private Animator anim;
    private CharacterSoundEffect soundEffect;

    /// <summary>
    /// The last status whose entry effect has run; a mismatch with characterStatus marks a fresh
    /// change.
    /// </summary>
    private CharacterStatus beginStatus;

    private CameraShake cameraShake;

    /// <summary>
    /// Set when the opponent is among this frame's overlaps; it also ends the scan early.
    /// </summary>
    private bool isCheckEnemy;

    void Awake()
    {
        halfExtents = center.GetComponent<BoxCollider>().size * Mathf.Abs(center.lossyScale.x) / 2;
        speed = SprintSpeed;
        soundEffect = GetComponent<CharacterSoundEffect>();
        cameraShake = Camera.main.GetComponent<CameraShake>();
    }

    // Use this for initialization
    void Start()
    {
        foreach (Transform t in GameManage.players)
        {
            if (t != transform)
            {
                enemy = t;
                break;
            }
        }

        anim = GetComponent<Animator>();

        if (!isPlayer)
        {
            BehaviorTree bt = GetComponent<BehaviorTree>();
            bt.SetVariableValue("Target", enemy.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Pins z to -0.3 every frame, whatever Attack or a push did to it.
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.3f);
        if (GameManage.gameStatus == GameStatus.Update)
        {
            if (characterStatus == CharacterStatus.Idle)
            {
                Idle();
            }
            else if (characterStatus == CharacterStatus.Attack)
            {
                Attack();
            }
            else if (characterStatus == CharacterStatus.Nihility)
            {
                Nihility();
            }

            CollisionCheck();
        }
        else
        {
            // Outside the Update state the character only faces the opponent; there is no movement
            // or pushing.
            Idle();
        }

        // Runs in every game state, so a character can still fall and report a loss after play
        // stops.
        GroundCheck();
    }

    public void Attack()
    {
        if (beginStatus != characterStatus)
        {
            soundEffect.SoundEffectPlay(CharacterSoundEffectType.Attack);
            beginStatus = characterStatus;
        }
        anim.SetInteger("Status", 1);
        // Moves along its own forward in world space, which Idle last aimed at the opponent.
        transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
    }

    public void Idle()
    {
        if (beginStatus != characterStatus)
        {
            beginStatus = characterStatus;
        }

        // Uses its own y so the turn is only about the vertical axis.
        transform.LookAt(new Vector3(enemy.position.x, transform.position.y, enemy.position.z));
        // Opponent to the left (positive difference) gives x scale 1; to the right gives -1.
        if (transform.position.x - enemy.position.x > 0)
        {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
        }

        anim.SetInteger("Status", 0);
    }

    public void Nihility()
    {
        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
        // After a change, the first frame fires Dodge and its sound, unless "dodge" is already
        // playing. Later frames wait until animator layer 0 is back in "Idle", then switch
        // straight to Idle. ChangeStatus would refuse that switch while Nihility is set.
        if (beginStatus == characterStatus && info.IsName("Idle"))
        {
            characterStatus = CharacterStatus.Idle;
            Idle();
        }
        else if (beginStatus != characterStatus && !info.IsName("dodge"))
        {
            anim.SetTrigger("Dodge");
            beginStatus = characterStatus;
            soundEffect.SoundEffectPlay(CharacterSoundEffectType.Dodge);
        }

    }

    #region 碰撞检测
    private void CollisionCheck()
    {
        isCheckEnemy = false;
        // Each hit is mapped to its topmost transform so it can be compared with the registered
        // opponent.
        Collider[] cols = Physics.OverlapBox(center.position, halfExtents, center.rotation);
        for (int i = 0; i < cols.Length && !isCheckEnemy; i++)
        {
            OnCharacterCollision(GetRootLevelObject(cols[i].transform));
        }

        if (!isCheckEnemy)
        {
            speed = SprintSpeed;
        }
    }

    public void OnCharacterCollision(Transform tran)
    {
        // Only the opponent's root counts; this character's own colliders and other objects are
        // ignored.
        if (tran == enemy)
        {
            isCheckEnemy = true;

            if (enemy.GetComponent<CharacterControl>().characterStatus == CharacterStatus.Attack)
            {
                if (characterStatus == CharacterStatus.Attack)
                {
                    anim.SetInteger("Status", 2);
                }
            }

            Vector3 direction = (enemy.position - transform.position).normalized;
            // Pushes the opponent away at speed units per second, dropping the z part of the
            // direction. Both characters run this, so touching fighters push each other.
            enemy.Translate(new Vector3(direction.x, direction.y, 0) 
                * Time.deltaTime * speed, Space.World);

            if (characterStatus == CharacterStatus.Attack && 
                enemy.GetComponent<CharacterControl>().characterStatus == CharacterStatus.Attack)
            {
                // About 0.2 s of shake with the default decreaseFactor, refreshed on each frame
                // both are attacking.
                cameraShake.shake = 0.2f;
            }


        }
    }

    /// <summary>
    /// 获取最顶层挂载对象
    /// </summary>
    /// <param name="tran"></param>
    /// <returns></returns>
    private Transform GetRootLevelObject(Transform tran)
    {
        // Recurses until a transform has no parent; that transform is the scene root of the
        // hierarchy.
        if (tran.parent == null)
        {
            return tran;
        }
        else
        {
            return GetRootLevelObject(tran.parent);
        }
    }

    #endregion

    #region 检测是否在地面上

    private void GroundCheck()
    {
        // Box cast from one unit above, downward for 10 units, against only the "Plane" layer. A
        // miss means there is no floor beneath.
        if (!Physics.BoxCast(transform.position + Vector3.up, halfExtents,
            -transform.up, Quaternion.identity, 10, (1 << LayerMask.NameToLayer("Plane"))))
        {
            transform.Translate(-transform.up * Time.deltaTime * 20, Space.World);
            if (!isDeath)
            {
                isDeath = true;
                // A falling AI passes true and a falling player passes false; isDeath keeps it to
                // one call per character.
                GameManage.instance.GameOver(!isPlayer);
                soundEffect.SoundEffectPlay(CharacterSoundEffectType.Death);
            }
        }
    }

    #endregion

    public void ChangeStatus(CharacterStatus status)
    {
        // While dodging, every request is ignored; Nihility itself returns to Idle.
        if (characterStatus == CharacterStatus.Nihility)
        {
            return;
        }

        this.characterStatus = status;
    }
}
