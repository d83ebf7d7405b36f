/*
 * A UI panel that previews the recorded timelapse frames and uploads the saved GIF to an image
 * host. Open closes the GIF writer and shows the file size. StartExport reads the file and sends
 * it base64-encoded in a form POST, and WaitForRequest builds a share link from the id in the
 * response. Once processComplete is set, the next StartExport goes to Close, which reopens the GIF
 * writer at the world screenshot size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

using SimpleJSON;
using UnityEngine.UI;

public class AnimatedTimeline : MonoBehaviour {

    /// <summary>
    /// Advances the preview one frame every 0.1 seconds.
    /// </summary>
    Timer frameTime = new Timer(0.1f);

    int demoGifIndex = 0;
    public Button submitButton;
    public Text buttonText;
    public InputField titleField;
    public InputField descriptionField;
    public Text linkText;
    public RawImage image;

    /// <summary>
    /// Set only after a successful upload; it turns StartExport into Close and lets clickStatus
    /// open the link.
    /// </summary>
    bool processComplete;

    void Init()
    {
        linkText.gameObject.SetActive(false);
        submitButton.interactable = true;
        processComplete = false;
    }

    /// <summary>
    /// Does nothing until an upload has finished; after that it opens the share link and relabels
    /// the button.
    /// </summary>
    public void clickStatus()
    {
        if (processComplete)
        {
            Application.OpenURL(linkText.text);
            buttonText.text = "Return to Game";
            submitButton.interactable = true;

        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        GameState.inst.AlphaNumericHotkeysEnabled = true;
        // Reopens the GIF writer that Open closed, so recording can continue after the panel is
        // dismissed.
        World.inst.gifMakerTimelapse.OpenGif(World.inst.ScreenshotWidth, World.inst.ScreenshotHeight, 100);
    }

    public void Open()
    {
        Init();
        // The GIF is closed before its size is read for the button label.
        World.inst.gifMakerTimelapse.CloseGif();
        GameState.inst.AlphaNumericHotkeysEnabled = false;
        // Bytes divided by 1048576 give mebibytes, e.g. 3145728 bytes shows as 3.00.
        buttonText.text = "Upload ( " + ((World.inst.gifMakerTimelapse.GifSize() / 1048576f)).ToString("f2") + "MBs )";

    }

    public void StartExport()
    {
        if (processComplete == true)
        {
            Close();
            return;
        }
        submitButton.interactable = false;
        // A new export starts from the not-complete state.
        processComplete = false;
        UploadGif();
    }

    public void UploadGif()
    {
        // The whole file is read into memory and base64-encoded into the form, so the request body
        // is at least a third larger than the file.
        Stream inputstream = new FileStream(World.inst.gifMakerTimelapse.GifPath, FileMode.Open);
        var byteBuffer = new byte[inputstream.Length];
        inputstream.Read(byteBuffer, 0, (int)inputstream.Length);
        buttonText.text = "Uploading... ( " + (inputstream.Length / 1048576f).ToString("f2") + "MBs )";
        inputstream.Close();
        inputstream.Dispose();
        string requestUrl = "https://imgur-apiv3.p.mashape.com/3/image";
        WWWForm form = new WWWForm();
        form.AddField("description", descriptionField.text);
        form.AddField("image", System.Convert.ToBase64String(byteBuffer));
        form.AddField("title", titleField.text);
        form.AddField("type", "base64");
        Dictionary<string, string> values = new Dictionary<string, string>();
        values.Add("X-Mashape-Key", "YOUR_MASHAPE_KEY");
        values.Add("Authorization", "Client-ID YOUR_IMGUR_CLIENT_ID");
        values.Add("Content-Type", "application/x-www-form-urlencoded");
        // The request starts here; WaitForRequest yields until it completes.
        WWW m_Www = new WWW(requestUrl, form.data, values);
        StartCoroutine(WaitForRequest(m_Www));
    }

    void Update()
    {
        List<Texture2D> textures = World.inst.screenshotTextures;

        if(textures.Count > 0)
        {
            if (frameTime.Update(Time.deltaTime))
            {
                // Wraps the index so the preview loops.
                demoGifIndex = (demoGifIndex + 1) % textures.Count;
            }

            image.texture = textures[demoGifIndex];
        }
    }

    // wait until www is done
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            JSONNode dict = JSON.Parse(www.text);
            // The link is built from data.id in the response JSON.
            linkText.text = "http://gifshare.example/share/?id=" + ((string)dict["data"]["id"]);
            buttonText.text = "GIF Ready!";
            linkText.gameObject.SetActive(true);
            processComplete = true;
        }
        else
        {
            // On failure only a log entry is written, and processComplete stays false.
            Debug.Log("WWW Error: " + www.error);
        }
    }
}
