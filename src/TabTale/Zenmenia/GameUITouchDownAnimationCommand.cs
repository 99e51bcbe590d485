/*
 * Scales the injected Transform to 1.1 times unit scale. GameUITouchDownAnimationSignal is a
 * signal that carries a Transform.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using TabTale;

namespace TabTale.Zenmenia
{
    public class GameUITouchDownAnimationCommand : Command
    {
        [Inject]
        public Transform transform { get; set; }

        public override void Execute()
        {
            transform.localScale = Vector3.one * 1.1f;
        }
    }

    public class GameUITouchDownAnimationSignal : Signal<Transform>
    {

    }
}
