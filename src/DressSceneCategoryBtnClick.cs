/*
 * A signal that passes one DressCategory value to listeners on each Dispatch.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

public class DressSceneCategoryBtnClick : Signal<DressCategory>
{
    
}
