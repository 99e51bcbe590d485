/*
 * Parameterless StrangeIoC signal; Dispatch calls each listener with no arguments.
 */
using strange.extensions.signal.impl;

public class GameLoadLevelFinishedSignal: Signal { 

}
