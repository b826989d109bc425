/*
 * Shows a single reward in one BagContent, and the game is paused while the popup is enabled. Both
 * Set overloads resolve the image and atlas from the Img id, fill the content, and then recentre
 * it.
 */
using UnityEngine;

public class UISinglePopup : UIPopup
{
    // 重合
    public BagContent content;

    private Vector3 contentSrcPos;

    private Transform contentTrans;


    private void OnEnable()
    {
        UIPopup.Congratulations();
        PauseInGame(true);
    }
    private void OnDisable()
    {
        PauseInGame(false);
    }
    public override void OnShow()
    {
        base.OnShow();
    }

    public void Set(PropType type, string name, int imgID, int count)
    {
        Img imgData = CsvTable<Img>.GetRow(imgID);
        UIAtlas atlas = UIBagPopup.GetAltas(imgData.Altas);
        content.Set(type, atlas, imgData, name, count);
        ToCenter();
    }

    public void Set(PropType type, string name, int imgID, string countStr)
    {
        Img imgData = CsvTable<Img>.GetRow(imgID);
        UIAtlas atlas = UIBagPopup.GetAltas(imgData.Altas);
        content.Set(type, atlas, imgData, name, countStr);
        ToCenter();
    }

    private void ToCenter()
    {
        if (contentTrans == null)
        {
            contentTrans = content.img.transform;
            contentSrcPos = contentTrans.localPosition;
        }
        // Integer halves shift the image by half the width difference. An image of 100 and a label
        // of 60 give -50 + 30 = -20, so the image moves 20 units right of its first cached
        // position.
        float offset = (-content.img.width / 2) + (content.description.width / 2);
        contentTrans.localPosition = contentSrcPos - Vector3.right * offset;
    }
}
