/*
 * Signal that hands one FingerDownEvent to every listener on each Dispatch.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale {
	namespace Zenmenia {

		public class DownEventSignal : Signal<FingerDownEvent> {
	
		}
	}
}
