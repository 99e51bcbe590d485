/*
 * Holds one outfit's settings and its loaded Unity objects, with the identifying fields kept in a
 * shared TallenorAssetsHolder. The Clean methods destroy or unload what was loaded and set each list
 * slot to null, leaving list lengths unchanged. Code that indexes these lists must therefore
 * expect null entries.
 */
using System.Collections.Generic;

using UnityEngine;

public class TallenorAssetData
{
	public int targetVersion;

	//材质颜色类型
	public AssetColorType targetColorType;

	//服装的目标角色名
	public string targetCharacterName;	

	//换装的SMR节点路径(有些需要换装的SMR节点不是挂载在skeat节点，需要拖拽所以先加载进来)
	public string[] targetSMRPaths;

	//换装的材质球路径(有些换装材质不是需要根据颜色改变的，而是固定的几套材质，直接存储材质球路径，不去修改颜色)
	public string[] targetMatPaths;

	//服装icon路径
	public string[] targetIconPaths;

	//目标临时骨骼(这些骨骼是hierarchy里首页独立的骨骼,非skeleton下的骨骼),会先预加载，最后进入游戏会destroy
	public GameObject[] targetTempBones;

	//是否显示参数的换装特效
	public bool showEffect = true;

	//目标的所有GameObj
	public List<GameObject> targetGameObjs = new List<GameObject>();


	//换装部位的SMR主体(SMR主体需要替换mesh和material)，
	public List<SkinnedMeshRenderer> targetSMRs = new List<SkinnedMeshRenderer>();

	//换装的material,需要根据颜色ID修改材质的颜色
	public List<Material> targetMats = new List<Material>();

	//icon图片
	public List<Texture2D> targetIcons = new List<Texture2D>();

	/// <summary>
	/// The id, category, index and lock properties below read and write this holder, so replacing
	/// it through InitAssetData changes all four at once.
	/// </summary>
	private TallenorAssetsHolder targetAssetHolder = new TallenorAssetsHolder();

	public string targetAssetId 
	{
		get{ return this.targetAssetHolder.id; }
		set{ this.targetAssetHolder.id = value; }
	}

	public AssetCategoryType targetCategoryType 
	{
		get{ return this.targetAssetHolder.categoryType; }
		set{ this.targetAssetHolder.categoryType = value; }
	}

	public int targetIndex
	{
		get{ return this.targetAssetHolder.index; }
		set{ this.targetAssetHolder.index = value; }
	}

	public bool lockDefault
	{
		get{ return targetAssetHolder.isLock; }
		set{ targetAssetHolder.isLock = value; }
	}

	public TallenorAssetsHolder AssetsHolder {
		get{ return this.targetAssetHolder; }
	}

	public void InitAssetData(TallenorAssetsHolder pAssetHolder)
	{
		targetAssetHolder = pAssetHolder;
		// A null holder is swapped for an empty one, which keeps the forwarding properties from
		// hitting null.
		if(targetAssetHolder == null)
		{
			targetAssetHolder = new TallenorAssetsHolder();
		}
	}

	//清理带贴图的服装模型资源
	public void CleanModelsAsset() {
		if(targetGameObjs != null) {
			for(int i = 0; i < targetGameObjs.Count; i++) {
				if(targetGameObjs[i] == null) continue;
				GameObject.Destroy(targetGameObjs[i]);
				targetGameObjs[i] = null;
			}
		}

		if(targetSMRs != null) {
			for(int i = 0; i < targetSMRs.Count; i++) {
				if(targetSMRs[i] == null) continue;
				GameObject.Destroy(targetSMRs[i]);
				targetSMRs[i] = null;
			}
		}

		if(targetMats != null) {
			for(int i = 0; i < targetMats.Count; i++) {
				// Only materials whose name contains Clone are destroyed; the rest are just
				// dropped from the list.
				if(targetMats[i] != null && targetMats[i].name.Contains("Clone")) {
					GameObject.Destroy(targetMats[i]);
				}
				targetMats[i] = null;
			}
		}
		CleanTempBones();
	}

	public void CleanTempBones() {
		if(targetTempBones != null) {
			for(int j = 0; j < targetTempBones.Length; j++) {
				// As with materials, only Clone-named bones are destroyed, but every slot is still
				// cleared.
				if(targetTempBones[j] != null && targetTempBones[j].name.Contains("Clone")) {
					GameObject.Destroy(targetTempBones[j]);
				}
				targetTempBones[j] = null;
			}
		}
	}

	//清理服装icon资源
	public void CleanTextureAsset() {
		if(targetIcons == null) return;
		for(int i = 0; i < targetIcons.Count; i++) {
			// Icons are released with Resources.UnloadAsset rather than Destroy.
			UnityEngine.Resources.UnloadAsset(targetIcons[i]);
			targetIcons[i] = null;
		}
	}

	//清理所有服装资源
	public void CleanAll() {
		// Models are cleaned first, which also clears the temporary bones, and then the icons.
		CleanModelsAsset();
		CleanTextureAsset();
	}
}
