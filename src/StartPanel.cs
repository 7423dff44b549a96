using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title panel; while the confirmation popup is shown, isPause keeps its buttons from reacting.
/// </summary>
public class StartPanel : PanelObj
{
    public bool isPause;

    public Button StartBtn;
    public Button NewGameBtn;

    public override void Init(UISystem manager)
    {
        base.Init(manager);

        // The game panel resumes a saved game or starts a new one.
        StartBtn.onClick.AddListener(() =>
        {
            if (isPause) return;
            manager.ShowSpecialPanel(PanelType.GamePanel);
        });

        NewGameBtn.onClick.AddListener(() =>
        {
            if (isPause) return;
            manager.ShowSpecialPanel(PanelType.MakesurePanel);
        });
    }
}
