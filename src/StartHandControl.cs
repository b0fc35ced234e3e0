/*
 * A panel for choosing one start cheat. SelectSkill highlights the chosen sprite, shows its
 * localized name, description and server stock, and enables Use only when stock is positive. Use
 * records the choice in MjGameControl.startCheat, sends a use query for one item and closes the
 * panel.
 */
using UnityEngine;

public class StartHandControl : MBehaviour
{
    string ON = "TuMiKoMiBtn_On";
    string OFF = "TuMiKoMiBtn_Off";

   
    public UILabel descrption;
    public UILabel qty;
    public UISprite useButton;
    public UILabel buttonText;
    UISprite lastbutton;

    void OnEnable()
    {
        // Clear dereferences lastbutton, so it is called only when a previous selection exists.
        if (lastbutton != null)
        {
            Clear();
        }
    }
    
    private void Clear()
    {
        lastbutton.spriteName = OFF;
        lastbutton = null; descrption.text = ""; qty.text = ""; useButton.SetActive(false);
    }

    public void SelectSkill(UISprite skill)
    {
        // Reselecting the same sprite keeps the current state.
        if (lastbutton == skill)
        {
            return;
        }

        if (lastbutton != null)
        {
            lastbutton.spriteName = OFF;
        }
        lastbutton = skill;

        descrption.text = TextLocalization.Language.text(skill.name) + '\n' + TextLocalization.Language.text(skill.name + "Des");
        skill.spriteName = ON;
        useButton.SetActive(true);

        if ((ZallaDexLogin.GameServer.ItemList[skill.name] == null) ||
            (ZallaDexLogin.GameServer.ItemList[skill.name].AsInt <= 0))
        {
            qty.text = TextLocalization.Language.text("qty") + "0";
            useButton.collider.enabled = false;
            useButton.color = Color.grey;
            buttonText.color = Color.grey;
        }
        else
        {
            qty.text = TextLocalization.Language.text("qty") + (string)ZallaDexLogin.GameServer.ItemList[skill.name];
            useButton.collider.enabled = true;
            useButton.color = Color.white;
            buttonText.color = Color.white;
        }
    }

    public void Use()
    {
        if (lastbutton == null)
            return;

        MjGameControl.startCheat = lastbutton.name;
        // startCheat is set before the server replies, and nothing here changes it based on the
        // reply.
        ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.use, MjGameControl.startCheat, 1), ZallaDexLogin.GameServer.EmptyCallback);
        SetActive(false);
    }

    public void Cancel()
    {
        SetActive(false);
    }
}
