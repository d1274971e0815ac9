/*
 * Credits row that shows a config's text either as a section title or as body text, depending on
 * its section type. Any other section type hides both labels and sets no text.
 */
using UnityEngine;

public class WidgetCreditsEntry : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI _titleText;

    [SerializeField]
    private TMPro.TextMeshProUGUI _normalText;

    public static WidgetCreditsEntry Create(CreditsConfig config)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetCreditsEntry).ToString())) as GameObject;
        return go.GetComponent<WidgetCreditsEntry>().Setup(config);
    }

    private WidgetCreditsEntry Setup(CreditsConfig config)
    {
        // Both labels are toggled so a reused object never shows the wrong style.
        _titleText.gameObject.SetActive(config.SectionType == CreditsSectionType.title);
        _normalText.gameObject.SetActive(config.SectionType == CreditsSectionType.text);

        switch (config.SectionType)
        {
            case CreditsSectionType.title:
                _titleText.text = GetConfigText(config);
                break;
            case CreditsSectionType.text:
                _normalText.text = GetConfigText(config);
                break;
        }
        return this;
    }

    private string GetConfigText(CreditsConfig config)
    {
        // English gets the English string and every other language gets the French one.
        return LocalizationManager.Language == Language.english ? config.EnglishString : config.FrenchString;
    }
}
