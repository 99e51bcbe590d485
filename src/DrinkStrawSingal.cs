/// <summary>
/// StrangeIoC signal with no payload. Listeners take no arguments.
/// </summary>
public class DrinkStrawSingal : strange.extensions.signal.impl.Signal {

}
