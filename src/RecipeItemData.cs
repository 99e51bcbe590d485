/*
 * Holds one recipe item's scene, id, icon path, display name, lock state and price behind
 * read-only properties. init can overwrite every field except the price.
 */
using UnityEngine;
using TabTale;

public class RecipeItemData {
    private GameSceneID mSceneId;
    
    private RecipeItemId mRecipeId;
    
    private string mRecipeIconPath;
    
    private string mRecipeName;
    
    private bool mLocked;
    
    private int mPrice;
    
    public RecipeItemData(GameSceneID pSceneId, RecipeItemId pRecipedId, string pRecipeIconPath, string pRecipeName, 
            bool pLocked, int pPrice) {
        mSceneId = pSceneId;
        mRecipeId = pRecipedId;
        mRecipeIconPath = pRecipeIconPath;
        mRecipeName = pRecipeName;
        mLocked = pLocked;
        mPrice = pPrice;
    }
    
    /// <summary>
    /// mPrice is not touched here, so the price only comes from the constructor.
    /// </summary>
    public void init(GameSceneID pSceneId, RecipeItemId pRecipedId, string pRecipeIconPath, string pRecipeName, 
            bool pLocked) {
        mSceneId = pSceneId;
        mRecipeId = pRecipedId;
        mRecipeIconPath = pRecipeIconPath;
        mRecipeName = pRecipeName;
        mLocked = pLocked;
    }
    
    public int Price {
        get {
            return mPrice;
        }
    }
    
    public GameSceneID SceneId {
        get {
            return mSceneId;
        }
    }
    
    public RecipeItemId RecipeId {
        get {
            return mRecipeId;
        }
    }
    
    public string RecipeIconPath {
        get {
            return mRecipeIconPath;
        }
    }
    
    public string RecipeName {
        get {
            return mRecipeName;
        }
    }
    
    public bool Locked {
        get {
            return mLocked;
        }
    }
    
}
