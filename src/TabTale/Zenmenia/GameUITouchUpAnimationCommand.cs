/*
 * Sets the injected Transform's scale to exactly Vector3.one, whatever scale it had before any
 * touch-down enlargement.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using TabTale;

namespace TabTale.Zenmenia
{
    public class GameUITouchUpAnimationCommand : Command
    {
        [Inject]
        public Transform transform { get; set; }

        public override void Execute()
        {
            transform.localScale = Vector3.one;
        }
    }

    public class GameUITouchUpAnimationSignal : Signal<Transform>
    {

    }
}
