/*
 * Each time the object is enabled or OnLocalize is called, the translation of secondaryTerm in the
 * current I2 language is read as an asset name. The label's font is swapped for the asset found
 * under that name, a Font first and a UIFont otherwise; when nothing matches, the label keeps its
 * font. The asset lookup tries the whole translation, then only the part after the last slash or
 * backslash.
 */
using I2.Loc;
using System;
using UnityEngine;

/// <summary>
/// Sets the label's font to the asset whose name matches the current translation of the secondary term.
/// </summary>
public sealed class LocalizeFont : MonoBehaviour
{
    private UILabel label;
    [SerializeField]
    private string secondaryTerm = string.Empty;

    private void OnEnable()
    {
        OnLocalize();
    }

    public void OnLocalize()
    {
        // Skipped while disabled or inactive; OnEnable runs it again once the component is enabled
        // on an active object.
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage))
        {
            return;
        }

        // The UILabel is fetched again on every call, so it has to sit on this same GameObject.
        label = GetComponent<UILabel>();

        string translatedTrem = LocalizationManager.GetTermTranslation(secondaryTerm);

        if (string.IsNullOrEmpty(translatedTrem))
        {
            return;
        }

        var secondaryTranslatedFont = GetSecondaryTranslatedObj<Font>(ref translatedTrem);

        if (secondaryTranslatedFont != null)
        {
            label.ambigiousFont = secondaryTranslatedFont;
        }
        else
        {
            var secondaryTranslatedUIFont = GetSecondaryTranslatedObj<UIFont>(ref translatedTrem);

            if (secondaryTranslatedUIFont != null)
            {
                label.ambigiousFont = secondaryTranslatedUIFont;
            }
        }
    }

    /// <summary>
    /// The ref argument is copied into a local and never written, so the caller's string stays
    /// unchanged. Example: for "Fonts/Main" the asset "Fonts/Main" is looked up first and, if that
    /// is missing, "Main".
    /// </summary>
    private T GetSecondaryTranslatedObj<T>(ref string secondaryTranslation) where T : UnityEngine.Object
    {
        string resultTranslation = secondaryTranslation;

        if (string.IsNullOrEmpty(resultTranslation))
        {
            return null;
        }

        var translatedObject = GetTranslatedObject<T>(resultTranslation);

        if (translatedObject == null)
        {
            int lastSlashPos = resultTranslation.LastIndexOfAny("/\\".ToCharArray());

            if (lastSlashPos >= 0)
            {
                resultTranslation = resultTranslation.Substring(lastSlashPos + 1);

                translatedObject = GetTranslatedObject<T>(resultTranslation);
            }
        }

        return translatedObject;
    }

    private T GetTranslatedObject<T>(string translation) where T : UnityEngine.Object
    {
        UnityEngine.Object asset = LocalizationManager.FindAsset(translation);

        if (asset == null)
        {
            return null;
        }

        if (asset as T != null)
        {
            return asset as T;
        }

        // When the asset is a Component or a GameObject, the requested type is searched as a
        // component on the same object; GetComponent gives null when there is none.
        if (asset is Component)
        {
            return (asset as Component).GetComponent(typeof(T)) as T;
        }

        if (asset is GameObject)
        {
            return (asset as GameObject).GetComponent(typeof(T)) as T;
        }

        return null;
    }
}
