/*
 * Handles events from the receiver and the upload link for FrmDiffWork. CEventFm_answerUpGis runs
 * on the UI thread and, for each server reply, records the upload stage in upGIS, shows a result
 * message or sends the next payload through CEventFm.DoUpGISData. Failed object uploads can be
 * retried by resending the shared lstBytes buffer. CEventFm_resetNet resends the project bytes
 * after a reconnect. Instance_ReceiveTime checks the registration date, stores the receiver date
 * and time, sets the system clock once and opens the post-processing static file, and only after
 * that does Instance_ReceiveStaticData write records; Instance_ReceivePosition adjusts each point
 * and hands it to the UI.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using OpenNETCF.Drawing;

using QSurvey.Properties;

using QUADATIA.CommunicationLibrary;

namespace QSurvey
{
    #region "主窗体"
    /// <summary>
    /// 接收GPS时的界面
    /// </summary>
    public partial class FrmDiffWork : Form
    {
        #region "事件"

        #region CEventFm_answerUpGis
        /// <summary>
        /// 上传数据时的返回结果
        /// </summary>
        /// <param name="objType"></param>
        /// <param name="answer"></param>
        void CEventFm_answerUpGis(string objType, string answer, byte[] answerMsg)
        {
            // The reply arrives off the UI thread, so the whole handler runs through Invoke.
            // Invoke blocks the calling thread until the delegate has finished, so the message
            // boxes below also hold up that thread.
            this.Invoke(new EventHandler(delegate
            {
                // The flag is read when the delegate runs on the UI thread, so a reply that
                // arrives after uploading is switched off is ignored.
                if (!CGbParas.m_IsUpGISData)
                {
                    return;
                }
                // Each objType block compares the answer with fixed encoded strings, and an answer
                // that matches none of them does nothing. A matching answer usually records the
                // next stage in upGIS and then sends the payload for that stage.
                if (objType == Ln.EditPrj.L("UYkGAg8BDDNN"))
                {
                    if (answer == Ln.EditPrj.L("VRkHPiU/MSw7KyA"))
                    {
                        upGIS = UpGIS.Prj;
                        CEventFm.DoUpGISData(Ln.EditPrj.L("UwEEHDobDComGA"), this.GetDicByts());     //向GIS服务器发送上传请求的命令
                    }
                    else if (answer == Ln.EditPrj.L("VBodI1NATg"))
                    {
                        // This branch only records the stage and sends nothing; the next step
                        // comes from a later reply.
                        upGIS = UpGIS.Dam;
                    }
                    else if (answer == Ln.EditPrj.L("UXgbMlNB"))
                    {
                        MessageBox.Show(Resources.DiffWork_Project_Rename);
                    }
                    else if (answer == Ln.EditPrj.L("VhQmLVJU"))
                    {
                        // upGIS is reset before the project bytes are sent again, so a later reply
                        // is not read as part of an earlier stage.
                        upGIS = UpGIS.None;
                        CEventFm.DoUpGISData(Ln.EditPrj.L("UwEEHDobDComGC"), this.GetPrjByts());
                    }
                }
                if (objType == Ln.EditPrj.L("VxYcPVQ="))
                {
                    if (answer == Ln.EditPrj.L("WiU5One/JClsPyw"))
                    {
                        upGIS = UpGIS.Dic;
                        // The stage is recorded as Dic here, but the payload sent is the one from
                        // GetDamByts.
                        CEventFm.DoUpGISData(Ln.EditPrj.L("UCs/NRQ="), this.GetDamByts());
                    }
                    else if (answer == Ln.EditPrj.L("WSoJqBqJs+"))
                    {
                        upGIS = UpGIS.Prj;
                        CEventFm.DoUpGISData(Ln.EditPrj.L("VwI0KBYgIQ=="), this.GetDicByts());
                    }
                }
                if (objType == Ln.EditPrj.L("WR84NFM6NQ=="))
                {
                    if (answer == Ln.EditPrj.L("VjYrNlJB"))
                    {
                        new CFileOperations();
                        upGIS = UpGIS.Dam;
                    }
                    else if (answer == Ln.EditPrj.L("VToOKg=="))
                    {
                        upGIS = UpGIS.Dic;
                        CEventFm.DoUpGISData(Ln.EditPrj.L("VxYcPVT/DCk6JyElGTEwOQ=="), this.GetDamByts());
                    }
                }
                if (objType == Ln.EditPrj.L("WR84NFMLPw=="))    //上传点obj文件
                {
                    if (answer == Ln.EditPrj.L("U1Y7KT4VOSosKz0/Lj4yfyc7HDkuPz4/KS4="))    //成功
                    {
                        MessageBox.Show(Resources.DiffWork_UploadPointObj_Ok);
                        new CFileOperations();
                    }
                    else if (answer == Ln.EditPrj.L("U10KMTQ9IQ=="))     //失败
                    {
                        // OK resends and Cancel drops the failed upload.
                        DialogResult dr = MessageBox.Show(Resources.DiffWork_UploadPointObj_Fail, Resources.DiffWork_Upload, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.OK)
                        {
                            // lstBytes is a field shared by the form, so the retry sends whatever
                            // it holds at this moment. That may be the observation packet built
                            // further down in this handler.
                            CEventFm.DoUpGISData(Ln.EditPrj.L("U10KMTQ9IQ=="), lstBytes.ToArray());
                        }
                    }
                }
                if (objType == Ln.EditPrj.L("WR84NFMJLA=="))    //上传线obj文件
                {
                    if (answer == Ln.EditPrj.L("U1M1MAMkNS8XKw=="))    //成功
                    {
                        MessageBox.Show(Resources.DiffWork_UploadLineObj_Ok);
                        new CFileOperations();
                    }
                    else if (answer == Ln.EditPrj.L("U0EyMDgJIQ=="))     //失败
                    {
                        DialogResult dr = MessageBox.Show(Resources.DiffWork_UploadLineObj_Fail, Resources.DiffWork_Upload, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.OK)
                        {
                            CEventFm.DoUpGISData(Ln.EditPrj.L("U0EyMDgMIA=="), lstBytes.ToArray());
                        }
                    }
                }
                if (objType == Ln.EditPrj.L("WR84NFMOKA=="))    //上传面obj文件
                {
                    if (answer == Ln.EditPrj.L("U1Y7KT4VOSosKz85KDMuKTs8IA=="))    //成功
                    {
                        MessageBox.Show(Resources.DiffWork_UploadAreaObj_Ok);
                        new CFileOperations();
                    }
                    else if (answer == Ln.EditPrj.L("U0U/NDMlPg=="))     //失败
                    {
                        DialogResult dr = MessageBox.Show(Resources.DiffWork_UploadAreaObj_Fail, Resources.DiffWork_Upload, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.OK)
                        {
                            CEventFm.DoUpGISData(Ln.EditPrj.L("U0U/NDMkPQ=="), lstBytes.ToArray());
                        }
                    }
                }
                if (objType == Ln.EditPrj.L("WR84NFMINw=="))
                {
                    if (answer == Ln.EditPrj.L("U1Y7KT4VOSosKz84LjkzfyM7PQ=="))    //成功
                    {
                        MessageBox.Show(Resources.DiffWork_UploadDelObj_Ok);
                        new CFileOperations();
                    }
                    else if (answer == Ln.EditPrj.L("U0U/NDMgOjo="))     //失败
                    {
                        DialogResult dr = MessageBox.Show(Resources.DiffWork_UploadDelObj_Fail, Resources.DiffWork_Upload, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.OK)
                        {
                            CEventFm.DoUpGISData(Ln.EditPrj.L("U0U/NDNLPw=="), lstBytes.ToArray());
                        }
                    }
                }
                if (objType == Ln.EditPrj.L("WR84NFMCKA=="))    //上传原始观测数据
                {
                    // This answer ends the handler without touching lstBytes.
                    if (answer == Ln.EditPrj.L("U0EyLDgbIQ=="))
                    {
                        return;
                    }
                    if (answer == Ln.EditPrj.L("W0AlOiQhJTo3NDFNLiI4"))
                    {
                        // Clear followed by TrimExcess empties the list and also frees its spare
                        // capacity before the packet is rebuilt.
                        lstBytes.Clear();
                        lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);     //在这里加入头文件信息
                        int ObservationDataLength = 14;

                        // BitConverter.GetBytes(int) yields 4 bytes in the machine's byte order.
                        lstBytes.AddRange(BitConverter.GetBytes(ObservationDataLength));    //数据体长度
                        // 13 and 10 are the ASCII CR and LF bytes that end the packet.
                        lstBytes.Add(13);
                        lstBytes.Add(10);
                        // The length counts the 4 bytes it will occupy itself. Example: with an
                        // H-byte header the list holds H+6 bytes, ObsDataLength is H+10, and after
                        // the insert the packet is exactly H+10 bytes long.
                        int ObsDataLength = lstBytes.Count + 4;   //数据长度 + 4(len 占的字节数)
                        // The length goes in at byte offset 8 of the header, so bytHeaderData must
                        // be at least 8 bytes long or InsertRange throws.
                        lstBytes.InsertRange(8, BitConverter.GetBytes(ObsDataLength));      //插入长度
                        byte[] Bytes = lstBytes.ToArray();
                        CEventFm.DoUpGISData(Ln.EditPrj.L("VzUvJDY3"), Bytes);
                    }
                }
            }));
        }
        #endregion

        #region CEventFm_resetNet
        /// <summary>
        /// 断网之后重新连接时首先发送的命令
        /// </summary>
        void CEventFm_resetNet()
        {
            // A reconnect sends the project bytes again only while uploading is on and m_bHaveFile
            // is set.
            if (CGbParas.m_IsUpGISData && m_bHaveFile && !FrmMainForm.gprsSet.m_bIsReConnect)//如果是断点恢复，则不重新发更改端口命令
            {
                byte[] xmldata = this.GetPrjByts();
                CEventFm.DoUpGISData(Ln.EditPrj.L("UwEEHDobDComGA"), xmldata);     //向GIS服务器发送上传请求的命令
            }
        }
        #endregion

        #region Instance_ReceiveStaticData
        /// <summary>
        /// 接收到数据文件
        /// </summary>
        /// <param name="commData"></param>
        void Instance_ReceiveStaticData(byte[] commData)
        {
            // Any exception from saving is swallowed, so a record that fails is lost and later
            // records are still processed.
            try
            {
                // Records are saved only in post-processing mode and only after
                // Instance_ReceiveTime has created pdiffStatic and set m_writeHead. Data that
                // arrives before the first suitable time event is dropped.
                if (!this.m_RealDiff && this.m_writeHead)
                {
                    this.pdiffStatic.GetSingleDataAndSave(commData);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Instance_ReceiveTime
        /// <summary>
        /// The order of steps matters. The registration check uses m_date from the previous call,
        /// because m_date is only updated further down. On the first call m_date is 0, so the check
        /// is skipped.
        /// </summary>
        void Instance_ReceiveTime(DateTime m)
        {
            if (CGbParas.m_IsUpGISData)
            {
                CGbParas.analyGGA.AnalyzeGpsTimeData(m);
            }
            try
            {
                try
                {
                    #region 注册判断
                    // Once a reminder has been shown, m_bRegiteRemind stays set and the check does
                    // not run again.
                    if (!CGbParas.m_bRegiteRemind && !menu_Demo.Checked)
                    {
                        if (m_date > 0)
                        {
                            string registertime = CGbParas.regiteDay.ToString();
                            string Bastime = m_date.ToString();
                            try
                            {
                                // IndexOf <= 0 is true when no separator is found, or only at
                                // position 0, so the value is taken as a plain yyyyMMdd number and
                                // split into year, month and day joined by the encoded separator.
                                if (registertime.IndexOf(Resources.Base_Year) <= 0 && registertime.IndexOf(Resources.Base_Month) <= 0 && registertime.IndexOf(Resources.Base_Day) <= 0 && registertime.IndexOf(Ln.EditPrj.L("OiICOE8=")) <= 0)
                                {
                                    registertime = registertime.Substring(0, 4) + Ln.EditPrj.L("OA==") + registertime.Substring(4, 2) + Ln.EditPrj.L("OA==") + registertime.Substring(6, 2);
                                }
                                if (Bastime.IndexOf(Resources.Base_Year) <= 0 && Bastime.IndexOf(Resources.Base_Month) <= 0 && Bastime.IndexOf(Resources.Base_Day) <= 0 && Bastime.IndexOf(Ln.EditPrj.L("OiICOE8=")) <= 0)
                                {
                                    Bastime = Bastime.Substring(0, 4) + Ln.EditPrj.L("OA==") + Bastime.Substring(4, 2) + Ln.EditPrj.L("OA==") + Bastime.Substring(6, 2);
                                }
                            }
                            catch (Exception)
                            {
                                // A value shorter than 8 characters makes Substring throw. Both
                                // strings are then emptied, which skips the comparison for this
                                // call.
                                registertime = "";
                                Bastime = "";
                            }
                            if (registertime != "" && Bastime != "")
                            {
                                // Convert.ToDateTime parses with the current culture. If parsing
                                // fails, the outer catch swallows the exception and execution goes
                                // on to the time update.
                                DateTime P_1 = Convert.ToDateTime(registertime);
                                DateTime P_2 = Convert.ToDateTime(Bastime);
                                // If the registration year is more than one year after the
                                // receiver year, nothing is shown and the check is just switched
                                // off.
                                if (P_1.Year - P_2.Year <= 1)
                                {
                                    if (P_1.Year - P_2.Year == 1)
                                    {
                                        // Every year is counted as 365 days. Example: registration
                                        // on day 3 and receiver date on day 360 of the year before
                                        // gives 3+365-360 = 8 days, which is more than 7, so no
                                        // reminder is shown.
                                        int tmpD = P_1.DayOfYear + 365 - P_2.DayOfYear;
                                        if (tmpD <= 7)
                                        {
                                            MessageBox.Show(Resources.DiffWork_SHOW_RegisterOver + tmpD);
                                            CGbParas.m_bRegiteRemind = true;
                                        }
                                    }
                                    else if (P_1.Year - P_2.Year == 0)
                                    {
                                        // A negative difference means the registration date has
                                        // passed in the same year. A difference from 0 to 7 shows
                                        // the number of days left.
                                        int tmpD = P_1.DayOfYear - P_2.DayOfYear;
                                        if (tmpD < 0)
                                        {
                                            MessageBox.Show(Resources.DiffWork_SHOW_RegisterOut);
                                            CGbParas.m_bRegiteRemind = true;
                                        }
                                        else if (tmpD <= 7)
                                        {
                                            MessageBox.Show(Resources.DiffWork_SHOW_RegisterOver + tmpD);
                                            CGbParas.m_bRegiteRemind = true;
                                        }
                                    }
                                    else
                                    {
                                        // A registration year earlier than the receiver year
                                        // counts as expired.
                                        MessageBox.Show(Resources.DiffWork_SHOW_RegisterOut);
                                        CGbParas.m_bRegiteRemind = true;
                                    }
                                }
                                else
                                {
                                    CGbParas.m_bRegiteRemind = true;
                                }
                            }

                        }
                    }
                    #endregion
                }
                catch (Exception)
                {
                }

                // Both values are packed into decimal digits. Example: 2024-03-05 14:07:09 gives
                // m_date 20240305 and m_time 140709.
                m_date = m.Year * 10000 + m.Month * 100 + m.Day;
                m_time = m.Hour * 10000 + m.Minute * 100 + m.Second;
                // ToLocalTime treats a DateTime of Unspecified kind as UTC.
                CGbParas.LocalDateTime = m.ToLocalTime();
                this.m_strTime = m.Year.ToString(Ln.EditPrj.L("bEQ=")) + Ln.EditPrj.L("OiICOE8=") + m.Month.ToString(Ln.EditPrj.L("KkZQ")) + Ln.EditPrj.L("OiICOE8=") + m.Day.ToString(Ln.EditPrj.L("XRBL")) + Ln.EditPrj.L("OiICOE8=") + m.Hour.ToString(Ln.EditPrj.L("fBc=")) + Ln.EditPrj.L("OjpQ") + m.Minute.ToString(Ln.EditPrj.L("WR8=")) + Ln.EditPrj.L("OjpQ") + m.Second.ToString(Ln.EditPrj.L("byw="));

                // The system clock and the coordinate library's date are set once per run, from
                // the first time whose year is later than 2000. The date is also written to a file
                // under rootPath.
                if (!CGbParas.m_bIsGpsDateTime && m.Year > 2000)
                {
                    //set System DateTime
                    CGbParas.SetSystemTime(m.ToLocalTime());

                    QUADATIA.CoordLib.Coord.Now_Year = m.Year;
                    QUADATIA.CoordLib.Coord.Now_Month = m.Month;
                    QUADATIA.CoordLib.Coord.Now_Day = m.Day;

                    CGbParas.WriteFile(m.Date.ToString(), CGbParas.rootPath + Ln.EditPrj.L("MwQPDT88NQcmLCo6"), false);
                    CGbParas.m_bIsGpsDateTime = true;
                }

                //后处理静态定义开始
                if (!m_RealDiff && !m_writeHead && m_date > 20080101 && m_postStaticStart)
                {
                    // This block runs only when post-processing mode is on, no file header has
                    // been written yet, the packed date is after 20080101 and m_postStaticStart is
                    // set. Example: 20240305 unpacks to year 2024, month (305)/100 = 3 and day
                    // 305-300 = 5.
                    int year = m_date / 10000;
                    int month = (m_date - year * 10000) / 100;
                    int day = (m_date - year * 10000 - month * 100);
                    if (m_pstStart)
                    {
                        // Multiplying by 180/π converts radians to degrees, so m_dB and m_dL must
                        // be held in radians. They are passed on as dLat and dLon.
                        double dLat = m_dB * 180 / Math.PI;
                        double dLon = m_dL * 180 / Math.PI;
                        if ((byte)CGbParas.m_solType == 0)
                        {
                            // When the solution type is 0, the method returns with m_pstStart and
                            // m_writeHead unchanged, so the next time event tries again.
                            return;
                        }
                        else
                        {
                            StartGpsStaticWork();
                            pdiffStatic = new CPostDiffStatic();
                            // pdiffStatic is created and its file opened before m_writeHead is
                            // set. Instance_ReceiveStaticData therefore never sees the flag set
                            // without a file.
                            pdiffStatic.NewStaticFile(day, month, year, dLat, dLon, m_dH, m_antennaH);
                        }
                        m_writeHead = true;

                        // Clearing m_pstStart ensures the static file is created only once per
                        // start.
                        m_pstStart = false;
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
        }
        #endregion

        #region Instance_ReceivePosition
        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="m"></param>
        void Instance_ReceivePosition(GpsPoint m)
        {
            // The position type is replaced before the point is analysed or shown, so both see the
            // adjusted type.
            m.PositionType = CGbParas.CheckAndGetSbasType(m);
            if (CGbParas.m_IsUpGISData)
            {
                CGbParas.analyGGA.AnalyzeGpsPositionData(m);
            }
            // The UI update always runs on the UI thread, either through the _updatePosition
            // delegate or directly. Invoke blocks the receiving thread until UpdateUIPosition
            // returns.
            if (this.InvokeRequired)
                this.Invoke(_updatePosition, m);
            else this.UpdateUIPosition(m);
        }

        #endregion
        #endregion
    }
    #endregion
}
