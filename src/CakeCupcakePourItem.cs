/*
 * One cup in the pour step. It holds the batter animation that the pour controller samples and a
 * renderer whose look depends on the current recipe. Awake falls back to a child
 * SkinnedMeshRenderer when no MeshRenderer is assigned. It then gives the apple-kiwi and
 * mango-banana smoothies a copy of a green or yellow juice material. Otherwise, in the cupcake
 * scene, it sets the cup texture from CakeColorTextureControl, white for banana chocolate.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class CakeCupcakePourItem : GameView
{
    [SerializeField] private Animation m_AnimationBatter;
    [SerializeField] private MeshRenderer m_MeshRender;
	private SkinnedMeshRenderer m_SkinnedMeshRender;

	protected override void Awake ()
	{
		base.Awake ();

		if (m_MeshRender == null) {
			m_SkinnedMeshRender = GetComponentInChildren<SkinnedMeshRenderer>();
		}

		RecipeItemId curRecipeItemId = GameData.Instance.CurRecipeItemId;
        if (curRecipeItemId == RecipeItemId.Smoothie_AppleKiwi)
        {

			if(m_MeshRender != null)
			{
            	// Instantiate makes a separate material copy for this cup before assigning it.
            	m_MeshRender.material = Instantiate(Resources.Load<Material>("mat_green/juice_001_green"));
			}
			else if(m_SkinnedMeshRender != null)
			{
				m_SkinnedMeshRender.material = Instantiate(Resources.Load<Material>("mat_green/juice_001_green"));
			}
        }
        else if (curRecipeItemId == RecipeItemId.Smoothie_MangoBanana)
        {
			if(m_MeshRender != null)
			{
            	m_MeshRender.material = Instantiate(Resources.Load<Material>("mat_yellow/juice_001_yellow"));
			}
			else if(m_SkinnedMeshRender != null)
			{
				m_SkinnedMeshRender.material = Instantiate(Resources.Load<Material>("mat_yellow/juice_001_yellow"));
			}
        }
        else if(GameData.Instance.CurSceneID == GameSceneID.CupCake)
        {
			CakeColorTextureControl cacheControl = FindObjectOfType<CakeColorTextureControl> ();
			if (GameData.Instance.CurRecipeItemId == RecipeItemId.CupCake_BananaChocolate) {
				m_MeshRender.material.SetTexture ("_MainTex", cacheControl.GetCupTexture (CakeColorType.White));
			} else {
				m_MeshRender.material.SetTexture ("_MainTex", cacheControl.GetCupTexture ());
			}
        }
	}

	protected override void Start ()
	{
		base.Start ();
	}

	/// <summary>
	/// Poses the clip at pTime without playing it. The overload below plays it normally instead.
	/// </summary>
	public void playBatterAni(float pTime)
	{
		m_AnimationBatter.clip.SampleAnimation(m_AnimationBatter.gameObject,pTime);
	}

	public void playBatterAni()
	{
		m_AnimationBatter.Play();
	}
}
