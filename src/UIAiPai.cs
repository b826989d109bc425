/*
 * Popup whose close button opens the AiPaiContent info text through InfoPopControl.
 */
using UnityEngine;

public class UIAiPai : UIPopup
{
    public override void OnLoad()
    {
        base.OnLoad();
        EventDelegate.Add(closeBtn.onClick, () =>
        {
            InfoPopControl.instance.Pop(InfoPopType.AiPaiContent);
        });
    }
}
