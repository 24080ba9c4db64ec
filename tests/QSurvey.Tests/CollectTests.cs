using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// FrmDiffWork's collection jobs from the program's start: temp points, recording features with
	/// their attributes, auto-record, digitising, shared vertices, detail points, length and area.
	/// </summary>
	public class CollectTests : FreshStart
	{
		/// <summary>
		/// The work screen as the launcher opens it, on a new project of its own folder (with its
		/// own dictionary), the shared receiver (the built-in one, COM3 of the working folder) being
		/// the stand-in giving a differential position (HDOP 0.9) when withReceiver is true.
		/// </summary>
		sealed class Work : IDisposable
		{
			public readonly ModalCloser Closer = new ModalCloser();
			public readonly FrmDiffWork Screen;
			public readonly string Dir = PtyDevice.TempDir();
			readonly string cwd = Directory.GetCurrentDirectory();
			readonly StandIn receiver;
			readonly string coor = CoordSetCE.CoordSetCE.DamFolder;

			public Work(bool withReceiver, bool dictionary = false)
			{
				File.Delete(GpsOperate.SetPath);
				Directory.SetCurrentDirectory(Dir);
				if (withReceiver)
					receiver = new StandIn(Path.Combine(Dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --height 20 --dop 1.8,0.9,1.5 --interval 0.3");
				new FrmMainForm();
				// As at the program's start: no layers open, no offset point or update under way
				// (earlier tests' screens leave them).
				CGbParas.m_VectorLayer.Clear();
				CGbParas.m_pjSlt = 30;
				CGbParas.m_updateType = UpdateCoordType.None;
				// The project's coordinate system: UTM zone 50N, where the receiver stands.
				CGbParas.m_workPath = Path.Combine(Dir, "Prj") + Path.DirectorySeparatorChar;
				CGbParas.coorDirecty = CoordSetCE.CoordSetCE.DamFolder = Dir;
				File.WriteAllText(Path.Combine(Dir, "UTM50N.dam"), "A=6378137\nInvF=298.257223563\nProjModel=0\nL0=117\nFenDai=BuFenDai\nAdd=0\nbAdd=False\n"
					+ "K0=0.9996\nFalseE=500000\nFalseN=0\nNorth=True\nEath=True\n");
				CGbParas.m_damPath = Path.Combine(CGbParas.m_workPath + "Coordinate", "UTM50N.dam");
				CGbParas.m_dicPath = Path.Combine(Dir, "Dictionary.xml");
				if (dictionary) WriteDictionary();
				Screen = new FrmDiffWork();
				Screen.m_RealDiff = true;
				Screen.Show();
				Application.DoEvents();
				Reflect.Call(Screen, "menuFile_New_Click", Screen, EventArgs.Empty);
				Assert.Equal((byte)1, Reflect.Get<byte>(Screen, "fileNum"));
				if (withReceiver)
					Assert.True(PtyDevice.Wait(() => Reflect.Get<double>(Screen, "m_dB") > 0.5 && Reflect.Get<double>(Screen, "m_dX") != 0, 8000), "no position");
			}

			/// <summary>Answers the dialogs of the given types by calling the handler named for each.</summary>
			public void Answer(params string[] typeAndHandler)
			{
				Closer.Answer = f =>
				{
					int i = Array.IndexOf(typeAndHandler, f.GetType().Name);
					if (i < 0 || i % 2 == 1) return false;
					f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, typeAndHandler[i + 1]); });
					return true;
				};
			}

			public void Dispose()
			{
				Closer.Dispose();
				GpsOperate.Instance.CloseGPS();
				if (receiver != null) receiver.Dispose();
				Directory.SetCurrentDirectory(cwd);
				CGbParas.coorDirecty = CoordSetCE.CoordSetCE.DamFolder = coor;
			}
		}

		/// <summary>A second work screen on the same project, as after the program ended and started again.</summary>
		static FrmDiffWork Restart()
		{
			FrmDiffWork again = new FrmDiffWork();
			again.m_RealDiff = true;
			again.Show();
			Reflect.Call(again, "menuFile_New_Click", again, EventArgs.Empty);
			return again;
		}

		[Fact]
		public void TempPointsAreAddedAveragedUndoneClearedAndSurviveARestart()
		{
			using (Work w = new Work(true))
			{
				FrmDiffWork work = w.Screen;
				w.Answer("FrmSureAdd", "picOK_Click");
				Reflect.Click(work, "picAdd_Click");
				Reflect.Click(work, "picAdd_Click");
				Assert.Equal(2, w.Closer.Saw("FrmSureAdd"));
				Assert.Equal(2, work.TempCoor.Count);
				Assert.Equal(30.5, work.TempCoor[0].tempB * 180 / Math.PI, 6);
				Assert.Equal((byte)QUADATIA.CoordLib.SOLType.RTKInt, work.TempCoor[0].tempSolType);

				// The average of two fixes taken in FrmSmooth, confirmed in FrmSureAdd.
				w.Closer.Answer = f =>
				{
					if (f is FrmSureAdd) f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					else if (!(f is FrmSmooth)) return false;
					else if (Reflect.Get<Button>(f, "btnStart").Text == "Start" && Reflect.Get<Label>(f, "lblCount").Text == "0")
					{
						Reflect.Get<TextBox>(f, "txtNum").Text = "2";
						Reflect.Click(f, "btnStart_Click");
					}
					else if (Reflect.Get<Label>(f, "lblCount").Text == "2")
						f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					return true;
				};
				Reflect.Click(work, "picSmooth_Click");
				Assert.Equal(3, work.TempCoor.Count);
				Assert.Equal(work.TempCoor[0].tempX, work.TempCoor[2].tempX, 3);

				w.Closer.Yes = QSurvey.Properties.Resources.DiffWork_Undo;
				Reflect.Click(work, "picUndo_Click");
				Assert.Equal(2, work.TempCoor.Count);
				// A point added after the undo and undone in turn stays undone too.
				w.Answer("FrmSureAdd", "picOK_Click");
				Reflect.Click(work, "picAdd_Click");
				Reflect.Click(work, "picUndo_Click");
				Assert.Equal(2, work.TempCoor.Count);

				// The program ends with the points pending; they are there at the next start.
				work.Dispose();
				FrmDiffWork again = Restart();
				Assert.Equal(2, again.TempCoor.Count);
				Assert.Equal(work.TempCoor[1].tempB, again.TempCoor[1].tempB);
				Assert.Equal(work.TempCoor[1].tempX, again.TempCoor[1].tempX, 3);

				w.Closer.Yes = QSurvey.Properties.Resources.DiffWork_Clear;
				Reflect.Click(again, "picClear_Click");
				Assert.Empty(again.TempCoor);
				again.Dispose();
				Assert.Empty(Restart().TempCoor);
			}
		}

		/// <summary>
		/// The dictionary as its reader takes it: a point class Well (name, depth with a step, time,
		/// a rangefinder reading, a date) and a line class Road (name, an optional lane count).
		/// </summary>
		static void WriteDictionary()
		{
			CEditDicFile dic = new CEditDicFile(CGbParas.m_dicPath);
			dic.CreatDicFile();
			dic.WriteDicFile("Well", "", "Pot", "Arial,65,12,255,0,0", "", "");
			dic.WriteDicFile("Road", "", "Line", "0,1,0,0,255", "", "");
			dic.WriteAlterDictAtt(0, "Name", "Text", "", "", "20", "0", "", "True", "True");
			dic.WriteAlterDictAtt(0, "Depth", QSurvey.Properties.Resources.TableName_DOUB_TYPE, "1.5", "0.5", "10", "2", "", "True", "True");
			dic.WriteAlterDictAtt(0, "Time", QSurvey.Properties.Resources.TableName_TIME_TYPE, "", "", "10", "0", "", "True", "True");
			dic.WriteAlterDictAtt(0, "Range", "SIM卡", "", "", "200", "0", "", "True", "True");
			dic.WriteAlterDictAtt(0, "Checked", QSurvey.Properties.Resources.TableName_DATE_TYPE, "", "", "10", "0", "", "True", "True");
			dic.WriteAlterDictAtt(1, "Name", "Text", "", "", "20", "0", "", "True", "True");
			dic.WriteAlterDictAtt(1, "Lanes", QSurvey.Properties.Resources.TableName_LONG_TYPE, "", "", "10", "0", "", "True", "True");
		}

		/// <summary>
		/// Records the temp points as the feature-th class of the dictionary: FrmEditFeature picks
		/// it, FrmEditAtt is filled by fill and confirmed; other answers the dialogs fill opens.
		/// The recording starts from the record button, or from the button named.
		/// </summary>
		static void Record(Work w, int feature, Action<Form> fill, Func<Form, bool> other = null, string button = "picRec_Click")
		{
			w.Closer.Answer = f =>
			{
				if (other != null && other(f)) { }
				else if (f is FrmSureAdd || f is FrmEditEasy)
				{
					if (f is FrmEditEasy) Reflect.Get<TextBox>(f, "txtValue").Text = "Well 1";
					f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
				}
				else if (f.Tag != null) { }
				else if (f is FrmEditFeature)
				{
					f.Tag = 1;
					foreach (ListViewItem item in Reflect.Get<ListView>(f, "lstFeature").Items)
						item.Selected = item.Index == feature;
					f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "btnAtt_Click"); });
				}
				else if (f is FrmEditAtt)
				{
					f.Tag = 1;
					f.BeginInvoke((MethodInvoker)delegate { fill(f); Reflect.Click(f, "picOK_Click"); });
				}
				else return false;
				return true;
			};
			Reflect.Click(w.Screen, button);
		}

		static Control Field(Form att, string name)
		{
			return Reflect.Get<Panel>(att, "panControl").Controls[name];
		}

		[Fact]
		public void ATempPointIsRecordedWithItsAttributesAndMirroredInTheDatabase()
		{
			using (Work w = new Work(true, true))
			{
				FrmDiffWork work = w.Screen;
				w.Answer("FrmSureAdd", "picOK_Click");
				Reflect.Click(work, "picAdd_Click");
				string date = null;
				// A point of Well: its name through the text editor, the depth's default, the GPS
				// time's button, a typed range.
				Record(w, 0, att =>
				{
					Reflect.Call(att, "txt_GotFocus", Field(att, "txt0"), EventArgs.Empty);
					Reflect.Click(att, "picEdit_Click");
					Reflect.Call(att, "btnTime_Click", Field(att, "btp2"), EventArgs.Empty);
					Field(att, "txt3").Text = "12.5";
					// A date change, as the handheld's picker reports it (Mono's raises no TextChanged), longer than the field.
					date = Field(att, "dtp4").Text;
					Reflect.Call(att, "dtp_TextChanged", Field(att, "dtp4"), EventArgs.Empty);
				});
				Assert.Equal(1, w.Closer.Saw("FrmEditEasy"));
				Assert.Empty(work.TempCoor);
				ZenroLor.VectorLayer well = CGbParas.m_VectorLayer.Single(l => l.LayerName == "Well");
				Assert.Equal(1, well.EntitesCounts);
				Assert.True(File.Exists(CGbParas.m_workPath + "专题图层/Well.vdb"));
				string[] values = well.GetPropertyFormID(0, false);
				Assert.Equal(new[] { "Well 1", "1.5", "12.5" }, new[] { values[0], values[1], values[3] });
				Assert.Matches(@"^\d+:\d+:\d+$", values[2]);
				Assert.Equal(date.Substring(0, 10), values[4]);
				// The point is mirrored in the project's SQLite database.
				using (System.Data.SQLite.SQLiteConnection db = new System.Data.SQLite.SQLiteConnection("Data Source=" + Reflect.Get<string>(work.BackDBManager, "_dbPath")))
				{
					db.Open();
					System.Data.SQLite.SQLiteCommand query = new System.Data.SQLite.SQLiteCommand(db);
					query.CommandText = "select Name from 'Well'";
					Assert.Equal("Well 1", query.ExecuteScalar());
				}
			}
		}

		[Fact]
		public void ClassesMadeInTheDictionaryEditorAreListedByNameRecordedAndDrawn()
		{
			using (Work w = new Work(true))
			{
				FrmDiffWork work = w.Screen;
				// The layer manager's dictionary editor: a point, a line and an area class, each with
				// an attribute of the editor's types (character, integer, decimal).
				string[] names = { "Well", "Road", "Field" };
				int fea = 0, att = 0;
				w.Closer.Answer = f =>
				{
					if (f.Tag != null) return true;
					f.Tag = 1;
					MethodInvoker act;
					if (f is FrmEditLayer)
						act = delegate { Reflect.Click(f, "btnLayerInfo_Click"); Reflect.Click(f, "picOK_Click"); };
					else if (f is FrmDicMain)
						act = delegate
						{
							TreeView tree = Reflect.Get<TreeView>(f, "treeView1");
							for (int i = 0; i < names.Length; i++)
							{
								Reflect.Click(f, "button_AddEs_Click");
								tree.SelectedNode = tree.Nodes[i];
								Reflect.Click(f, "button_AddAtt_Click");
							}
							Reflect.Get<Button>(f, "button_Exit").PerformClick();
						};
					else if (f is FrmDicFea)
						act = delegate
						{
							Reflect.Get<TextBox>(f, "txtFeaName").Text = names[fea];
							Reflect.Get<RadioButton>(f, "radioButton" + ++fea).Checked = true;
							Reflect.Click(f, "picOK_Click");
						};
					else if (f is FrmDicAtt)
						act = delegate
						{
							Reflect.Get<TextBox>(f, "textBox_AName").Text = "A" + att;
							Reflect.Get<ComboBox>(f, "cboType").SelectedIndex = att++;
							Reflect.Get<TextBox>(f, "textBox_Data").Text = "5";
							Reflect.Click(f, "btnOK_Click");
						};
					else return false;
					f.BeginInvoke(act);
					return true;
				};
				Reflect.Call(work, "picLyr_MouseUp", work, Tap(0, 0));

				// A point from the add button, a line and an area tapped on the map, each recorded
				// with a value typed into its attribute's box; the record dialog shows the names.
				string[] values = { "W1", "4", "2.5" };
				List<string> listed = null;
				bool typed = true;
				PictureBox map = Reflect.Get<PictureBox>(work, "picWork");
				int[][] taps = { new int[0], new[] { 40, 40, 190, 40 }, new[] { 60, 80, 170, 80, 115, 170 } };
				for (int k = 0; k < names.Length; k++)
				{
					w.Answer("FrmSureAdd", "picOK_Click");
					if (k == 0) Reflect.Click(work, "picAdd_Click");
					else Reflect.Call(work, "picHand_MouseUp", Reflect.Get<PictureBox>(work, "picHand"), Tap(1, 1));
					for (int i = 0; i < taps[k].Length; i += 2)
						Reflect.Call(work, "picWork_MouseUp", map, Tap(taps[k][i], taps[k][i + 1]));
					Record(w, k, f =>
					{
						Control box = Field(f, "txt0");
						typed &= box.Visible && box.Enabled;
						box.Text = values[k];
					}, f =>
					{
						if (f is FrmEditFeature && listed == null)
							listed = Reflect.Get<ListView>(f, "lstFeature").Items.Cast<ListViewItem>().Where(i => i.SubItems[1].Bounds.Width > 0).Select(i => i.SubItems[1].Text).ToList();
						return false;
					});
					Assert.Empty(work.TempCoor);
				}
				Assert.Equal(names, listed);
				Assert.Equal("5", CGbParas.FeaFieldAll.Single(c => c.m_feaName == "Field").AttributeValue[0].m_attDeafult);
				Assert.True(typed);
				ZenroLor.ShapeType[] shapes = { ZenroLor.ShapeType.Point, ZenroLor.ShapeType.PolyLine, ZenroLor.ShapeType.Polygon };
				for (int k = 0; k < names.Length; k++)
				{
					ZenroLor.VectorLayer layer = CGbParas.m_VectorLayer.Single(l => l.LayerName == names[k]);
					Assert.Equal(shapes[k], layer.ShapeType);
					Assert.Equal(new[] { values[k] }, layer.GetPropertyFormID(0, false));
				}

				// The map draws the three (the point's symbol throws there when its index is no
				// number), the line and the area's edge in their red.
				Reflect.Set(work, "m_bForceReDraw", true);
				work.myDraw();
				System.Drawing.Bitmap drawn = (System.Drawing.Bitmap)map.Image;
				Func<int, int, bool> red = (x, y) => Enumerable.Range(y - 1, 3).Any(v => drawn.GetPixel(x, v).R > 200 && drawn.GetPixel(x, v).G < 100);
				Assert.True(red(115, 40) && red(115, 80));
			}
		}

		[Fact]
		public void ARangefinderReadingFillsAnAttributeThroughTheBluetoothScreen()
		{
			string port = Path.Combine(PtyDevice.TempDir(), "BT");
			using (Work w = new Work(true, true))
			using (new StandIn(port, "stubs/rangefinder/rangefinder.py", "--model TruPulse360B --slope 125.4 --azimuth 47.5 --inclination 3.2 --interval 0.7"))
			{
				try
				{
					w.Answer("FrmSureAdd", "picOK_Click");
					Reflect.Click(w.Screen, "picAdd_Click");
					// The reading button of the range field opens the kept Bluetooth screen: the
					// instrument chosen, the port paired, its reading taken.
					Record(w, 0, att =>
					{
						Field(att, "txt0").Text = "W";
						Reflect.Call(att, "butBlueTooth_Click", Field(att, "but3"), EventArgs.Empty);
					}, f =>
					{
						QUADATIA.BlueToothCom.FrmBlueTooth bt = f as QUADATIA.BlueToothCom.FrmBlueTooth;
						if (f is QUADATIA.BlueToothCom.FrmBTMatch && f.Tag == null)
						{
							f.Tag = 1;
							Reflect.Get<ComboBox>(f, "cmbPort").Text = port;
							f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "btnConnect_Click"); });
						}
						else if (bt != null && f.Tag == null)
						{
							f.Tag = 1;
							Reflect.Get<ComboBox>(f, "cmbDataModel").SelectedIndex = 5;
							f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "btnMatchBT_Click"); });
						}
						else if (bt != null && (int)f.Tag == 1 && bt.GetTruPulse360BData.HVData.SDValue == 125.4f)
						{
							f.Tag = 2;
							f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
						}
						return f is QUADATIA.BlueToothCom.FrmBTMatch || bt != null;
					});
					string range = CGbParas.m_VectorLayer.Single(l => l.LayerName == "Well").GetPropertyFormID(0, false)[3];
					Assert.StartsWith(QSurvey.Properties.Resources.BlueTooth_TP360B_HD + "125.2", range);
					Assert.Contains(QSurvey.Properties.Resources.BlueTooth_TP360B_AZ + "47.5", range);
				}
				finally
				{
					Reflect.Get<System.IO.Ports.SerialPort>(FrmDiffWork.frmBlueTooth, "m_mySerialPort").Close();
					FrmDiffWork.frmBlueTooth.Dispose();
					FrmDiffWork.frmBlueTooth = null;
				}
			}
		}

		[Fact]
		public void AutoRecordTakesAPointEachStepOfTimeOrDistanceUntilStopped()
		{
			using (Work w = new Work(true))
			{
				FrmDiffWork work = w.Screen;
				string step = "1";
				bool distance = false;
				w.Closer.Answer = f =>
				{
					if (!(f is FrmAutoSet)) return false;
					Reflect.Get<RadioButton>(f, distance ? "rdoDis" : "rdoTime").Checked = true;
					Reflect.Get<TextBox>(f, "txtInter").Text = step;
					f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					return true;
				};
				// Every epoch (one second's step), no confirmation asked.
				Reflect.Click(work, "picAuto_Click");
				Assert.True(PtyDevice.Wait(() => work.TempCoor.Count >= 4, 5000));
				Reflect.Click(work, "picAuto_Click");
				int stopped = work.TempCoor.Count;
				PtyDevice.Wait(() => false, 1000);
				Assert.Equal(stopped, work.TempCoor.Count);
				Assert.Equal(0, w.Closer.Saw("FrmSureAdd"));

				// Every 10 m: the first point at once, then none while the receiver stands still.
				distance = true;
				step = "10";
				Reflect.Click(work, "picAuto_Click");
				Assert.Equal(stopped + 1, work.TempCoor.Count);
				PtyDevice.Wait(() => false, 1500);
				Assert.Equal(stopped + 1, work.TempCoor.Count);
				Reflect.Click(work, "picAuto_Click");
			}
		}

		static MouseEventArgs Tap(int x, int y)
		{
			return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
		}

		[Fact]
		public void PointsAreDigitisedByTappingTheMapAndCollectedInTwoCrossParts()
		{
			using (Work w = new Work(true, true))
			{
				FrmDiffWork work = w.Screen;
				PictureBox map = Reflect.Get<PictureBox>(work, "picWork");
				w.Answer("FrmSureAdd", "picOK_Click");
				Reflect.Call(work, "picHand_MouseUp", Reflect.Get<PictureBox>(work, "picHand"), Tap(1, 1));
				Assert.Equal(MyOperation.CollectByHand, work.m_CurrentOperation);
				Reflect.Call(work, "picWork_MouseUp", map, Tap(50, 60));
				Reflect.Call(work, "picWork_MouseUp", map, Tap(120, 60));
				Assert.Equal(2, work.TempCoor.Count);
				ZenroLor.PointD tapped = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, 120, 60);
				Assert.Equal(tapped.X, work.TempCoor[1].tempB);
				Assert.Equal(tapped.Y, work.TempCoor[1].tempL);
				Assert.Equal(1, work.TempCoor[1].tempCollectType);

				// The cross: the first part set aside, the second collected and recorded as a line
				// of Road, then the first part back in the temp points.
				w.Closer.Yes = QSurvey.Properties.Resources.DiffWork_SureCol_TEXT;
				Reflect.Click(work, "picCross_Click");
				Assert.Empty(work.TempCoor);
				Reflect.Call(work, "picWork_MouseUp", map, Tap(80, 100));
				Reflect.Call(work, "picWork_MouseUp", map, Tap(80, 20));
				w.Closer.YesTo.Add(QSurvey.Properties.Resources.DiffWork_SureUpl_TEXT);
				w.Closer.YesTo.Add(QSurvey.Properties.Resources.DiffWork_CrossFirst);
				// A lane count typed as words is not kept; the optional field stays empty.
				Record(w, 1, att => { Field(att, "txt0").Text = "Cross"; Field(att, "txt1").Text = "two"; }, null, "picCross_Click");
				Assert.Equal(1, CGbParas.m_VectorLayer.Single(l => l.LayerName == "Road").EntitesCounts);
				Assert.Equal("", CGbParas.m_VectorLayer.Single(l => l.LayerName == "Road").GetPropertyFormID(0, false)[1]);
				Assert.Equal(2, work.TempCoor.Count);
				Assert.Equal(tapped.X, work.TempCoor[1].tempB);
			}
		}

		/// <summary>
		/// A line of Road digitised at three taps, and an entity chosen as a tap in the selection
		/// mode leaves it (that tap's context menu is the selection's own job).
		/// </summary>
		static void SelectRecorded(Work w, string layer)
		{
			w.Screen.SelectInfo.Add(new FrmDiffWork.selectInfo { selectFea = layer, selectNum = 0, selectType = QSurvey.Security.AS(layer == "Well" ? "Q" : "R") });
			Reflect.Set(w.Screen, "m_sltInfoIndex", w.Screen.SelectInfo.Count - 1);
		}

		static void DigitiseRoad(Work w)
		{
			PictureBox map = Reflect.Get<PictureBox>(w.Screen, "picWork");
			w.Answer("FrmSureAdd", "picOK_Click");
			Reflect.Call(w.Screen, "picHand_MouseUp", Reflect.Get<PictureBox>(w.Screen, "picHand"), Tap(1, 1));
			foreach (System.Drawing.Point p in new[] { new System.Drawing.Point(50, 60), new System.Drawing.Point(120, 120), new System.Drawing.Point(190, 70) })
				Reflect.Call(w.Screen, "picWork_MouseUp", map, Tap(p.X, p.Y));
			Record(w, 1, att => Field(att, "txt0").Text = "R");
		}

		[Fact]
		public void ALineIsExtendedAndAPointSharedFromTheSelection()
		{
			using (Work w = new Work(true, true))
			{
				FrmDiffWork work = w.Screen;
				DigitiseRoad(w);
				ZenroLor.XLine road = (ZenroLor.XLine)CGbParas.m_VectorLayer.Single(l => l.LayerName == "Road").GetCoord(0);
				SelectRecorded(w, "Road");
				Reflect.Click(work, "menuItem_ExtentLine_Click");
				Assert.Equal(road.Parts[0].Points.Select(p => p.X), work.TempCoor.Select(t => t.tempB));
				// Extended by one more point and recorded again.
				w.Answer("FrmSureAdd", "picOK_Click");
				Reflect.Call(work, "picWork_MouseUp", Reflect.Get<PictureBox>(work, "picWork"), Tap(200, 150));
				Assert.Equal(4, work.TempCoor.Count);
				w.Closer.Yes = QSurvey.Properties.Resources.DiffWork_Clear;
				Reflect.Click(work, "picClear_Click");

				// A point of Well, shared: a tap near it in the shared mode takes its own position.
				Reflect.Click(work, "picAdd_Click");
				Record(w, 0, att => Field(att, "txt3").Text = "1");
				ZenroLor.XPoint well = (ZenroLor.XPoint)CGbParas.m_VectorLayer.Single(l => l.LayerName == "Well").GetCoord(0);
				work.SelectInfo.Clear();
				SelectRecorded(w, "Well");
				Reflect.Click(work, "menuShare_Click");
				Assert.Equal(MyOperation.CollectSamePts, work.m_CurrentOperation);
				System.Drawing.Point at = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, well.Coord.X, well.Coord.Y);
				Reflect.Call(work, "picWork_MouseUp", Reflect.Get<PictureBox>(work, "picWork"), Tap(at.X + 1, at.Y));
				Assert.Equal(well.Coord.X, work.TempCoor.Single().tempB);
				Assert.Equal(well.Coord.Y, work.TempCoor.Single().tempL);
			}
		}

		[Fact]
		public void LengthAndAreaOfTheTempPointsAndSegmentsOfASelectedLine()
		{
			using (Work w = new Work(true, true))
			{
				FrmDiffWork work = w.Screen;
				DigitiseRoad(w);
				PictureBox map = Reflect.Get<PictureBox>(work, "picWork");
				foreach (System.Drawing.Point p in new[] { new System.Drawing.Point(50, 60), new System.Drawing.Point(150, 60), new System.Drawing.Point(150, 160) })
					Reflect.Call(work, "picWork_MouseUp", map, Tap(p.X, p.Y));
				Reflect.Click(work, "menuCalc_Click");
				Assert.Equal(MyOperation.AdaptArea_Length, work.m_CurrentOperation);
				Reflect.Click(work, "menuItem_Temp_Click");
				List<FrmDiffWork.tempCoor> t = work.TempCoor;
				Func<int, int, double> d = (a, b) => Math.Sqrt(Math.Pow(t[a].tempX - t[b].tempX, 2) + Math.Pow(t[a].tempY - t[b].tempY, 2));
				string shown = QSurvey.Properties.Resources.DiffWork_Lenth + Math.Round(d(0, 1) + d(1, 2), 3) + QSurvey.Properties.Resources.UnitSet_meter;
				Assert.Contains(w.Closer.Seen, m => m.StartsWith("MessageBoxForm: " + shown) && m.Contains(QSurvey.Properties.Resources.DiffWork_Area + Math.Round(d(0, 1) * d(1, 2) / 2, 3) + QSurvey.Properties.Resources.DiffWork_Squr));

				// The selected line's segments in FrmQueryDistance.
				List<string> segments = null;
				w.Closer.Answer = f =>
				{
					if (!(f is FrmQueryDistance)) return false;
					segments = Reflect.Get<ListBox>(f, "lstSegment").Items.Cast<object>().Select(o => o.ToString()).ToList();
					f.Close();
					return true;
				};
				SelectRecorded(w, "Road");
				Reflect.Click(work, "menuQuerySegment_Click");
				ZenroLor.XLine road = (ZenroLor.XLine)CGbParas.m_VectorLayer.Single(l => l.LayerName == "Road").GetCoord(0);
				Assert.Equal(new[] { "1: 1-2", "1: 2-3" }, segments.Select(x => x.Substring(0, 6)));
				Assert.Equal(FrmDiffWork.GetPolylineLength(ref road, CGbParas.m_DatumPar, CGbParas.m_TempPar), segments.Sum(x => double.Parse(x.Substring(6))), 2);
			}
		}

		[Fact]
		public void DetailPointsGoToTheDetailFileBehindTheRegistration()
		{
			bool regite = CGbParas.regite;
			int regiteDay = CGbParas.regiteDay;
			using (Work w = new Work(true))
			{
				FrmDiffWork work = w.Screen;
				w.Closer.Answer = f =>
				{
					if (f.Tag != null) return false;
					f.Tag = 1;
					if (f is FrmDltFile)
					{
						Reflect.Get<TextBox>(f, "txtNew").Text = "D1";
						f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					}
					else if (f is FrmViewDtl)
					{
						Reflect.Get<TextBox>(f, "txtPtMark").Text = "fence";
						f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					}
					else return false;
					return true;
				};
				Reflect.Click(work, "menuDetails_Click");
				Assert.Equal(MyOperation.CollectDtlPts, work.m_CurrentOperation);
				Assert.True(File.Exists(CGbParas.m_dtlFile));
				string[] head = File.ReadAllLines(CGbParas.m_dtlFile);

				// Not registered: refused.
				Reflect.Click(work, "picAdd_Click");
				Assert.Contains("MessageBoxForm: " + QSurvey.Properties.Resources.DiffWork_SHOW_PleaseRegister, w.Closer.Seen);
				Assert.Equal(head.Length, File.ReadAllLines(CGbParas.m_dtlFile).Length);
				try
				{
					// A registered handheld: the point, named and noted in FrmViewDtl, is logged.
					CGbParas.regite = true;
					CGbParas.regiteDay = int.MaxValue;
					Reflect.Click(work, "picAdd_Click");
					string[] row = File.ReadAllLines(CGbParas.m_dtlFile).Last().Split('\t');
					Assert.Equal(head.Length + 1, File.ReadAllLines(CGbParas.m_dtlFile).Length);
					Assert.Equal("fence", row[8]);
					Assert.Equal(work.m_dtlLyr.m_dwDtl.Single().ptName, row[0]);
					Assert.Equal(QSurvey.Properties.Resources.STATUS_RTKInt, row[9]);
					Assert.Empty(work.TempCoor);
				}
				finally
				{
					CGbParas.regite = regite;
					CGbParas.regiteDay = regiteDay;
				}
			}
		}

		[Fact]
		public void WithNoPositionYetNothingIsAddedOrRecorded()
		{
			using (Work w = new Work(false, true))
			{
				FrmDiffWork work = w.Screen;
				CGbParas.m_solType = QUADATIA.CoordLib.SOLType.Init;
				w.Answer("FrmSureAdd", "picOK_Click");
				Reflect.Click(work, "picAdd_Click");
				Assert.Contains("MessageBoxForm: " + QSurvey.Properties.Resources.DiffWork_NoAdd, w.Closer.Seen);
				Assert.Empty(work.TempCoor);
				Assert.False(File.Exists(CGbParas.m_workPath + "Temp.dat"));
				Reflect.Click(work, "picRec_Click");
				Assert.Equal(0, w.Closer.Saw("FrmEditFeature"));
				Assert.Empty(CGbParas.m_VectorLayer);
			}
		}

		[Fact]
		public void AFixOutsideTheLimitsIsAddedOnlyWhenConfirmed()
		{
			using (Work w = new Work(true))
			{
				FrmDiffWork work = w.Screen;
				Assert.True(PtyDevice.Wait(() => Reflect.Get<float>(work, "m_hDop") > 0, 3000));
				CGbParas.sdata.m_useLimit = true;
				CGbParas.sdata.m_hdop = 0.5;
				w.Answer("FrmSureAdd", "picOK_Click");
				// Asked with No as the answer: not added.
				Reflect.Click(work, "picAdd_Click");
				Assert.Contains("MessageBoxForm: " + QSurvey.Properties.Resources.DiffWork_AddLimit, w.Closer.Seen);
				Assert.Empty(work.TempCoor);
				// Confirmed: added; within the limit nothing is asked.
				w.Closer.Yes = QSurvey.Properties.Resources.DiffWork_AddLimit;
				Reflect.Click(work, "picAdd_Click");
				Assert.Single(work.TempCoor);
				CGbParas.sdata.m_hdop = 2;
				w.Closer.Seen.Clear();
				Reflect.Click(work, "picAdd_Click");
				Assert.Equal(2, work.TempCoor.Count);
				Assert.DoesNotContain(w.Closer.Seen, m => m.Contains(QSurvey.Properties.Resources.DiffWork_AddLimit));
				CGbParas.sdata.m_useLimit = false;
			}
		}
	}
}
