namespace QSurvey
{
    partial class FrmDiffWork
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDiffWork));
            this.btnMenu = new System.Windows.Forms.Button();
            this.contextMenu_File = new System.Windows.Forms.ContextMenu();
            this.menuFile_New = new System.Windows.Forms.MenuItem();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menu_OpenFile = new System.Windows.Forms.MenuItem();
            this.lblHVa = new System.Windows.Forms.Label();
            this.lblLVa = new System.Windows.Forms.Label();
            this.lblBVa = new System.Windows.Forms.Label();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picBattery = new System.Windows.Forms.PictureBox();
            this.picLittSat = new System.Windows.Forms.PictureBox();
            this.lblSate = new System.Windows.Forms.Label();
            this.picLyr = new System.Windows.Forms.PictureBox();
            this.picHand = new System.Windows.Forms.PictureBox();
            this.ctmOpr = new System.Windows.Forms.ContextMenu();
            this.menuItem_ZoomIn = new System.Windows.Forms.MenuItem();
            this.menuItem_ZoomOut = new System.Windows.Forms.MenuItem();
            this.menuItem_Pan = new System.Windows.Forms.MenuItem();
            this.menuItem_All = new System.Windows.Forms.MenuItem();
            this.menuItem_Select = new System.Windows.Forms.MenuItem();
            this.menuItem_Delet = new System.Windows.Forms.MenuItem();
            this.menuQuerySegment = new System.Windows.Forms.MenuItem();
            this.btnStart = new System.Windows.Forms.Button();
            this.contextMenu_Menu = new System.Windows.Forms.ContextMenu();
            this.menuCalc = new System.Windows.Forms.MenuItem();
            this.menuItem_Temp = new System.Windows.Forms.MenuItem();
            this.menuItem_SltObjs = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuDetails = new System.Windows.Forms.MenuItem();
            this.menuPJ = new System.Windows.Forms.MenuItem();
            this.menu_PtsDis = new System.Windows.Forms.MenuItem();
            this.menu_PtsAng = new System.Windows.Forms.MenuItem();
            this.menu_PtDisAng = new System.Windows.Forms.MenuItem();
            this.menu_PtsDisSpan = new System.Windows.Forms.MenuItem();
            this.menuShare = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuSetup = new System.Windows.Forms.MenuItem();
            this.menuGPRS = new System.Windows.Forms.MenuItem();
            this.menuTool = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuGoal = new System.Windows.Forms.MenuItem();
            this.menuItemLineStake = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuCoorSwitch = new System.Windows.Forms.MenuItem();
            this.menu_Coord = new System.Windows.Forms.MenuItem();
            this.menu_Demo = new System.Windows.Forms.MenuItem();
            this.menu_back = new System.Windows.Forms.MenuItem();
            this.menu_CaptureScreen = new System.Windows.Forms.MenuItem();
            this.picWork = new System.Windows.Forms.PictureBox();
            this.openFileDlg_Dam = new System.Windows.Forms.OpenFileDialog();
            this.pic_Sol = new System.Windows.Forms.PictureBox();
            this.picZIn = new System.Windows.Forms.PictureBox();
            this.picZOut = new System.Windows.Forms.PictureBox();
            this.picPan = new System.Windows.Forms.PictureBox();
            this.picAllScrn = new System.Windows.Forms.PictureBox();
            this.picCurrent = new System.Windows.Forms.PictureBox();
            this.picSelect = new System.Windows.Forms.PictureBox();
            this.contextMenu_Select = new System.Windows.Forms.ContextMenu();
            this.menuList = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.menu_Goal = new System.Windows.Forms.MenuItem();
            this.menu_GetNode = new System.Windows.Forms.MenuItem();
            this.menu_Cancel = new System.Windows.Forms.MenuItem();
            this.menu_AllCancel = new System.Windows.Forms.MenuItem();
            this.menuItem_ExtentLine = new System.Windows.Forms.MenuItem();
            this.sfdDetails = new System.Windows.Forms.SaveFileDialog();
            this.lblAge = new System.Windows.Forms.Label();
            this.lblDelx = new System.Windows.Forms.Label();
            this.ofdGrid = new System.Windows.Forms.OpenFileDialog();
            this.panelTool = new System.Windows.Forms.Panel();
            this.lblHdop = new System.Windows.Forms.Label();
            this.lblDely = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDis = new System.Windows.Forms.Label();
            this.txtSplitUp = new System.Windows.Forms.TextBox();
            this.txtSplitDn = new System.Windows.Forms.TextBox();
            this.txtSplitLeft = new System.Windows.Forms.TextBox();
            this.txtSplitRight = new System.Windows.Forms.TextBox();
            this.ofdVector = new System.Windows.Forms.OpenFileDialog();
            this.ofdReadVector = new System.Windows.Forms.OpenFileDialog();
            this.picCross = new System.Windows.Forms.PictureBox();
            this.picAuto = new System.Windows.Forms.PictureBox();
            this.picSmooth = new System.Windows.Forms.PictureBox();
            this.picAdd = new System.Windows.Forms.PictureBox();
            this.picRec = new System.Windows.Forms.PictureBox();
            this.picUndo = new System.Windows.Forms.PictureBox();
            this.picClear = new System.Windows.Forms.PictureBox();
            this.lb_Info = new System.Windows.Forms.Label();
            this.btnSltRec = new System.Windows.Forms.Button();
            this.panelTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnMenu
            // 
            resources.ApplyResources(this.btnMenu, "btnMenu");
            this.btnMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnMenu.ContextMenu = this.contextMenu_File;
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // 
            // contextMenu_File
            // 
            this.contextMenu_File.MenuItems.Add(this.menuFile_New);
            this.contextMenu_File.MenuItems.Add(this.menuBack);
            this.contextMenu_File.MenuItems.Add(this.menu_OpenFile);
            // 
            // menuFile_New
            // 
            resources.ApplyResources(this.menuFile_New, "menuFile_New");
            this.menuFile_New.Click += new System.EventHandler(this.menuFile_New_Click);
            // 
            // menuBack
            // 
            resources.ApplyResources(this.menuBack, "menuBack");
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menu_OpenFile
            // 
            resources.ApplyResources(this.menu_OpenFile, "menu_OpenFile");
            this.menu_OpenFile.Click += new System.EventHandler(this.menu_OpenFile_Click);
            // 
            // lblHVa
            // 
            resources.ApplyResources(this.lblHVa, "lblHVa");
            this.lblHVa.BackColor = System.Drawing.Color.White;
            this.lblHVa.Name = "lblHVa";
            // 
            // lblLVa
            // 
            resources.ApplyResources(this.lblLVa, "lblLVa");
            this.lblLVa.BackColor = System.Drawing.Color.White;
            this.lblLVa.Name = "lblLVa";
            // 
            // lblBVa
            // 
            resources.ApplyResources(this.lblBVa, "lblBVa");
            this.lblBVa.Name = "lblBVa";
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picBattery
            // 
            resources.ApplyResources(this.picBattery, "picBattery");
            this.picBattery.Name = "picBattery";
            // 
            // picLittSat
            // 
            resources.ApplyResources(this.picLittSat, "picLittSat");
            this.picLittSat.Name = "picLittSat";
            this.picLittSat.Click += new System.EventHandler(this.picLittSat_Click);
            // 
            // lblSate
            // 
            resources.ApplyResources(this.lblSate, "lblSate");
            this.lblSate.Name = "lblSate";
            // 
            // picLyr
            // 
            resources.ApplyResources(this.picLyr, "picLyr");
            this.picLyr.Name = "picLyr";
            this.picLyr.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picLyr_MouseDown);
            this.picLyr.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picLyr_MouseUp);
            // 
            // picHand
            // 
            resources.ApplyResources(this.picHand, "picHand");
            this.picHand.Name = "picHand";
            this.picHand.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picHand_MouseDown);
            this.picHand.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picHand_MouseUp);
            // 
            // ctmOpr
            // 
            this.ctmOpr.MenuItems.Add(this.menuItem_ZoomIn);
            this.ctmOpr.MenuItems.Add(this.menuItem_ZoomOut);
            this.ctmOpr.MenuItems.Add(this.menuItem_Pan);
            this.ctmOpr.MenuItems.Add(this.menuItem_All);
            this.ctmOpr.MenuItems.Add(this.menuItem_Select);
            this.ctmOpr.MenuItems.Add(this.menuItem_Delet);
            // 
            // menuItem_ZoomIn
            // 
            resources.ApplyResources(this.menuItem_ZoomIn, "menuItem_ZoomIn");
            // 
            // menuItem_ZoomOut
            // 
            resources.ApplyResources(this.menuItem_ZoomOut, "menuItem_ZoomOut");
            // 
            // menuItem_Pan
            // 
            resources.ApplyResources(this.menuItem_Pan, "menuItem_Pan");
            // 
            // menuItem_All
            // 
            resources.ApplyResources(this.menuItem_All, "menuItem_All");
            // 
            // menuItem_Select
            // 
            resources.ApplyResources(this.menuItem_Select, "menuItem_Select");
            // 
            // menuItem_Delet
            // 
            resources.ApplyResources(this.menuItem_Delet, "menuItem_Delet");
            // 
            // menuQuerySegment
            // 
            resources.ApplyResources(this.menuQuerySegment, "menuQuerySegment");
            this.menuQuerySegment.Click += new System.EventHandler(this.menuQuerySegment_Click);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.ContextMenu = this.contextMenu_Menu;
            this.btnStart.Name = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // contextMenu_Menu
            // 
            this.contextMenu_Menu.MenuItems.Add(this.menuCalc);
            this.contextMenu_Menu.MenuItems.Add(this.menuItem1);
            this.contextMenu_Menu.MenuItems.Add(this.menuDetails);
            this.contextMenu_Menu.MenuItems.Add(this.menuPJ);
            this.contextMenu_Menu.MenuItems.Add(this.menuShare);
            this.contextMenu_Menu.MenuItems.Add(this.menuItem2);
            this.contextMenu_Menu.MenuItems.Add(this.menuSetup);
            this.contextMenu_Menu.MenuItems.Add(this.menuGPRS);
            this.contextMenu_Menu.MenuItems.Add(this.menuTool);
            this.contextMenu_Menu.MenuItems.Add(this.menuItem3);
            this.contextMenu_Menu.MenuItems.Add(this.menuGoal);
            this.contextMenu_Menu.MenuItems.Add(this.menuItemLineStake);
            this.contextMenu_Menu.MenuItems.Add(this.menuItem4);
            this.contextMenu_Menu.MenuItems.Add(this.menuCoorSwitch);
            this.contextMenu_Menu.MenuItems.Add(this.menu_Coord);
            this.contextMenu_Menu.MenuItems.Add(this.menu_Demo);
            this.contextMenu_Menu.MenuItems.Add(this.menu_back);
            this.contextMenu_Menu.MenuItems.Add(this.menu_CaptureScreen);
            // 
            // menuCalc
            // 
            resources.ApplyResources(this.menuCalc, "menuCalc");
            this.menuCalc.MenuItems.Add(this.menuItem_Temp);
            this.menuCalc.MenuItems.Add(this.menuItem_SltObjs);
            this.menuCalc.Click += new System.EventHandler(this.menuCalc_Click);
            // 
            // menuItem_Temp
            // 
            resources.ApplyResources(this.menuItem_Temp, "menuItem_Temp");
            this.menuItem_Temp.Click += new System.EventHandler(this.menuItem_Temp_Click);
            // 
            // menuItem_SltObjs
            // 
            resources.ApplyResources(this.menuItem_SltObjs, "menuItem_SltObjs");
            this.menuItem_SltObjs.Click += new System.EventHandler(this.menuItem_SltObjs_Click);
            // 
            // menuItem1
            // 
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuDetails
            // 
            resources.ApplyResources(this.menuDetails, "menuDetails");
            this.menuDetails.Click += new System.EventHandler(this.menuDetails_Click);
            // 
            // menuPJ
            // 
            resources.ApplyResources(this.menuPJ, "menuPJ");
            this.menuPJ.MenuItems.Add(this.menu_PtsDis);
            this.menuPJ.MenuItems.Add(this.menu_PtsAng);
            this.menuPJ.MenuItems.Add(this.menu_PtDisAng);
            this.menuPJ.MenuItems.Add(this.menu_PtsDisSpan);
            // 
            // menu_PtsDis
            // 
            resources.ApplyResources(this.menu_PtsDis, "menu_PtsDis");
            this.menu_PtsDis.Click += new System.EventHandler(this.menu_PtsDis_Click);
            // 
            // menu_PtsAng
            // 
            resources.ApplyResources(this.menu_PtsAng, "menu_PtsAng");
            this.menu_PtsAng.Click += new System.EventHandler(this.menu_PtsAng_Click);
            // 
            // menu_PtDisAng
            // 
            resources.ApplyResources(this.menu_PtDisAng, "menu_PtDisAng");
            this.menu_PtDisAng.Click += new System.EventHandler(this.menu_PtDisAng_Click_1);
            // 
            // menu_PtsDisSpan
            // 
            resources.ApplyResources(this.menu_PtsDisSpan, "menu_PtsDisSpan");
            this.menu_PtsDisSpan.Click += new System.EventHandler(this.menu_PtsDisSpan_Click);
            // 
            // menuShare
            // 
            resources.ApplyResources(this.menuShare, "menuShare");
            this.menuShare.Click += new System.EventHandler(this.menuShare_Click);
            // 
            // menuItem2
            // 
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuSetup
            // 
            resources.ApplyResources(this.menuSetup, "menuSetup");
            this.menuSetup.Click += new System.EventHandler(this.menuSetup_Click);
            // 
            // menuGPRS
            // 
            resources.ApplyResources(this.menuGPRS, "menuGPRS");
            this.menuGPRS.Click += new System.EventHandler(this.menuGPRS_Click);
            // 
            // menuTool
            // 
            resources.ApplyResources(this.menuTool, "menuTool");
            this.menuTool.Click += new System.EventHandler(this.menuTool_Click);
            // 
            // menuItem3
            // 
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // menuGoal
            // 
            resources.ApplyResources(this.menuGoal, "menuGoal");
            this.menuGoal.Click += new System.EventHandler(this.menuGoal_Click);
            // 
            // menuItemLineStake
            // 
            resources.ApplyResources(this.menuItemLineStake, "menuItemLineStake");
            this.menuItemLineStake.Click += new System.EventHandler(this.menuItemLineStake_Click);
            // 
            // menuItem4
            // 
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // menuCoorSwitch
            // 
            resources.ApplyResources(this.menuCoorSwitch, "menuCoorSwitch");
            this.menuCoorSwitch.Click += new System.EventHandler(this.menuCoorSwitch_Click);
            // 
            // menu_Coord
            // 
            resources.ApplyResources(this.menu_Coord, "menu_Coord");
            this.menu_Coord.Click += new System.EventHandler(this.menu_Coord_Click);
            // 
            // menu_Demo
            // 
            resources.ApplyResources(this.menu_Demo, "menu_Demo");
            this.menu_Demo.Click += new System.EventHandler(this.menu_Demo_Click);
            // 
            // menu_back
            // 
            resources.ApplyResources(this.menu_back, "menu_back");
            this.menu_back.Click += new System.EventHandler(this.menu_back_Click);
            // 
            // menu_CaptureScreen
            // 
            resources.ApplyResources(this.menu_CaptureScreen, "menu_CaptureScreen");
            this.menu_CaptureScreen.Click += new System.EventHandler(this.menu_CaptureScreen_Click);
            // 
            // picWork
            // 
            resources.ApplyResources(this.picWork, "picWork");
            this.picWork.BackColor = System.Drawing.Color.White;
            this.picWork.Name = "picWork";
            this.picWork.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picWork_MouseMove);
            this.picWork.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picWork_MouseDown);
            this.picWork.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picWork_MouseUp);
            // 
            // openFileDlg_Dam
            // 
            this.openFileDlg_Dam.FileName = "openFileDlg_Dam";
            resources.ApplyResources(this.openFileDlg_Dam, "openFileDlg_Dam");
            this.openFileDlg_Dam.FilterIndex = 0;
            // 
            // pic_Sol
            // 
            resources.ApplyResources(this.pic_Sol, "pic_Sol");
            this.pic_Sol.Name = "pic_Sol";
            // 
            // picZIn
            // 
            resources.ApplyResources(this.picZIn, "picZIn");
            this.picZIn.Name = "picZIn";
            this.picZIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picZIn_MouseDown);
            this.picZIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picZIn_MouseUp);
            // 
            // picZOut
            // 
            resources.ApplyResources(this.picZOut, "picZOut");
            this.picZOut.Name = "picZOut";
            this.picZOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picZOut_MouseDown);
            this.picZOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picZOut_MouseUp);
            // 
            // picPan
            // 
            resources.ApplyResources(this.picPan, "picPan");
            this.picPan.Name = "picPan";
            this.picPan.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPan_MouseDown);
            this.picPan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPan_MouseUp);
            // 
            // picAllScrn
            // 
            resources.ApplyResources(this.picAllScrn, "picAllScrn");
            this.picAllScrn.Name = "picAllScrn";
            this.picAllScrn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picAllScrn_MouseDown);
            this.picAllScrn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picAllScrn_MouseUp);
            // 
            // picCurrent
            // 
            resources.ApplyResources(this.picCurrent, "picCurrent");
            this.picCurrent.Name = "picCurrent";
            this.picCurrent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picCurrent_MouseDown);
            this.picCurrent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picCurrent_MouseUp);
            // 
            // picSelect
            // 
            resources.ApplyResources(this.picSelect, "picSelect");
            this.picSelect.Name = "picSelect";
            this.picSelect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSelect_MouseDown);
            this.picSelect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picSelect_MouseUp);
            // 
            // contextMenu_Select
            // 
            this.contextMenu_Select.MenuItems.Add(this.menuList);
            this.contextMenu_Select.MenuItems.Add(this.menuQuerySegment);
            this.contextMenu_Select.MenuItems.Add(this.menuDelete);
            this.contextMenu_Select.MenuItems.Add(this.menu_Goal);
            this.contextMenu_Select.MenuItems.Add(this.menu_GetNode);
            this.contextMenu_Select.MenuItems.Add(this.menu_Cancel);
            this.contextMenu_Select.MenuItems.Add(this.menu_AllCancel);
            this.contextMenu_Select.MenuItems.Add(this.menuItem_ExtentLine);
            // 
            // menuList
            // 
            resources.ApplyResources(this.menuList, "menuList");
            this.menuList.Click += new System.EventHandler(this.menuList_Click);
            // 
            // menuDelete
            // 
            resources.ApplyResources(this.menuDelete, "menuDelete");
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // menu_Goal
            // 
            resources.ApplyResources(this.menu_Goal, "menu_Goal");
            this.menu_Goal.Click += new System.EventHandler(this.menu_Goal_Click);
            // 
            // menu_GetNode
            // 
            resources.ApplyResources(this.menu_GetNode, "menu_GetNode");
            this.menu_GetNode.Click += new System.EventHandler(this.menu_GetNode_Click);
            // 
            // menu_Cancel
            // 
            resources.ApplyResources(this.menu_Cancel, "menu_Cancel");
            this.menu_Cancel.Click += new System.EventHandler(this.menu_Cancel_Click);
            // 
            // menu_AllCancel
            // 
            resources.ApplyResources(this.menu_AllCancel, "menu_AllCancel");
            // 
            // menuItem_ExtentLine
            // 
            resources.ApplyResources(this.menuItem_ExtentLine, "menuItem_ExtentLine");
            this.menuItem_ExtentLine.Click += new System.EventHandler(this.menuItem_ExtentLine_Click);
            // 
            // sfdDetails
            // 
            this.sfdDetails.FileName = "saveFileDialog1";
            resources.ApplyResources(this.sfdDetails, "sfdDetails");
            this.sfdDetails.FilterIndex = 0;
            // 
            // lblAge
            // 
            resources.ApplyResources(this.lblAge, "lblAge");
            this.lblAge.Name = "lblAge";
            // 
            // lblDelx
            // 
            resources.ApplyResources(this.lblDelx, "lblDelx");
            this.lblDelx.BackColor = System.Drawing.Color.White;
            this.lblDelx.Name = "lblDelx";
            // 
            // ofdGrid
            // 
            this.ofdGrid.FileName = "openFileDialog1";
            resources.ApplyResources(this.ofdGrid, "ofdGrid");
            this.ofdGrid.FilterIndex = 0;
            // 
            // panelTool
            // 
            resources.ApplyResources(this.panelTool, "panelTool");
            this.panelTool.BackColor = System.Drawing.Color.White;
            this.panelTool.Controls.Add(this.picHand);
            this.panelTool.Controls.Add(this.picZIn);
            this.panelTool.Controls.Add(this.picZOut);
            this.panelTool.Controls.Add(this.picPan);
            this.panelTool.Controls.Add(this.picAllScrn);
            this.panelTool.Controls.Add(this.picCurrent);
            this.panelTool.Controls.Add(this.picSelect);
            this.panelTool.Controls.Add(this.picLyr);
            this.panelTool.Name = "panelTool";
            // 
            // lblHdop
            // 
            resources.ApplyResources(this.lblHdop, "lblHdop");
            this.lblHdop.Name = "lblHdop";
            // 
            // lblDely
            // 
            resources.ApplyResources(this.lblDely, "lblDely");
            this.lblDely.Name = "lblDely";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblDis
            // 
            resources.ApplyResources(this.lblDis, "lblDis");
            this.lblDis.Name = "lblDis";
            // 
            // txtSplitUp
            // 
            resources.ApplyResources(this.txtSplitUp, "txtSplitUp");
            this.txtSplitUp.BackColor = System.Drawing.Color.Gray;
            this.txtSplitUp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplitUp.Name = "txtSplitUp";
            // 
            // txtSplitDn
            // 
            resources.ApplyResources(this.txtSplitDn, "txtSplitDn");
            this.txtSplitDn.BackColor = System.Drawing.Color.Gray;
            this.txtSplitDn.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplitDn.Name = "txtSplitDn";
            // 
            // txtSplitLeft
            // 
            resources.ApplyResources(this.txtSplitLeft, "txtSplitLeft");
            this.txtSplitLeft.BackColor = System.Drawing.Color.Gray;
            this.txtSplitLeft.Name = "txtSplitLeft";
            // 
            // txtSplitRight
            // 
            resources.ApplyResources(this.txtSplitRight, "txtSplitRight");
            this.txtSplitRight.BackColor = System.Drawing.Color.Gray;
            this.txtSplitRight.Name = "txtSplitRight";
            // 
            // ofdVector
            // 
            this.ofdVector.FileName = "openFileDialog1";
            resources.ApplyResources(this.ofdVector, "ofdVector");
            this.ofdVector.FilterIndex = 0;
            // 
            // ofdReadVector
            // 
            this.ofdReadVector.FileName = "openFileDialog1";
            resources.ApplyResources(this.ofdReadVector, "ofdReadVector");
            this.ofdReadVector.FilterIndex = 0;
            // 
            // picCross
            // 
            resources.ApplyResources(this.picCross, "picCross");
            this.picCross.Name = "picCross";
            this.picCross.Click += new System.EventHandler(this.picCross_Click);
            // 
            // picAuto
            // 
            resources.ApplyResources(this.picAuto, "picAuto");
            this.picAuto.Name = "picAuto";
            this.picAuto.Click += new System.EventHandler(this.picAuto_Click);
            this.picAuto.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picAuto_MouseDown);
            // 
            // picSmooth
            // 
            resources.ApplyResources(this.picSmooth, "picSmooth");
            this.picSmooth.Name = "picSmooth";
            this.picSmooth.Click += new System.EventHandler(this.picSmooth_Click);
            this.picSmooth.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picSmooth_MouseDown);
            // 
            // picAdd
            // 
            resources.ApplyResources(this.picAdd, "picAdd");
            this.picAdd.Name = "picAdd";
            this.picAdd.Click += new System.EventHandler(this.picAdd_Click);
            this.picAdd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picAdd_MouseDown);
            // 
            // picRec
            // 
            resources.ApplyResources(this.picRec, "picRec");
            this.picRec.Name = "picRec";
            this.picRec.Click += new System.EventHandler(this.picRec_Click);
            this.picRec.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picRec_MouseDown);
            // 
            // picUndo
            // 
            resources.ApplyResources(this.picUndo, "picUndo");
            this.picUndo.Name = "picUndo";
            this.picUndo.Click += new System.EventHandler(this.picUndo_Click);
            this.picUndo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picUndo_MouseDown);
            // 
            // picClear
            // 
            resources.ApplyResources(this.picClear, "picClear");
            this.picClear.Name = "picClear";
            this.picClear.Click += new System.EventHandler(this.picClear_Click);
            this.picClear.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picClear_MouseDown);
            // 
            // lb_Info
            // 
            resources.ApplyResources(this.lb_Info, "lb_Info");
            this.lb_Info.BackColor = System.Drawing.Color.White;
            this.lb_Info.Name = "lb_Info";
            // 
            // btnSltRec
            // 
            resources.ApplyResources(this.btnSltRec, "btnSltRec");
            this.btnSltRec.Name = "btnSltRec";
            this.btnSltRec.Click += new System.EventHandler(this.btnSltRec_Click);
            // 
            // FrmDiffWork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.btnSltRec);
            this.Controls.Add(this.lblDis);
            this.Controls.Add(this.picAdd);
            this.Controls.Add(this.lblDely);
            this.Controls.Add(this.picSmooth);
            this.Controls.Add(this.lblDelx);
            this.Controls.Add(this.picAuto);
            this.Controls.Add(this.picClear);
            this.Controls.Add(this.picUndo);
            this.Controls.Add(this.picRec);
            this.Controls.Add(this.picCross);
            this.Controls.Add(this.lblAge);
            this.Controls.Add(this.txtSplitRight);
            this.Controls.Add(this.txtSplitLeft);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblHdop);
            this.Controls.Add(this.panelTool);
            this.Controls.Add(this.lblHVa);
            this.Controls.Add(this.lblLVa);
            this.Controls.Add(this.lblBVa);
            this.Controls.Add(this.pic_Sol);
            this.Controls.Add(this.picLittSat);
            this.Controls.Add(this.lblSate);
            this.Controls.Add(this.picBattery);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picWork);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.txtSplitDn);
            this.Controls.Add(this.txtSplitUp);
            this.Controls.Add(this.btnMenu);
            this.Controls.Add(this.lb_Info);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDiffWork";
            this.Load += new System.EventHandler(this.FrmDiffWork_Load);
            this.panelTool.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
