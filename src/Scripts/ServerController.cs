/*
 * Keeps a single ServerController through scene loads and, from Start, downloads a promotion in
 * two steps: JSON from URL parsed into PlayerObj, then the image at its image_url, made into a
 * sprite pivoted at its centre. IsDownloaded turns true only when both steps succeed; a failure
 * logs and stops the coroutine. A later instance, as when Splash is built again, destroys its own
 * object in Awake.
 */
using System;
using System.Collections;
using UnityEngine;

public class ServerController : MonoBehaviour
{
    public static ServerController Instance;

    // cross promotion server, set in the Splash scene
    public string URL;

    public PlayerObj PlayerObj;
    public Sprite spriteImage;
    public bool IsDownloaded;
    public bool OneTime;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(DownloadPromotion());
    }

    IEnumerator DownloadPromotion()
    {
        WWW www = new WWW(URL);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("promotion download failed: " + www.error);
            yield break;
        }
        PlayerObj = JsonUtility.FromJson<PlayerObj>(www.text);

        WWW image = new WWW(PlayerObj.image_url);
        yield return image;
        if (image.error != null)
        {
            Debug.Log("promotion image download failed: " + image.error);
            yield break;
        }
        Texture2D texture = image.texture;
        spriteImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        IsDownloaded = true;
    }
}

[Serializable]
public class PlayerObj
{
    public string package_name;
    public string image_url;
}
