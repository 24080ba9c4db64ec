namespace QSurvey
{
    /// <summary>
    /// 串口调试工具：the serial terminal of 007 (SerialTool.MainForm), opened from the tools menu
    /// (FrmTools.btnSerial_Click).
    /// </summary>
    public class FrmSerialTool : SerialTool.MainForm
    {
    }
}
