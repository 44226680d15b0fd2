/*
 * Base popup that holds the three button labels and the protected confirm, second-confirm and
 * cancel callbacks. Every virtual member is empty, so each subclass decides which labels to fill,
 * which callbacks to store and in what order to invoke them. Some subclasses use these protected
 * fields, while others declare their own, so these stay null there.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupForm : MonoBehaviour, IPopup
{
    public Text _confirmBtnText;
    public Text _confirm1BtnText;
    public Text _cancelBtnText;



    protected CallbackDelegate confirmCallback;
    protected CallbackDelegate confirm1Callback;
    protected CallbackDelegate cancelCallback;

    void Start()
    {

    }

    /// <summary>
    /// Integer-keyed initializer; in the subclasses shown here it is overridden with an empty body,
    /// so only the string version sets anything up.
    /// </summary>
    public virtual void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
       
        
    }

	public virtual void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
        
    }

    public virtual void OnConfirm()
    {
        
    }

    public virtual void OnCancel()
    {
        
    }

    public virtual void OnConfirm1()
    {
        
    }
}
