/*
 * Builds the translator credits list under creditsContainer. Rebuild merges hand-kept name arrays
 * with contributor rows from the crowdinuserdata text resource into a language-to-names
 * dictionary. It then replaces the container's children with a localized title and a row of name
 * labels for each language. Each label gets the first font in fontsToPickFrom that has a glyph for
 * every character of the name. The layout group and size fitter are switched on at the end of a
 * rebuild and switched off by a delayed call one second later, while LayoutComponentsActive
 * toggles all layout components under this object at once.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

using System.Collections.Generic;
using System.Text.RegularExpressions;

public class CrowdinCredits : MonoBehaviour
{
  public TextMeshProUGUI titlePrefab;
  public GameObject layoutPrefab;
  public TextMeshProUGUI creditPrefab;
  public ContentSizeFitter contentSizeFitter;
  public VerticalLayoutGroup layoutGroup;
  public Transform creditsContainer;

  public TMP_FontAsset[] fontsToPickFrom;

  /// <summary>
  /// CSV rows whose username is in this list are skipped; when the name cell has a parenthesized
  /// part, the text inside it is what gets checked.
  /// </summary>
  private string[] usernameIgnoreList = new string[]
  {
    "developer.one", "developer.two", "translatorzh1"
  };

  /// <summary>
  /// Only language names that match this list exactly, after trimming, are credited from the CSV;
  /// other entries in a row's language cell are dropped.
  /// </summary>
  private string[] languageWhiteList = new string[]
  {
    "German",
    "French",
    "Chinese Simplified",
    "Chinese Traditional",
    "Dutch",
    "Italian",
    "Japanese",
    "Korean",
    "Norwegian",
    "Polish",
    "Portuguese, Brazilian",
    "Romanian",
    "Russian",
    "Spanish",
    "Ukrainian"
  };

  private string[] germanTs = new string[]
  {
    "Translator DE1", "Translator DE2", "Translator DE3", "Translator DE4", "Translator DE5", "Translator DE6"
  };

  private string[] frenchTs = new string[]
  {
    "Translator FR1", "Translator FR2"
  };

  private string[] chineseSTs = new string[]
  {
    "translatorzh1 ( 译者 )", "Translator ZH2"
  };

  private string[] chineseTTS = new string[]
  {
    "translatorzh1 ( 译者 )", "Translator ZH2"
  };

  public void Rebuild()
  {
    // Build the credits dictionary
    var dict = new Dictionary<string, List<string>>();

    // The hand-kept names go in first, so within these four languages they are listed before any
    // names read from the CSV.
    dict.Add("German", new List<string>());
    foreach (var name in germanTs)
    {
      dict["German"].Add(name);
    }
    dict.Add("French", new List<string>());
    foreach (var name in frenchTs)
    {
      dict["French"].Add(name);
    }
    dict.Add("Chinese Simplified", new List<string>());
    foreach (var name in chineseSTs)
    {
      dict["Chinese Simplified"].Add(name);
    }
    dict.Add("Chinese Traditional", new List<string>());
    foreach (var name in chineseTTS)
    {
      dict["Chinese Traditional"].Add(name);
    }

    // The resource must exist and be a TextAsset; its first line is a header and is skipped, and
    // blank lines are ignored below.
    var csv = Resources.Load("crowdinuserdata") as TextAsset;
    var rawUser = csv.text.Split('\n');
    var csvLines = rawUser.Skip(1);

    foreach (var line in csvLines)
    {
      if (string.IsNullOrEmpty(line.Trim()))
        continue;
      // Each row needs at least two fields: the name cell, then a semicolon-separated language
      // cell.
      var values = SplitCSV(line);

      // Display name with any parenthesized part removed and full-width ＠ turned into @, e.g.
      // "Name (nick)" becomes "Name".
      var usernameStr = Regex.Replace(values[0], @"\([^\)]*\)", string.Empty).Replace('＠', '@').Trim();
      var username = usernameStr;
      // Implied username from parentheses, prefer this
      var impliedMatch = Regex.Match(values[0], @"\(([^\)]*)\)");
      if (impliedMatch.Groups.Count > 1)
        username = impliedMatch.Groups[1].Value;

      if (usernameIgnoreList.Contains(username))
        continue;

      var languagesCsv = values[1];

      // E.g. "German; French" splits into "German" and " French", which Trim below turns into two
      // whitelisted keys, so the same person is credited under both.
      var languages = languagesCsv.Split(';');
      foreach (var language in languages)
      {
        var l = language.Trim();
        if (!languageWhiteList.Contains(l))
          continue;

        if (!dict.ContainsKey(l))
        {
          dict[l] = new List<string>();
        }
        // The display name is what gets credited, not the parenthesized name used for the ignore
        // check.
        dict[l].Add(usernameStr);
      }
    }

    // Children are copied into a list first so that destroying them does not change the Transform
    // being enumerated.
    var children = creditsContainer.Cast<Transform>().ToList();
    foreach (var child in children)
    {
      DestroyImmediate(child.gameObject);
    }

    var sortedLanguages = dict.Keys.ToList();

    // For each language, a title and then a layout object holding its names are appended to the
    // container in that order.
    foreach (var lang in sortedLanguages)
    {
      var title = Instantiate(titlePrefab);
      title.gameObject.SetActive(true);
      // Title text comes from the localization term, so it follows the current game language
      // rather than showing the raw key.
      title.GetComponent<I2.Loc.Localize>().Term = LangKeyToTerm(lang);

      title.transform.SetParent(creditsContainer, false);
      // Create layout container for names container
      var layout = Instantiate(layoutPrefab);
      layout.gameObject.SetActive(true);
      layout.transform.SetParent(creditsContainer, false);

      foreach (var username in dict[lang])
      {
        var contributor = Instantiate(creditPrefab);
        contributor.gameObject.SetActive(true);
        contributor.text = username;
        contributor.font = FindBestFont(username, lang);
        contributor.transform.SetParent(layout.transform, false);
      }
    }
    // With these enabled, the new entries are placed and the content is sized;
    // DisableLayoutElements turns them off one second later, leaving the computed layout in place.
    layoutGroup.enabled = true;
    contentSizeFitter.enabled = true;

    Invoke("DisableLayoutElements", 1.0f);
  }

  /// <summary>
  /// Returns the first font whose character table holds every character of str, so an empty str
  /// matches the first font. If no font fits, two errors are logged and null is returned.
  /// failMessage collects the first missing character found in each font, deduplicated, e.g. "ë"
  /// when every font lacks only that letter.
  /// </summary>
  TMP_FontAsset FindBestFont(string str, string langCatagory)
  {
    string failMessage = string.Empty;
    foreach (var f in fontsToPickFrom)
    {
      bool ok = true;
      for (int i = 0; i < str.Length; i++)
      {
        if (!f.characterDictionary.ContainsKey(str[i]))
        {
          ok = false;
          failMessage += str[i];
          break;
        }
      }
      if (!ok)
        continue;

      return f;
    }
    Debug.LogError("No suitable font found[" + langCatagory + "]: '" + str + "'");
    Debug.LogError("Possible fail characters: '" + new string(failMessage.Distinct().ToArray()) + "'");
    return null;
  }

  /// <summary>
  /// Maps a credits key to a localization term. Most keys just get the "Language" prefix, e.g.
  /// "German" gives "LanguageGerman", while the three keys containing spaces or commas have fixed
  /// terms.
  /// </summary>
  string LangKeyToTerm(string langKey)
  {
    switch (langKey)
    {
      case "Portuguese, Brazilian":
        return "LanguageBrazilianPortuguese";
      case "Chinese Simplified":
        return "LanguageChineseSimplified";
      case "Chinese Traditional":
        return "LanguageChineseTraditional";
      default:
        return "Language" + langKey;
    }
  }

  void DisableLayoutElements()
  {
    contentSizeFitter.enabled = false;
    layoutGroup.enabled = false;
  }

  /// <summary>
  /// Splits one CSV line on commas outside double quotes. Each match begins at the line start or at
  /// a comma, so the leading comma and the quotes are trimmed from the whole match. For ,"German;
  /// French" the first Trim removes only the closing quote, Trim(',') drops the comma, and the next
  /// Trim removes the opening quote, giving German; French. Doubled quotes inside a field are left
  /// as they are.
  /// </summary>
  protected virtual string[] SplitCSV(string line)
  {
    const string csvSplitRegex = @"(?:^|,)(""(?:[^""]+|"""")*""|[^,]*)";
    RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline;

    var reg = new Regex(csvSplitRegex, options);

    var matches = reg.Matches(line);
    var result = new string[matches.Count];

    int i = 0;
    foreach (Match match in matches)
    {
      result[i++] = match.Groups[0].Value.Trim('\"').Trim(',').Trim('\"').Trim();
    }

    return result;
  }
  void Update()
  {
  }

  /// <summary>
  /// Turns size fitters and vertical, horizontal and grid layout groups on or off on this object
  /// and its children; GetComponentsInChildren without arguments skips inactive objects.
  /// </summary>
  public void LayoutComponentsActive(bool active)
  {
    var csf = GetComponentsInChildren<ContentSizeFitter>();
    foreach (var sizeFitter in csf)
    {
      sizeFitter.enabled = active;
    }
    var vlg = GetComponentsInChildren<VerticalLayoutGroup>();
    foreach (var layoutGroup in vlg)
    {
      layoutGroup.enabled = active;
    }
    var hlg = GetComponentsInChildren<HorizontalLayoutGroup>();
    foreach (var layoutGroup in hlg)
    {
      layoutGroup.enabled = active;
    }
    var glg = GetComponentsInChildren<GridLayoutGroup>();
    foreach (var layoutGroup in glg)
    {
      layoutGroup.enabled = active;
    }
  }
}
