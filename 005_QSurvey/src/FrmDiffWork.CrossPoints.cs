/*
 * Lets the user pause the point list being collected to take crossing points, then resume it. Each
 * click of the cross button flips m_cross. Turning it on can set the current TempCoor aside as a
 * copied list in CrossTempCoor and empty TempCoor and tempPts. Turning it off can first record the
 * points taken meanwhile through picRec_Click, then put the first stashed list back into TempCoor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUADATIA;
using QUADATIA.VectorDataIO;
using CoordSet;
using CoordSet.DotSpatial.Projections;
using CoordSet.DotSpatial.Projections.ProjectionSystem;
using QSurvey.Properties;
using System.Drawing.Drawing2D;
using QUADATIA.GpsCommon;
using ColorDialogCE;

using QUADATIA.QUADATIAConstant;
using QUADATIA.CSharpAlgorithmLib;
using GpsCommon = QUADATIA.GpsCommon;

namespace QSurvey
{
    public partial class FrmDiffWork : Form
    {
        //Cross Points
        private void picCross_Click(object sender, EventArgs e)
        {
            lblDis.Text = Resources.Diff_Cross;
            if (fileNum == 0) return;//必须基准站数据成功发送后才使用该功能
            // This check runs before m_cross is flipped, so refusing leaves the mode and the stash
            // unchanged.
            if (this.CrossTempCoor.Count >= 2)
            {
                MessageBox.Show(Resources.DiffWork_MoreCol);
                return;
            }

            // The branches below act on the new value of the flag, not the old one.
            m_cross = !m_cross;
            //判断当前正在采集的点是否已保存到坐标集合中
            if (m_cross)
            {
                // If TempCoor is empty, cross mode turns on with nothing stashed and the icon
                // unchanged.
                if (TempCoor.Count > 0)
                {
                    DialogResult result = MessageBox.Show(Resources.DiffWork_SureCol_TEXT, Resources.DiffWork_SureCol_Cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result != DialogResult.Cancel)
                    {
                        this.TempCoor.TrimExcess();
                        // Builds a new list with a field-by-field copy of each point before
                        // TempCoor is cleared below.
                        List<tempCoor> temp = new List<tempCoor>(this.TempCoor.Count);
                        foreach (tempCoor item in TempCoor)
                        {
                            tempCoor i = new tempCoor();
                            i.tempX = item.tempX;
                            i.tempY = item.tempY;
                            i.tempB = item.tempB;
                            i.tempL = item.tempL;
                            i.tempZ = item.tempZ;
                            i.tempH = item.tempH;
                            i.tempDate = item.tempDate;
                            i.tempCollectType = item.tempCollectType;
                            i.tempSolType = item.tempSolType;
                            i.tempTime = item.tempTime;
                            i.tempAnteHeight = item.tempAnteHeight;
                            i.tempHdop = item.tempHdop;
                            temp.Add(i);
                        }
                        this.CrossTempCoor.Add(temp);
                        // Emptying both TempCoor and tempPts makes the crossing points start from
                        // nothing.
                        this.TempCoor.Clear();
                        this.TempCoor.TrimExcess();
                        this.tempPts.Clear();
                        this.tempPts.TrimExcess();
                        this.CrossTempCoor.TrimExcess();
                        picCross.Image = Resources.Cross_B_Normal;
                    }
                }
            }
            else
            {
                // If nothing was stashed, leaving cross mode only clears the flag.
                if (this.CrossTempCoor.Count >= 1)
                {
                    DialogResult result = MessageBox.Show(Resources.DiffWork_SureUpl_TEXT, Resources.DiffWork_SureUpl_Cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result != DialogResult.Cancel)
                    {
                        bool isRec = false;
                        if (TempCoor.Count > 0)
                        {
                            DialogResult res = MessageBox.Show(Resources.DiffWork_CrossFirst, Resources.DiffWork_Add, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            if (res == DialogResult.Yes)
                            {
                                isRec = true;
                            }
                        }
                        // Recording runs before the restore so that it sees the points taken in
                        // cross mode, which the next line replaces.
                        if (isRec)
                        {
                            picRec_Click(picRec, new EventArgs());
                        }
                        // Only the first stashed list is restored, and then the stash is emptied.
                        this.TempCoor = this.CrossTempCoor[0];
                        this.CrossTempCoor.Clear();
                        this.CrossTempCoor.TrimExcess();
                        picCross.Image = Resources.Cross_Normal;
                    }
                    else
                    {
                        // Cancelling undoes the flip, so cross mode stays on and the stash is
                        // kept.
                        m_cross = true;
                    }
                }
            }
        }
    }
}
