/*
 * Builds, in code, the object tree that GameManager is started on: one root carrying GameCtrl,
 * UISystem and GameManager, an unparented cell template, a grid background, and four panels under
 * the root whose Text and Button fields are filled by reflection. Nothing is started here; the
 * caller sends Start to the returned root.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the engine's scene would hold: the GameManager object, the cell and tile prefabs, and
/// the four panels with their texts and buttons.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Returns the GameManager object, not yet started.
    /// </summary>
    public static GameObject Build()
    {
        // SendMessage visits components in the order they were added, so any Start on GameCtrl or
        // UISystem runs before GameManager's.
        GameObject root = new GameObject("GameManager");
        GameCtrl gameCtrl = root.AddComponent<GameCtrl>();
        UISystem ui = root.AddComponent<UISystem>();
        root.AddComponent<GameManager>();

        // The cell template gets no parent, so it sits outside every panel; Btn holds ContentBg,
        // which holds ScoreTxt.
        GameObject cell = new GameObject("GridObj");
        cell.AddComponent<RectTransform>();
        cell.AddComponent<AudioSource>();
        GridObj gridObj = cell.AddComponent<GridObj>();
        GameObject button = Child("Btn", cell.transform);
        button.AddComponent<Button>();
        GameObject contentBg = Child("ContentBg", button.transform);
        gridObj.ContentBg = contentBg.AddComponent<Image>();
        gridObj.ScoreTxt = Child("ScoreTxt", contentBg.transform).AddComponent<Text>();
        gridObj.explosion1 = new GameObject("Explosion").AddComponent<ParticleSystem>();
        gameCtrl.GridObj = cell;

        gameCtrl.GridContentBg = new GameObject("GridContentBg");
        gameCtrl.GridContentBg.AddComponent<Image>();
        Child("Text", gameCtrl.GridContentBg.transform).AddComponent<Text>();

        ui.HStartPanel = Panel<StartPanel>(PanelType.StartPanel, root.transform);
        ui.HGamePanel = Panel<GamePanel>(PanelType.GamePanel, root.transform);
        // Filled here because Panel leaves each Text it makes empty.
        ui.HGamePanel.Tips.text = "Tip: tap an empty cell";
        gameCtrl.GridGroup = Child("GridGroup", ui.HGamePanel.transform).transform;
        gameCtrl.FrontLayer = Child("FrontLayer", ui.HGamePanel.transform).transform;
        ui.HSettlePanel = Panel<SettlePanel>(PanelType.SettlePanel, root.transform);
        ui.HMakesurePanel = Panel<MakesurePanel>(PanelType.MakesurePanel, root.transform);
        // UISystem.ShowSpecialPanel hides the other panels only for a panel that is not a popup,
        // so this flag lets the confirmation show over the start panel.
        ui.HMakesurePanel.isPopup = true;
        // Bg is a Transform field, which Panel skips, so it is made here.
        ui.HMakesurePanel.Bg = Child("Bg", ui.HMakesurePanel.transform).transform;
        return root;
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent);
        return child;
    }

    /// <summary>
    /// A panel named after its type, with each Text and Button field given a child of that name.
    /// </summary>
    static T Panel<T>(PanelType type, Transform parent) where T : PanelObj, new()
    {
        // Named after the enum value, for example GamePanel, which is the name Program prints
        // before the panel's texts.
        GameObject panelObject = Child(type.ToString(), parent);
        T panel = panelObject.AddComponent<T>();
        panel.Type = type;
        // GetFields gives public fields only; each Text or Button child takes its field's name,
        // such as StartBtn, which is what Program matches a typed command against.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Text))
            {
                field.SetValue(panel, Child(field.Name, panelObject.transform).AddComponent<Text>());
            }
            else if (field.FieldType == typeof(Button))
            {
                field.SetValue(panel, Child(field.Name, panelObject.transform).AddComponent<Button>());
            }
        }
        return panel;
    }
}
