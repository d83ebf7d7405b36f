/*
 * Drives a language picker built from scene references. Start wires the opener button to show the
 * dropdown list, the click catcher to hide it, the link button to ClickLink and each language
 * button to its Mode method. It then calls the Mode method whose constant equals the current
 * language, so the opener's caption matches on entry. Every Mode method does the same three steps:
 * set LocalizationManager.CurrentLanguage to its constant, hide the list, and copy that language's
 * name label into the caption. The current language is held by the localization manager, not by
 * this class.
 */
using I2.Loc;
using System.Diagnostics;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChangeLanguage : MonoBehaviour
{
    /// <summary>
    /// Caption of the opener button; it only ever receives a copy of one of the per-language name
    /// labels below.
    /// </summary>
    public TextMeshProUGUI languageButtonText;

    public Button languageButton;

    /// <summary>
    /// These strings are both compared with and assigned to LocalizationManager.CurrentLanguage, so
    /// each must equal the language name in the localization data exactly, including case, spaces
    /// and parentheses; a mismatch means Start never matches it.
    /// </summary>
    public const string EnglishI2Name = "English";
    public const string GermanI2Name = "German";
    public const string FrenchI2Name = "French";
    public const string SChineseI2Name = "Simplified Chinese";
    public const string TChineseI2Name = "Traditional Chinese";
    public const string DutchI2Name = "Dutch";
    public const string JapeneseI2Name = "Japanese";
    public const string RomanianI2Name = "Romanian";
    public const string BrazilianPortugueseI2Name = "Portuguese (Brazil)";
    public const string SpanishI2Name = "Spanish";
    public const string KoreanI2Name = "Korean";
    public const string ItalianI2Name = "Italian";
    public const string PolishI2Name = "Polish";
    public const string RussianI2Name = "Russian";
    public const string NorwegianI2Name = "Norwegian";
    public const string UkrainianI2Name = "Ukrainian";
    public const string SwedishI2Name = "Swedish";
    public const string TurkishI2Name = "Turkish";

    /// <summary>
    /// Opens an external page through ClickLink instead of choosing a language.
    /// </summary>
    public Button linkButton;

    /// <summary>
    /// Each language button below is bound in Start to the Mode method of the same language; adding
    /// a language needs a constant, a button, a name label, a Mode method, a listener and a check
    /// in Start.
    /// </summary>
    public Button englishButton;

    public Button germanButton;

    public Button frenchButton;

    public Button sChineseButton;

    public Button tChineseButton;

    public Button dutchButton;

    public Button japeneseButton;

    public Button romanianButton;

    public Button brazilianPortugueseButton;

    public Button spanishButton;

    public Button koreanButton;

    public Button italianButton;

    public Button polishButton;

    public Button russianButton;

    public Button norwegianButton;

    public Button ukrainianButton;

    public Button swedishButton;

    public Button turkishButton;

    /// <summary>
    /// Name labels are only read here: their current text becomes the opener's caption when that
    /// language is picked.
    /// </summary>
    public TextMeshProUGUI englishName;

    public TextMeshProUGUI germanName;

    public TextMeshProUGUI frenchName;

    public TextMeshProUGUI sChineseName;

    public TextMeshProUGUI tChineseName;

    public TextMeshProUGUI dutchName;

    public TextMeshProUGUI japeneseName;

    public TextMeshProUGUI romanianName;

    public TextMeshProUGUI brazilianPortugueseName;

    public TextMeshProUGUI spanishName;

    public TextMeshProUGUI koreanName;

    public TextMeshProUGUI italianName;

    public TextMeshProUGUI polishName;

    public TextMeshProUGUI russianName;

    public TextMeshProUGUI norwegianName;

    public TextMeshProUGUI ukrainianName;

    public TextMeshProUGUI swedishName;

    public TextMeshProUGUI turkishName;

    public Image flagImage;

    /// <summary>
    /// Shown by the opener button and hidden by the click catcher, ClickLink and every Mode method.
    /// </summary>
    public GameObject dropdownList;

    /// <summary>
    /// Closes the list without changing the language.
    /// </summary>
    public Button clickCatcher;

    /// <summary>
    /// Unity runs Start once per component, so each button receives exactly one listener from this
    /// class.
    /// </summary>
    private void Start()
    {
        // No reference to this anonymous delegate is kept, so it can't later be taken off with
        // RemoveListener.
        this.languageButton.onClick.AddListener(delegate ()
        {
            this.dropdownList.SetActive(true);
        });
        this.linkButton.onClick.AddListener(new UnityAction(this.ClickLink));
        this.englishButton.onClick.AddListener(new UnityAction(this.EnglishMode));
        this.germanButton.onClick.AddListener(new UnityAction(this.GermanMode));
        this.frenchButton.onClick.AddListener(new UnityAction(this.FrenchMode));
        this.sChineseButton.onClick.AddListener(new UnityAction(this.sChineseMode));
        this.tChineseButton.onClick.AddListener(new UnityAction(this.tChineseMode));
        this.dutchButton.onClick.AddListener(new UnityAction(this.DutchMode));
        this.japeneseButton.onClick.AddListener(new UnityAction(this.JapaneseMode));
        this.romanianButton.onClick.AddListener(new UnityAction(this.RomanianMode));
        this.brazilianPortugueseButton.onClick.AddListener(new UnityAction(this.BrazilianPortugueseMode));
        this.spanishButton.onClick.AddListener(new UnityAction(this.SpanishMode));
        this.koreanButton.onClick.AddListener(new UnityAction(this.KoreanMode));
        this.italianButton.onClick.AddListener(new UnityAction(this.ItalianMode));
        this.polishButton.onClick.AddListener(new UnityAction(this.PolishMode));
        this.russianButton.onClick.AddListener(new UnityAction(this.RussianMode));
        this.norwegianButton.onClick.AddListener(new UnityAction(this.NorwegianMode));
        this.ukrainianButton.onClick.AddListener(new UnityAction(this.UkrainianMode));
        this.swedishButton.onClick.AddListener(new UnityAction(this.SwedishMode));
        this.turkishButton.onClick.AddListener(new UnityAction(this.TurkishMode));
        this.clickCatcher.onClick.AddListener(delegate ()
        {
            this.dropdownList.SetActive(false);
        });

        // The checks run in sequence without else, but the constants are all distinct and a Mode
        // method only reassigns the language that matched, so at most one Mode method runs; if
        // none matches, the caption keeps its scene text. Example: CurrentLanguage "German" passes
        // only the second check, so GermanMode reassigns "German", hides the list and copies
        // germanName's text into the caption.
        if (LocalizationManager.CurrentLanguage == EnglishI2Name)
        {
            this.EnglishMode();
        }
        if (LocalizationManager.CurrentLanguage == GermanI2Name)
        {
            this.GermanMode();
        }
        if (LocalizationManager.CurrentLanguage == FrenchI2Name)
        {
            this.FrenchMode();
        }
        if (LocalizationManager.CurrentLanguage == SChineseI2Name)
        {
            this.sChineseMode();
        }
        if (LocalizationManager.CurrentLanguage == TChineseI2Name)
        {
            this.tChineseMode();
        }
        if (LocalizationManager.CurrentLanguage == DutchI2Name)
        {
            this.DutchMode();
        }
        if (LocalizationManager.CurrentLanguage == JapeneseI2Name)
        {
            this.JapaneseMode();
        }
        if (LocalizationManager.CurrentLanguage == RomanianI2Name)
        {
            this.RomanianMode();
        }
        if (LocalizationManager.CurrentLanguage == BrazilianPortugueseI2Name)
        {
            this.BrazilianPortugueseMode();
        }
        if (LocalizationManager.CurrentLanguage == SpanishI2Name)
        {
            this.SpanishMode();
        }
        if (LocalizationManager.CurrentLanguage == KoreanI2Name)
        {
            this.KoreanMode();
        }
        if (LocalizationManager.CurrentLanguage == ItalianI2Name)
        {
            this.ItalianMode();
        }
        if (LocalizationManager.CurrentLanguage == PolishI2Name)
        {
            this.PolishMode();
        }
        if (LocalizationManager.CurrentLanguage == RussianI2Name)
        {
            this.RussianMode();
        }
        if (LocalizationManager.CurrentLanguage == NorwegianI2Name)
        {
            this.NorwegianMode();
        }
        if (LocalizationManager.CurrentLanguage == UkrainianI2Name)
        {
            this.UkrainianMode();
        }
        if (LocalizationManager.CurrentLanguage == SwedishI2Name)
        {
            this.SwedishMode();
        }
        if (LocalizationManager.CurrentLanguage == TurkishI2Name)
        {
            this.TurkishMode();
        }
    }

    /// <summary>
    /// Process.Start hands the address to the system's default handler; the list is then closed and
    /// the UI select sound played, with no language change.
    /// </summary>
    public void ClickLink()
    {
        Process.Start("https://crowdin.com/project/kingdoms-and-castles");
        this.dropdownList.SetActive(false);
        SfxSystem.PlayUiSelect();
    }

    /// <summary>
    /// Pattern for every Mode method below: the constant goes to the localization manager, the list
    /// is hidden, and the label's text, not the constant, becomes the caption, so the caption shows
    /// exactly what the dropdown entry shows.
    /// </summary>
    public void EnglishMode()
    {
        LocalizationManager.CurrentLanguage = EnglishI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.englishName.text;
    }

    public void GermanMode()
    {
        LocalizationManager.CurrentLanguage = GermanI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.germanName.text;
    }

    public void FrenchMode()
    {
        LocalizationManager.CurrentLanguage = FrenchI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.frenchName.text;
    }

    /// <summary>
    /// Lower-case method name; Start and sChineseButton's listener both refer to it by this name.
    /// </summary>
    public void sChineseMode()
    {
        LocalizationManager.CurrentLanguage = SChineseI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.sChineseName.text;
    }

    public void tChineseMode()
    {
        LocalizationManager.CurrentLanguage = TChineseI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.tChineseName.text;
    }

    public void DutchMode()
    {
        LocalizationManager.CurrentLanguage = DutchI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.dutchName.text;
    }

    public void JapaneseMode()
    {
        // Uses the JapeneseI2Name constant and japeneseName label as declared, although the method
        // itself is JapaneseMode.
        LocalizationManager.CurrentLanguage = JapeneseI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.japeneseName.text;
    }

    public void RomanianMode()
    {
        LocalizationManager.CurrentLanguage = RomanianI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.romanianName.text;
    }

    public void BrazilianPortugueseMode()
    {
        // The constant "Portuguese (Brazil)" must match with its parentheses and space for Start's
        // check to pick this method.
        LocalizationManager.CurrentLanguage = BrazilianPortugueseI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.brazilianPortugueseName.text;
    }

    public void SpanishMode()
    {
        LocalizationManager.CurrentLanguage = SpanishI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.spanishName.text;
    }

    public void KoreanMode()
    {
        LocalizationManager.CurrentLanguage = KoreanI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.koreanName.text;
    }

    public void ItalianMode()
    {
        LocalizationManager.CurrentLanguage = ItalianI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.italianName.text;
    }

    public void PolishMode()
    {
        LocalizationManager.CurrentLanguage = PolishI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.polishName.text;
    }

    public void RussianMode()
    {
        LocalizationManager.CurrentLanguage = RussianI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.russianName.text;
    }

    public void NorwegianMode()
    {
        LocalizationManager.CurrentLanguage = NorwegianI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.norwegianName.text;
    }

    public void UkrainianMode()
    {
        LocalizationManager.CurrentLanguage = UkrainianI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.ukrainianName.text;
    }

    public void SwedishMode()
    {
        LocalizationManager.CurrentLanguage = SwedishI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.swedishName.text;
    }

    /// <summary>
    /// Last of the Mode methods; each differs from the others only in its constant and label.
    /// </summary>
    public void TurkishMode()
    {
        LocalizationManager.CurrentLanguage = TurkishI2Name;
        this.dropdownList.SetActive(false);
        this.languageButtonText.text = this.turkishName.text;
    }
}
