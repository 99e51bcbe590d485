/*
 * Opens the picture-selection popup by passing the modality manager a modal handle built from the
 * prefab name in mTargetPrefabName.
 */
using UnityEngine;
using strange.extensions.command.impl;
using TabTale;

namespace TabTale.Zenmenia
{
    public class GameShowSelectPicCommand : Command
    {
        private string mTargetPrefabName = "SelectPicUI";
        [Inject]
        public IModalityManager modalityManager   { get; set; }
        public override void Execute()
        {
            modalityManager.Add(new AppModalHandle(mTargetPrefabName), true, false);
        }
    }
}
