/*
 * Switches tabs: a SubPanelButton click whitens its own widgets, greys every other switch and
 * calls its control's SelectPanel with its index, which subclasses override.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SubPanelButton : MonoBehaviour
{
    public SubPanelControl control;
    public int idx;
    public UIWidget[] myWidget = new UIWidget[1];

    public void OnClick()
    {
        MasterAudio.PlaySoundAndForget("Click");

        NguiUtil.SetColor(myWidget, Color.white);
        foreach (SubPanelButton panel in control.switches)
        {
            if (panel != this)
            {
                NguiUtil.SetColor(panel.myWidget, Color.grey);
            }
        }
        control.SelectPanel(idx);
    }
}

public class SubPanelControl : MBehaviour
{
    public SubPanelButton[] switches;

    // Use this for initialization
    void Start()
    {
        // Opens on the first tab, so switches must not be empty.
        switches[0].OnClick();
    }

    public virtual void SelectPanel(int idx)
    {
    }
}
