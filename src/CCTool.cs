/*
 * Shared helpers of the game scripts: a coroutine that tweens an object to a pose and waits for it,
 * conversions between scene, screen and UI positions (scene through Camera.main, UI through the
 * controller's UI camera), loading saved photos from disk as textures or sprites, alpha setters,
 * a delayed sound, JSON key checks, time stamps for file names, enum parsing, a weighted random
 * pick, particle switches, a few transform and grid extensions, and the injected instance of a type from the game's context.
 */
using System;
using System.Collections;
using System.IO;
using LitJson;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public static class CCTool
{
    /// <summary>
    /// Tweens the local position and local angles together, waits the whole time, then snaps to the
    /// exact pose and calls pAction. For example, the camera moves to a step's view and the step's
    /// guide is shown from pAction.
    /// </summary>
    public static IEnumerator MoveGameobject(this GameObject pObj, Vector3 pPosition, Vector3 pAngles, float pTime, Action pAction = null, LeanTweenType pType = LeanTweenType.easeInOutQuad)
    {
        CCAction.MoveLocal(pObj, pPosition, pTime, pType);
        CCAction.RotateTo(pObj, pAngles, pTime, pType);
        yield return new WaitForSeconds(pTime);
        pObj.transform.localPosition = pPosition;
        pObj.transform.localEulerAngles = pAngles;
        if (pAction != null)
        {
            pAction();
        }
    }

    public static IEnumerator MoveGameobject(this GameObject pObj, Vector3 pPosition, float pTime, Action pAction = null, LeanTweenType pType = LeanTweenType.easeInOutQuad)
    {
        CCAction.MoveLocal(pObj, pPosition, pTime, pType);
        yield return new WaitForSeconds(pTime);
        pObj.transform.localPosition = pPosition;
        if (pAction != null)
        {
            pAction();
        }
    }

    /// <summary>
    /// Takes the world pose of a marker transform placed in the scene, such as a camera view point.
    /// </summary>
    public static IEnumerator MoveGameobject(this GameObject pObj, Transform pTarget, float pTime, Action pAction = null, LeanTweenType pType = LeanTweenType.easeInOutQuad)
    {
        Vector3 position = pTarget.position;
        Vector3 angles = pTarget.eulerAngles;
        LeanTween.move(pObj, position, pTime).setEase(pType);
        LeanTween.rotate(pObj, angles, pTime).setEase(pType);
        yield return new WaitForSeconds(pTime);
        pObj.transform.position = position;
        pObj.transform.eulerAngles = angles;
        if (pAction != null)
        {
            pAction();
        }
    }

    /// <summary>
    /// A scene point seen by Camera.main, placed at the same screen spot on the UI canvas plane.
    /// </summary>
    public static Vector3 GetSceneToUIWorldPos(this Vector3 pScenePos)
    {
        return GetScreenToUIWorldPos(GetSceneToScreenPos(pScenePos));
    }

    public static Vector3 GetSceneToScreenPos(Vector3 pScenePos)
    {
        return Camera.main.WorldToScreenPoint(pScenePos);
    }

    public static Vector3 GetUIToScreenPos(Vector3 pUIPos)
    {
        return GameMainController.UICamera.WorldToScreenPoint(pUIPos);
    }

    public static Vector3 GetScreenToUIWorldPos(Vector3 pScreenPos)
    {
        Camera camera = GameMainController.UICamera;
        GameObject canvas = GameMainController.Canvas_UI;
        // The depth is the canvas plane's distance from the UI camera, so UI images land on the canvas.
        float planeZ = canvas != null ? canvas.transform.position.z : 0f;
        Vector3 pos = camera.ScreenToWorldPoint(new Vector3(pScreenPos.x, pScreenPos.y, planeZ - camera.transform.position.z));
        pos.z = planeZ;
        return pos;
    }

    /// <summary>
    /// Reads a saved PNG or JPG file, such as a cake photo; null when the file is missing or unreadable.
    /// </summary>
    public static Texture2D GetTexture(string pPath)
    {
        if (!File.Exists(pPath))
        {
            Debug.LogError("CCTool: " + pPath + " not found");
            return null;
        }
        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(File.ReadAllBytes(pPath)))
        {
            return null;
        }
        return texture;
    }

    public static Sprite GetSprite(string pPath)
    {
        return TextureToSprite(GetTexture(pPath));
    }

    public static Sprite TextureToSprite(Texture2D pTexture)
    {
        if (pTexture == null)
        {
            return null;
        }
        return Sprite.Create(pTexture, new Rect(0f, 0f, pTexture.width, pTexture.height), new Vector2(0.5f, 0.5f));
    }

    public static void SetMaterialAlpha(this Material pMaterial, float pAlpha)
    {
        Color color = pMaterial.color;
        color.a = pAlpha;
        pMaterial.color = color;
    }

    public static void SetImageAlpha(Image pImage, float pAlpha)
    {
        Color color = pImage.color;
        color.a = pAlpha;
        pImage.color = color;
    }

    /// <summary>
    /// Plays the sound after pDelay seconds, to meet a moment inside an animation.
    /// </summary>
    public static IEnumerator WaitPlaySound(GameAudioType pType, float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        CCSound.Play(pType);
    }

    public static bool JSContainsKey(JsonData pData, string pKey)
    {
        return pData != null && pData.IsObject && pData.ContainsKey(pKey);
    }

    /// <summary>
    /// A local time stamp such as "20240131235959", used to give saved pictures unique names.
    /// </summary>
    public static string GetTime()
    {
        return DateTime.Now.ToString("yyyyMMddHHmmss");
    }

    public static T GetEnmu<T>(string pName)
    {
        return (T)Enum.Parse(typeof(T), pName);
    }

    /// <summary>
    /// Picks an index with chance weight/total; {100, 0, 0} always gives 0.
    /// </summary>
    public static int RandomByWeight(int[] pWeights)
    {
        int total = 0;
        foreach (int weight in pWeights)
        {
            total += weight;
        }
        int value = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < pWeights.Length; i++)
        {
            value -= pWeights[i];
            if (value < 0)
            {
                return i;
            }
        }
        return pWeights.Length - 1;
    }

    public static void PlayParticle(GameObject pObj)
    {
        foreach (ParticleSystem particle in pObj.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Play();
        }
    }

    public static void StopParticle(GameObject pObj)
    {
        foreach (ParticleSystem particle in pObj.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Stop();
        }
    }

    /// <summary>
    /// True when pMin <= pValue <= pMax.
    /// </summary>
    public static bool InRange(this float pValue, float pMin, float pMax)
    {
        return pValue >= pMin && pValue <= pMax;
    }

    /// <summary>
    /// Destroys every child, as when a list is filled again.
    /// </summary>
    public static void RemoveAllChildren(this Transform pParent)
    {
        for (int i = pParent.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(pParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Puts the object and all its children on a layer, so the camera that draws that layer shows them.
    /// </summary>
    public static void MoveToLayer(this GameObject pObj, int pLayer)
    {
        foreach (Transform trans in pObj.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = pLayer;
        }
    }

    public static void SetInfo(this GridLayoutGroup pGrid, GridInfo pInfo)
    {
        pGrid.padding = pInfo.padding;
        pGrid.cellSize = pInfo.cellSize;
        pGrid.spacing = pInfo.spacing;
    }

    /// <summary>
    /// The instance the game's context binds to T, for plain classes that are not injected.
    /// </summary>
    public static T GetInstance<T>()
    {
        IContext context = GameApplication.Instance.ModuleContainer.Get<StrangeRoot>().GameRoot.context;
        return ((MVCSContext)context).injectionBinder.GetInstance<T>();
    }
}
