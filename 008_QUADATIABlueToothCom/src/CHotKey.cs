namespace QUADATIA.BlueToothCom
{
    /// <summary>
    /// FrmBTTransmit's name for CHotKey.
    /// </summary>
    public class CHotKey : QSurvey.CHotKey
    {
        public CHotKey(System.Windows.Forms.Control Host, bool global) : base(Host, global)
        {
        }
    }
}
