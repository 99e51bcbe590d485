/*
 * Creates objects and images from assets under a Resources folder and captures camera images for
 * saving. The instantiating overloads share one path: load a prefab by name, clone it, then place
 * it in world space or under a parent, after which the generic helpers pick a component from the
 * clone. The capture methods render a camera into a temporary RenderTexture and read it into a
 * Texture2D, and SaveTexture writes such a texture as a PNG into the temporary cache.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CCLoad
{
    /// <summary>
    /// Always keeps the prefab's local transform, and returns only a component on the root object,
    /// not on its children.
    /// </summary>
    public static T Load<T>(string pObjName, Transform pParent = null) where T : Component
    {
        GameObject gameObject = CCLoad.LoadGameObject(pObjName, pParent, true);
        return gameObject.GetComponent<T>();
    }

    public static GameObject LoadGameObject(string pObjName, Vector3 pPosition)
    {
        GameObject gameObject = Resources.Load(pObjName, typeof(GameObject)) as GameObject;
        // A missing asset is logged and null is returned to the caller.
        if (gameObject == null)
        {
            Debug.LogError("CCLoad: " + pObjName + " is null");
            return null;
        }
        gameObject = UnityEngine.Object.Instantiate<GameObject>(gameObject);
        gameObject.transform.position = pPosition;
        return gameObject;
    }

    public static GameObject LoadGameObject(string pObjName, Transform parent, bool isInit = true)
    {
        GameObject gameObject = Resources.Load(pObjName, typeof(GameObject)) as GameObject;
        if (gameObject == null)
        {
            Debug.LogError(pObjName + " is null");
            return null;
        }
        GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject);
        // SetParent keeps the clone's world position by default, so the prefab's local position,
        // rotation and scale are copied back to place it relative to the new parent.
        gameObject2.transform.SetParent(parent);
        if (isInit)
        {
            gameObject2.transform.localPosition = gameObject.transform.localPosition;
            gameObject2.transform.localEulerAngles = gameObject.transform.localEulerAngles;
            gameObject2.transform.localScale = gameObject.transform.localScale;
        }
        return gameObject2;
    }

    public static T LoadResource<T>(string pObjName, Transform pParent, bool defaultTrans = true)
    {
        GameObject gameObject = CCLoad.LoadGameObject(pObjName, pParent, defaultTrans);
        // Searches the clone and its children, returning the first matching component.
        return gameObject.GetComponentInChildren<T>();
    }

    public static T LoadResource<T>(string pObjName, Vector3 pPosition)
    {
        GameObject gameObject = CCLoad.LoadGameObject(pObjName, pPosition);
        return gameObject.GetComponentInChildren<T>();
    }

    public static GameObject LoadGameObject(string pObjName, Transform pParent, Vector3 pLocalPosition)
    {
        GameObject gameObject = Resources.Load(pObjName, typeof(GameObject)) as GameObject;
        GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject);
        // With a null parent the clone stays at the scene root, where the local position acts as
        // its world position.
        if (pParent != null)
        {
            gameObject2.transform.SetParent(pParent);
        }
        gameObject2.transform.localPosition = pLocalPosition;
        return gameObject2;
    }

    public static Sprite LoadSprite(string name)
    {
        // Names are relative to a sprite folder inside Resources, and null is returned when
        // nothing is found.
        string path = "sprite/" + name;
        return Resources.Load<Sprite>(path);
    }

    public static void SetSprite(Image image, string name, bool pNativeSize = false)
    {
        string path = "sprite/" + name;
        Sprite sprite = Resources.Load<Sprite>(path);
        if (sprite != null)
        {
            image.sprite = sprite;
            if (pNativeSize)
            {
                image.SetNativeSize();
            }
        }
        else
        {
            Debug.LogError(name + " : not sprite");
        }
    }

    public static Texture2D GetScreenShot(float ratio)
    {
        Camera main = Camera.main;
        // Example: a ratio of 0.5 on a 1920 by 1080 screen gives a 960 by 540 capture.
        int width = (int)(Screen.width * ratio);
        int height = (int)(Screen.height * ratio);
        Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        main.targetTexture = renderTexture;
        // ReadPixels reads from the active RenderTexture, so the camera must render into it and it
        // must be made active first.
        main.Render();
        RenderTexture.active = renderTexture;
        texture2D.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        // Clearing the camera target and the active texture returns rendering to the screen before
        // the temporary texture is released.
        main.targetTexture = null;
        RenderTexture.active = null;
        renderTexture.Release();
        UnityEngine.Object.Destroy(renderTexture);
        // Apply uploads the read pixels so the texture can be drawn.
        texture2D.Apply();
        renderTexture = null;
        return texture2D;
    }

    public static Texture2D GetScreenShotWithWidth(int _ShotWidth, Camera pCamera = null, TextureFormat pTextureFormat = TextureFormat.RGB24)
    {
        if (pCamera == null)
        {
            pCamera = Camera.main;
        }
        int height = Screen.height;
        int width = (int)(_ShotWidth * (height / 768f));
        int x = (int)((width - _ShotWidth * (height / 768f)) / 2f);
        Rect pRect = new Rect(x, 0f, width, height);
        return CCLoad.GetScreenShotWithRect(pRect, pCamera, pTextureFormat);
    }

    public static Texture2D GetScreenShotWithRect(Rect pRect, Camera pCamera = null, TextureFormat pTextureFormat = TextureFormat.RGB24)
    {
        if (pCamera == null)
        {
            pCamera = Camera.main;
        }
        // Both textures take the rectangle's size, and pixels are read starting at the rectangle's
        // position in the rendered image.
        RenderTexture renderTexture = new RenderTexture((int)pRect.width, (int)pRect.height, 24);
        pCamera.targetTexture = renderTexture;
        pCamera.Render();
        RenderTexture.active = renderTexture;
        Texture2D texture2D = new Texture2D((int)pRect.width, (int)pRect.height, pTextureFormat, false);
        texture2D.ReadPixels(pRect, 0, 0);
        texture2D.Apply();
        pCamera.targetTexture = null;
        RenderTexture.active = null;
        renderTexture.Release();
        UnityEngine.Object.Destroy(renderTexture);
        return texture2D;
    }

    public static string SaveTexture(string fileName, Texture2D texture)
    {
        // An existing file with the same name is replaced, and the full path is returned; for
        // example, shot.png gives the temporary cache path followed by /shot.png.
        byte[] bytes = texture.EncodeToPNG();
        string text = Application.temporaryCachePath + "/" + fileName;
        if (File.Exists(text))
        {
            File.Delete(text);
        }
        File.WriteAllBytes(text, bytes);
        return text;
    }
}
