/*
 * Touch controls for the human fighter. Its Start binds the Nihility button and finds the first
 * registered fighter whose CharacterControl has isPlayer set.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.EventSystems;

public class PushBtn : MonoBehaviour

{

    public Sprite[] attackSprites;

    private Button nihility;

    private Transform attack;

    private CharacterControl characterControl;

    /// <summary>
    /// True between AttackDown and AttackUp; Update turns it into a status request each frame.
    /// </summary>
    private bool attackBool;

    // Use this for initialization

    void Start()

    {

        nihility = transform.Find("Nihility").GetComponent<Button>();

        nihility.onClick.AddListener(NihilityBtn);

        attack = transform.Find("Attack");

        for (int i = 0; i < GameManage.players.Count; i++)
        {
            if (GameManage.players[i].GetComponent<CharacterControl>().isPlayer)
            {
                characterControl = GameManage.players[i].GetComponent<CharacterControl>();
                break;
            }
        }

    }

    public void AttackDown()
    {
        attackBool = true;
        // attackSprites[1] is the pressed look and [0] the released look, so the array needs at
        // least two entries.
        attack.GetComponent<Image>().sprite = attackSprites[1];
    }

    private void NihilityBtn()
    {
        characterControl.ChangeStatus(CharacterStatus.Nihility);
    }

    public void AttackUp()
    {
        attackBool = false;
        attack.GetComponent<Image>().sprite = attackSprites[0];
    }

    // Update is called once per frame

    void Update()
    {

        // Attack or Idle is requested every frame; ChangeStatus drops these while a dodge is
        // running.
        if (attackBool)
        {
            characterControl.ChangeStatus(CharacterStatus.Attack);
        }
        else
        {
            characterControl.ChangeStatus(CharacterStatus.Idle);
        }
    }

}
