/*
 * Builds a popup message from a localisation key by turning literal \n sequences into line breaks.
 * It then replaces each code with the argument at the same index and starts the popup animation.
 * Hide only delegates to the animation.
 */
using DTools;
using UnityEngine;
using UnityEngine.UI;

public class PopupView : MonoBehaviour
{
    [Header("UI Elements")]
    public PopupAnimation animation;
    public Text msgText;

    [Header("Message Data")]
    public string localeKeyMsg;
    public string[] replaceCodes;

    [Tooltip("Null - default")]
    [Header("Localization (if not default)")]
    public DTextSource localizationSource = null;

    public void Show(params string[] replacementValues)
    {
        // One value is needed per code, so codes {"{0}", "{1}"} require exactly two arguments; any
        // other count throws before any text changes.
        if (replacementValues.Length != replaceCodes.Length)
        {
            throw new System.IndexOutOfRangeException("Wrong substring replacement settings!");
        }

        var source = localizationSource ?? DLocalizationManager.Instance;
        var message = source.GetLocalText(localeKeyMsg).Replace("\\n", "\n");
        for (int i = 0; i < replaceCodes.Length; i++)
        {
            message = message.Replace(replaceCodes[i], replacementValues[i]);
        }

        msgText.text = message;
        animation.Show();
    }

    public void Hide()
    {
        animation.Hide();
    }
}
