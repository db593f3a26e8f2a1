/*
 * Minimal fighter controller. It faces the object named "gongdao_hong", moves forward one unit per
 * second on Attack, and Nihility fires the "Nihility" trigger and then idles. The animator's
 * "Status" integer is 1 when attacking and 0 when idle.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private Transform gongdao_hong;
    private Animator anim;
    void Start()
    {
        gongdao_hong = GameObject.Find("gongdao_hong").transform;
        anim = GetComponent<Animator>();
    }

    void Update()
    {

    }

    public void Attack()
    {
        //这里用前进方式，要用transform里面的forward方法，到时候在设置方向时，
        //会旋转角度，这样就能实现不通面对方向而前进
        transform.Translate(transform.forward * Time.deltaTime,Space.World);

        anim.SetInteger("Status", 1);
    }

    public void Idle()
    {
        transform.LookAt(gongdao_hong);

        anim.SetInteger("Status", 0);
        
    }

    public void Nihility()
    {
        anim.SetTrigger("Nihility");
        Idle();
    }

}
