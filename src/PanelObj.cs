/*
 * Base for UI panels: Init stores the owning UISystem and starts hidden, Show and Hiden toggle the
 * object, and subclasses call the base before their own setup.
 */
using UnityEngine;

public class PanelObj : MonoBehaviour
{
    public PanelType Type;
    public bool isPopup;

    protected UISystem manager;

    #region Lifecycle
    public virtual void Init(UISystem manager)
    {
        this.manager = manager;
        Hiden();
    }

    public virtual void UpdateData()
    {

    }
    #endregion

    #region Effect
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hiden()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
