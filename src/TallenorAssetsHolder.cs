/*
 * Plain record describing one asset entry: its category, index, lock state, name, id, scene and
 * tags, plus lists of model, material and image holders. All string and list fields start empty
 * rather than null.
 */
using System.Collections.Generic;

public class TallenorAssetsHolder
{
	//服装或者shop类型
	public AssetCategoryType categoryType;

	//相同产品类型的索引icon在编辑器拖拽里用的
	public int index;

	public bool isLock = false;

	//是否需要断开原资源节点
	public bool iconChangeColor = false;

	//服装的标题
	public string name = string.Empty;

	//服装的talentID (AC.BC....)
	public string id = string.Empty;

	public string scene = string.Empty;

	//Assets的tag,GameEquip的换装部位换装的时候实时过滤用的
	public List<string> tags = new List<string>();

	//服装icon的model数据集合
	public List<TallenorModelAssetsHolder> modelHolderList = new List<TallenorModelAssetsHolder>();

	//服装icon的material数据集合
	public List<TallenorMaterialAssetsHolder> materialHolderList = new List<TallenorMaterialAssetsHolder>();

	//服装icon的Image数据集合
	public List<TallenorImageAssetsHolder> imageHolderList = new List<TallenorImageAssetsHolder>();
	
	public bool foldOut = true;
}
