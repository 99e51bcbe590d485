/*
 * Each baking item starts with its brown overlay fully transparent over the flour layer. Awake
 * takes textures for both layers from the scene's CakeColorTextureControl, chosen by the current
 * scene, recipe and shape. Play then runs the item's own animation at reduced speed and fades the
 * overlay to opaque over 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Assertions;
using TabTale;
using TabTale.Zenmenia;
using System.Collections.Generic;

/// <summary>
/// 烤箱物品控制。
/// </summary>
public class CakeBakingItem : MonoBehaviour {

    [SerializeField]
    private MeshRenderer m_Brown;  //开始烘烤茶色面。
    [SerializeField]
    private MeshRenderer m_Flour;  //开始烘烤白面。

    private Animation m_Animation;
    private float m_Percent;


    private void Awake() {
        //初始化透明色。
        CCTool.SetMaterialAlpha(m_Brown.material, 0);

        // The cupcake and round branches use textureController without a null check, so one must
        // exist in the scene for those cases.
        CakeColorTextureControl textureController = GameObject.FindObjectOfType<CakeColorTextureControl>();
        if (GameData.Instance.CurSceneID == GameSceneID.CupCake) {
            if (GameData.Instance.CurRecipeItemId == RecipeItemId.CupCake_BananaChocolate) {
                m_Brown.material.SetTexture("_MainTex", textureController.GetCupBakingTexture(CakeColorType.White));
                m_Flour.material.SetTexture("_MainTex", textureController.GetCupTexture(CakeColorType.White));
            }
            else {
                m_Brown.material.SetTexture("_MainTex", textureController.GetCupBakingTexture());
                m_Flour.material.SetTexture("_MainTex", textureController.GetCupTexture());
            }
        }
        else if (GameData.Instance.CurShapeType == CakeShapeType.Round) {
            m_Brown.material.SetTexture("_MainTex", textureController.GetBakingTexture());
            m_Flour.material.SetTexture("_MainTex", textureController.GetFlourTexture(5));
        }
    }

    public void Play() {
        StartCoroutine(StartPlay());
    }

    private IEnumerator StartPlay() {
        m_Animation = GetComponent<Animation>();
        // Slows the default clip to 0.6 of its speed; the object needs an Animation whose clip is
        // set.
        m_Animation[m_Animation.clip.name].speed = 0.6f;
        yield return m_Animation.WaitForPlay();
        yield return TurnColor(1.5f);
    }

    private IEnumerator TurnColor(float time) {
        if (m_Brown == null) {
            yield break;
        }
        Material mat = m_Brown.material;
        // Tweens a value from 0 to 1 and writes it as the overlay alpha; with time 1.5, alpha is
        // about 0.5 after 0.75 s.
        LeanTween.value(gameObject, (float percent) => {
            CCTool.SetMaterialAlpha(mat, percent);
        }, 0f, 1, time);
        // Waits for the tween's length, so StartPlay ends when the fade has finished.
        yield return new WaitForSeconds(time);
    }
}
