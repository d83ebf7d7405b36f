/*
 * Lets the player pick a banner image. The dropdown's first option opens the banner folder in the
 * file browser. Any other option loads the PNG named by that option's text from the banner folder
 * under persistent data, shows it and hands it to pickNameUI, and the button re-sends the image
 * currently shown. UpdateOptions runs at start, on each localization event and whenever the
 * pointer enters the trigger.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class CustomBannerUI : MonoBehaviour
{
  public TMP_Dropdown dropDown;
  public RawImage customBannerImage;
  public Button customBannerButton;
  public EventTrigger customBannerEventTrigger;
  public PickNameUI pickNameUI;

  private void Start()
  {
    LocalizationManager.OnLocalizeEvent += LocalizationManagerOnOnLocalizeEvent;
    dropDown.onValueChanged.AddListener(OnValueSelected);
    UpdateOptions();
    var entry = new EventTrigger.Entry
    {
      eventID = EventTriggerType.PointerEnter
    };
    entry.callback.AddListener(data => { UpdateOptions(); });
    customBannerEventTrigger.triggers.Add(entry);

    customBannerButton.onClick.AddListener(ClickCustomBanner);
  }

  void ClickCustomBanner()
  {
    // If the shown texture isn't a Texture2D, the cast passes null.
    pickNameUI.OnPickCustomBanner(customBannerImage.texture as Texture2D);
  }

  void OnValueSelected(int itemSelected)
  {
    if (itemSelected == 0) // Pressed the open custom folder option; open the file browser
    {
      OpenInFileBrowser.Open(Application.persistentDataPath + Player.BannerPath);
    }
    else
    {
      // The option text is used directly as the file name, so it has to match a file in the banner
      // folder.
      var banner = dropDown.options[itemSelected].text; // Get banner from list
      var tex = Util.LoadPNG(Application.persistentDataPath + Player.BannerPath + banner);
      customBannerImage.texture = tex;
      pickNameUI.OnPickCustomBanner(tex);
    }
  }

  void LocalizationManagerOnOnLocalizeEvent()
  {
    UpdateOptions();
  }
}
