using System.Collections.Generic;
using System.IO;
using I2.Loc;
using TMPro;
using UnityEngine;

public partial class CustomBannerUI
{
  // Entry 0 opens the banner folder; the PNG files in that folder follow, by name.
  void UpdateOptions()
  {
    var options = new List<TMP_Dropdown.OptionData> { new TMP_Dropdown.OptionData(LocalizationManager.GetTranslation(ScriptTerms.CustomBannerOpenFileLocation)) };
    string dir = Application.persistentDataPath + Player.BannerPath;
    if (Directory.Exists(dir))
    {
      var files = new List<string>(Directory.GetFiles(dir, "*.png"));
      files.Sort();
      foreach (var file in files)
        options.Add(new TMP_Dropdown.OptionData(Path.GetFileName(file)));
    }
    dropDown.options = options;
  }
}
