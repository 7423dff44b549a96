/*
 * Confirmation pop-up for starting over. While it is open, the start panel's isPause is set.
 * Cancel shrinks and hides the pop-up, and Makesure drops the saved board so the game panel seeds
 * a new game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MakesurePanel : PanelObj
{

    public Transform Bg;

    public Button CancelBtn;
    public Button MakesureBtn;

    public override void Init(UISystem manager)
    {
        base.Init(manager);
        CancelBtn.onClick.AddListener(() => { Cancel(); });
        MakesureBtn.onClick.AddListener(() => { Makesure(); });

    }


    public override void UpdateData()
    {
        base.UpdateData();
        // Grows the background to full size over 0.2 s each time the pop-up is shown.
        Bg.DOScale(Vector3.one, 0.2f);
        manager.HStartPanel.isPause = true;
    }


    public void Cancel()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(Bg.DOScale(Vector3.zero, 0.2f));
        seq.AppendCallback(() =>
        {
            Hiden();
        });
    }

    public void Makesure()
    {
        Hiden();
        // Clearing the state makes the next StartGame seed a fresh board instead of resuming.
        LocalSaveUtil.SetPauseState(0);
        manager.ShowSpecialPanel(PanelType.GamePanel);
    }

    public override void Hiden()
    {
        base.Hiden();
        manager.HStartPanel.isPause = false;
    }
}
