/*
 * Bootstraps the game from a single scene object. Start publishes the static instance, fills the
 * four spawn tiers that GameCtrl picks by tap count, loads the cached save flags, and then
 * initialises GameCtrl and UISystem in that order. The other members are helpers for atlas
 * sprites, colour parsing and test resets.
 */
using UnityEngine;
using UnityEngine.U2D;

public class GameManager : MonoBehaviour
{

    GameCtrl gameCtrl;
    UISystem uiSystem;
    public UISystem UI
    {
        get { return uiSystem; }
    }

    public SpriteAtlas atlas;

    public static GameManager instance;

    void Start()
    {
        instance = this;

        Application.targetFrameRate = 60;

        WeightObj.GlobalArray[0] = new WeightObj(new int[] { 1, 2 }, new int[] { 4, 1 }, new int[] { 1 }, new int[] { 1 });
        WeightObj.GlobalArray[1] = new WeightObj(new int[] { 1, 2 }, new int[] { 3, 2 }, new int[] { 1 }, new int[] { 1 });
        WeightObj.GlobalArray[2] = new WeightObj(new int[] { 1, 2 }, new int[] { 2, 3 }, new int[] { 1, 2 }, new int[] { 2, 3 });
        // Tier 3 is used once more than 500 taps have been counted.
        WeightObj.GlobalArray[3] = new WeightObj(new int[] { 2 }, new int[] { 1 }, new int[] { 1, 2 }, new int[] { 1, 1 });

        // The flags are loaded before the cells and panels initialise, since both query them.
        LocalSaveUtil.Init();

        gameCtrl = GetComponent<GameCtrl>();
        // UI is assigned before gameCtrl.Init because that Init reads UI.HGamePanel through
        // instance.
        uiSystem = GetComponent<UISystem>();

        gameCtrl.Init();

        uiSystem.Init();
    }

    public GameCtrl GetGameCtrl()
    {
        return gameCtrl;
    }


    public Sprite GetAltasSprite(string name)
    {
        return atlas.GetSprite(name);
    }


    public Texture getTextureByName(string textureName)
    {
        if (!atlas)
        {
            Debug.LogError("SpriteAtlasCtrl lost atlas");
        }

        // Copies the sprite's rectangle out of the atlas into a new texture; GetPixels requires
        // the atlas texture to be readable. Each call allocates a new texture.
        Sprite spr = atlas.GetSprite(textureName);

        Texture2D _Texture2D = spr.texture;
        Rect _Rect = spr.textureRect;


        Texture2D _CutTexture2D = new Texture2D((int)_Rect.width, (int)_Rect.height);
        _CutTexture2D.SetPixels(_Texture2D.GetPixels((int)_Rect.x, (int)_Rect.y, (int)_Rect.width, (int)_Rect.height));
        _CutTexture2D.Apply(); 
        
        return _CutTexture2D;
    }

    public static Color GetNewColor(string format)
    {
        Color newColor;
        // Accepts "#RRGGBBAA", where the last pair is alpha, so "#FFFFFF00" is fully transparent
        // white.
        ColorUtility.TryParseHtmlString(format, out newColor);

        return newColor;
    }

    public void Test()
    {
        Debug.Log("测试");
    }

    /// <summary>
    /// Resets every stored key, and ClearForTest reloads the cached flags.
    /// </summary>
    public void ClearLocalDataForTest()
    {
        Debug.Log("Clear All Data");
        LocalSaveUtil.ClearForTest();
    }



}
