/// <summary>
/// StrangeIoC signal with no payload. Dispatch takes no arguments and listeners receive none.
/// </summary>
public class CupCakeFrostingSingal : strange.extensions.signal.impl.Signal {

}
