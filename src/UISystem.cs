using UnityEngine;

/// <summary>
/// Holds the four panels, set in the scene, and shows one at a time; a popup shows over the others.
/// </summary>
public class UISystem : MonoBehaviour
{
    public StartPanel HStartPanel;
    public GamePanel HGamePanel;
    public SettlePanel HSettlePanel;
    public MakesurePanel HMakesurePanel;

    public bool isPlayAudio = true;

    PanelObj[] Panels()
    {
        return new PanelObj[] { HStartPanel, HGamePanel, HSettlePanel, HMakesurePanel };
    }

    public void Init()
    {
        foreach (PanelObj panel in Panels())
        {
            panel.Init(this);
        }

        ShowSpecialPanel(PanelType.StartPanel);
    }

    public void ShowSpecialPanel(PanelType type)
    {
        PanelObj shown = System.Array.Find(Panels(), panel => panel.Type == type);
        if (!shown.isPopup)
        {
            foreach (PanelObj panel in Panels())
            {
                if (panel != shown) panel.Hiden();
            }
        }

        shown.Show();
        shown.UpdateData();
    }
}
