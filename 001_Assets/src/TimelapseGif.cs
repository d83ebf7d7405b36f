/*
 * Records a timelapse as an animated GIF in the persistent data folder and can read it back as
 * textures. Create starts a fresh file and encoder. AddFrame queues frames, and a background
 * thread started on demand encodes them one at a time until the queue is empty. Other threads read
 * its progress through volatile fields. CloseGif waits for that thread, finishes the encoder and
 * closes the stream; OpenGif reopens the same file and encoder to append. While closed is set,
 * AddFrame drops frames.
 */
using UnityEngine;
using NGif;
using System.IO;
using System.Collections.Generic;
using System.Threading;

public class TimelapseGif : MonoBehaviour
{
    private const int DEFAULT_DELAY = 100;
    public string gifPath = "history.gif";
    
    public string GifPath
    {
        get
        {
            return Application.persistentDataPath + "/" + gifPath;
        }
    }

    public bool AddingFrames
    {
        get
        {
            return addingFrames;
        }
    }

    public int FramesRemaining
    {
        get
        {
            return framesRemaining;
        }
    }

    private AnimatedGifEncoder gifEncoder;
    private FileStream gifStream;
    private Queue<ImageData> imageQueue = new Queue<ImageData>();
    private Thread thread;
    private volatile bool addingFrames;
    private volatile int framesRemaining;
    private volatile int gifSize;
    private bool closed = true;

    private ImageData nextEncode;

    public int GifSize()
    {
        return gifSize;
    }
    
	void Start()
    {
    }

    Texture2D GifDecoderGetTexture(ImageData data)
    {
        Texture2D tex = new Texture2D(data.width, data.height);
        
        int index = 0;
        for (int y = 0; y < data.height; y++)
        {
            for (int x = 0; x < data.width; x++)
            {
                // Reads three bytes per pixel in R, G, B order, since C# evaluates arguments left
                // to right, and writes rows in reverse y order.
                tex.SetPixel(x, (data.height - y), new Color(data.pixelData[index++] / 255.0f, data.pixelData[index++] / 255.0f, data.pixelData[index++] / 255.0f));
            }      
        }
        
        tex.Apply(true);
        return tex;
    }

    public Texture2D[] GifDecoderGrabTextures()
    {
        // OpenOrCreate leaves an empty file when none exists; files under 8 bytes return null, and
        // a nonzero Read result also returns null.
        FileStream fs = new FileStream(GifPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
        if (fs.Length < 8)
        {
            fs.Close();
            return null;
        }
        GifDecoder dec = new GifDecoder();
        Texture2D[] textures = null;
        int err = dec.Read(fs);
        if (err == 0)
        {
            textures = new Texture2D[dec.GetFrameCount()];
            for (int i = 0; i < textures.Length; i++)
            {
                textures[i] = GifDecoderGetTexture(dec.GetFrame(i));
            }
        }
        fs.Close();
        return textures;
    }

    public void Create(int millisecondDelay = DEFAULT_DELAY)
    {
        // Any previous stream is closed and the old file deleted, so recording always starts from
        // an empty file.
        if (gifStream != null)
            gifStream.Close();

        if (File.Exists(GifPath))
        {
            File.Delete(GifPath);
        }
        closed = false;
        gifStream = new FileStream(GifPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);

        gifEncoder = new AnimatedGifEncoder();
        gifEncoder.Start(gifStream);
        gifEncoder.SetDelay(millisecondDelay);
        // A repeat count of 0 makes the GIF loop indefinitely.
        gifEncoder.SetRepeat(0);

        gifEncoder.SetQuality(1);
    }

    void OnDestroy()
    {
        if (thread != null)
            thread.Abort();
    }

    public void AbortAndClose()
    {
        if (thread != null)
            thread.Abort();
        thread = null;
        addingFrames = false;
        closed = true;
        gifStream.Close();
    }

    public void AddFrame(ImageData img)
    {
        if (closed)
            return;
        
        // Shares the lock with the worker, which clears addingFrames inside it, so a new frame is
        // either seen by the running worker or starts a new one.
        lock (imageQueue)
        {
            imageQueue.Enqueue(img);
            framesRemaining = imageQueue.Count;

            if (!addingFrames)
            {
                addingFrames = true;
                thread = new Thread(AddFramesThread);
                thread.Start();
            }
        }
    }

    void AddFramesThread()
    {
        while (true)
        {
            ImageData img = null;

            lock (imageQueue)
            {
                framesRemaining = imageQueue.Count;
                if (framesRemaining > 0)
                {
                    img = imageQueue.Dequeue();
                }
                else
                {
                    addingFrames = false;
                    // Clears the shared reference only if it still points at this thread.
                    if (thread == Thread.CurrentThread)
                        thread = null;
                    break;
                }
            }

            // Encoding runs outside the lock, so AddFrame is not blocked by a slow frame.
            gifEncoder.AddFrame(img);
            gifSize = (int)gifStream.Length;
        }
    }

    public void OpenGif(int width, int height, int millisecondDelay = DEFAULT_DELAY)
    {
        // Does nothing while already open, and reuses the encoder made by Create.
        if (!closed)
            return;
        
        gifStream = new FileStream(GifPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);

        gifEncoder.Reopen(gifStream, width, height);
        gifEncoder.SetDelay(millisecondDelay);
        closed = false;
    }

    public void CloseGif()
    
    {
        if (closed)
            return;

        // Set before joining, so frames arriving during the drain are dropped; Join returns once
        // the worker has emptied the queue.
        closed = true; 
        if (thread != null && thread.IsAlive)
        {
            thread.Join();
        }
        

        if (gifEncoder != null)
        {
            gifEncoder.Finish();
        }
        // The size is read after Finish, so it includes the encoder's final bytes.
        gifSize = (int)gifStream.Length;
        gifStream.Close();
    }
}
