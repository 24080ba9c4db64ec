namespace QUADATIA.BlueToothCom
{
    /// <summary>
    /// The screens' name for ZCore, the handheld's hardware library: CloseBT switches the
    /// Bluetooth radio off.
    /// </summary>
    public class Power : QUADATIA.CommunicationLibrary.ZCore
    {
    }
}
