/*
 * Popup view that adds no behaviour; its Start and Update are empty.
 */
using UnityEngine;

/// <summary>
/// 查看配方控制类。
/// </summary>
public class RecipePopControl : CCPopupView {
    private void Start() {
        
    }

    private void Update() {
        
    }
}
