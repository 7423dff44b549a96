/// <summary>
/// Identifies each panel for UISystem.ShowSpecialPanel.
/// </summary>
public enum PanelType
{
    StartPanel,
    GamePanel,
    SettlePanel,
    MakesurePanel
}
