/*
 * Extends the popup with yes and no buttons. DefineOptions stores the two callbacks and subscribes
 * both buttons. A click on either runs its callback and then unsubscribes both, so each call
 * handles one answer.
 */
using System;
using UnityEngine.UI;

public class PopupYesNo : PopupView
{
    [UnityEngine.Header("Yes / No")]
    public Button btnYes;
    public Button btnNo;

    private Action actionYes;
    private Action actionNo;

    public void DefineOptions(Action actionYes, Action actionNo)
    {
        this.actionYes = actionYes;
        this.actionNo = actionNo;

        btnYes.onClick.AddListener(YesListener);
        btnNo.onClick.AddListener(NoListener);
    }

    private void YesListener()
    {
        actionYes?.Invoke();
        // The callback runs before the listeners are removed, so it executes while both buttons
        // are still subscribed.
        RemoveDefinedListeners();
    }

    private void NoListener()
    {
        actionNo?.Invoke();
        RemoveDefinedListeners();
    }

    private void RemoveDefinedListeners()
    {
        btnYes.onClick.RemoveListener(YesListener);
        btnNo.onClick.RemoveListener(NoListener);
    }
}
