using UnityEngine;

/// <summary>
/// Very simple script that lets you select the starting localization language from a popup list.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
    UIPopupList mList;

    static EventDelegate.Callback bk;

    void Awake ()
    {
        mList = GetComponent<UIPopupList>();
        // The list is filled in Awake, before Start attaches the handler, so setting its value
        // here does not change Localization.language.
        Refresh();
    }

    void Start ()
    {
        EventDelegate.Add(mList.onChange, delegate()
        {
            // UIPopupList.current is the list that raised onChange.
            Localization.language = UIPopupList.current.value;
        });
    }

    /// <summary>
    /// Rebuild the popup list of languages.
    /// </summary>

    public void Refresh ()
    {
        // Without known languages, the list is left as it was.
        if (mList != null && Localization.knownLanguages != null)
        {
            mList.items.Clear();

            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
            {
                mList.items.Add(Localization.knownLanguages[i]);
            }

            mList.value = Localization.language;
        }
    }
}
