/*
 * Drives the work screen the way a user does, using reflection to call its click and mouse
 * handlers directly. OpenWork builds a project on disk with a one-feature dictionary, a
 * three-point Well layer and a backup database that mirrors it. Each test then works through the
 * selection, feature table, layer manager or dictionary dialogs. A ModalCloser answers the message
 * boxes and dialogs those handlers open: its Yes text says which prompt to accept, and its Answer
 * callback acts inside each dialog. Every test ends with Close, which resets the shared CGbParas
 * state the next test would otherwise inherit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QSurvey.Properties;
using Xunit;
using ZenroLor;

namespace QSurvey.Tests
{
	/// <summary>
	/// Selecting features on the work screen, the feature table, the layer manager and the feature
	/// dictionary, each reached from the work screen as a user reaches it.
	/// </summary>
	public class FeatureTests : FreshStart
	{
		/// <summary>
		/// Feature template with two format slots, {0} and {1}. OpenWork fills each slot with one
		/// Attribute element, Name and then Depth.
		/// </summary>
		const string Dictionary = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Dictionary><FeatureCollection><Version>1.0</Version>"
			+ "<Feature><Id>1</Id><Name>Well</Name><Notes /><Type>Pot</Type><Sign>Arial,65,12,255,0,0</Sign><MarkOne /><MarkTwo /><EMARK />"
			+ "<AttributeCollection>{0}{1}</AttributeCollection></Feature></FeatureCollection></Dictionary>";
		const string Attribute = "<Attribute><AttName>{0}</AttName><AttType>Text</AttType><AttDefault /><AttStep /><AttLength>20</AttLength>"
			+ "<AttPrecision /><AttReserve /><AttView>True</AttView><AttEdit>True</AttEdit></Attribute>";
		/// <summary>
		/// Latitude and longitude pairs in degrees, one pair per well, W1 to W3 in order.
		/// </summary>
		static readonly double[] Wells = { 30.5, 114.5, 30.501, 114.501, 30.502, 114.5 };

		/// <summary>
		/// The work screen with a new project in a folder of its own, whose dictionary has the point
		/// feature Well (Name, Depth), and a Well layer holding W1, W2 and W3 (Wells, in degrees), as
		/// recording leaves it, mirrored in an open backup database (nothing here opens it: its
		/// name is hidden). The map shows all.
		/// </summary>
		static FrmDiffWork OpenWork()
		{
			// The main form is constructed before the CGbParas paths below are set, so those
			// assignments override anything it sets.
			new FrmMainForm();
			// The trailing separator matters: later paths are built by appending to prj directly,
			// as in prj + "back.db".
			string prj = Path.Combine(PtyDevice.TempDir(), "Prj") + Path.DirectorySeparatorChar;
			CGbParas.m_workPath = prj;
			// Keeps the file name m_damPath already holds but moves it under the project's
			// Coordinate folder.
			CGbParas.m_damPath = Path.Combine(prj + "Coordinate", Path.GetFileName(CGbParas.m_damPath));
			CGbParas.m_dicPath = prj + "Dictionary.xml";
			CGbParas.m_VectorLayer.Clear();
			Directory.CreateDirectory(prj);
			File.WriteAllText(CGbParas.m_dicPath, string.Format(Dictionary, string.Format(Attribute, "Name"), string.Format(Attribute, "Depth")));
			FrmDiffWork work = new FrmDiffWork();
			// The form is shown and its messages pumped before the new-project handler runs on it.
			work.m_RealDiff = true;
			work.Show();
			Application.DoEvents();
			Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);

			VectorLayer layer = new VectorLayer();
			List<string> names = new List<string> { "Name", "Depth" };
			List<FieldType> types = new List<FieldType> { FieldType.Text, FieldType.Text };
			// The layer is created with the same two text fields as the dictionary, each 20
			// characters long.
			layer.CreateFile(prj + "专题图层/Well", ZenroLor.ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(), names, types, new List<int> { 20, 20 });
			work.BackDBManager.OpenDB(prj + "back.db");
			work.BackDBManager.CreateTable("Well", types.ToArray(), names.ToArray());
			// All three adds go inside one transaction, closed at EndTransaction.
			layer.StartTransaction();
			for (int i = 0; i < Wells.Length; i += 2)
			{
				// Degrees are converted to radians, and each point gets a height of 20.
				XPoint p = new XPoint(Wells[i] * Math.PI / 180, Wells[i + 1] * Math.PI / 180, 20f);
				// With i = 0, 2, 4 this gives Name W1, W2, W3 and Depth "1", "3", "5". The same
				// values go to both the layer and the mirror table.
				List<string> values = new List<string> { "W" + (i / 2 + 1), (i + 1).ToString() };
				XGPSInfo gps = new XGPSInfo(0.8f, 4, 1, 1.8f, 20261213, 120000);
				layer.AddEntity(p, gps, values);
				work.BackDBManager.InsertRow("Well", values.ToArray(), p, gps, types.ToArray());
			}
			layer.EndTransaction();
			layer.Visiable = layer.Editable = true;
			CGbParas.m_VectorLayer.Add(layer);
			// Fits the whole map, which sets the conversion parameters that At reads.
			Reflect.Call(work, "picAllScrn_MouseUp", work, Mouse(Point.Empty));
			return work;
		}

		static MouseEventArgs Mouse(Point at)
		{
			return new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
		}

		/// <summary>Where well n (1, 2, 3) is on the map.</summary>
		static Point At(int n)
		{
			// Well n reads pair n - 1: n = 2 takes Wells[2] and Wells[3], that is 30.501 and
			// 114.501, converted to radians. The result is valid only after the map view is set.
			return VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, Wells[2 * n - 2] * Math.PI / 180, Wells[2 * n - 1] * Math.PI / 180);
		}

		/// <summary>
		/// The pen pressed at down and lifted at up in select mode. The selection menu it opens is
		/// closed a second later (its loop answers no timer, so the close comes from a thread).
		/// </summary>
		static void Pen(FrmDiffWork work, Point down, Point up)
		{
			ContextMenu menu = Reflect.Get<ContextMenu>(work, "contextMenu_Select");
			// The timer fires once, 1000 ms after creation. BeginInvoke hands the Hide call to the
			// UI thread, where the menu's loop is running. The using block disposes the timer once
			// MouseUp returns.
			using (new System.Threading.Timer(delegate { work.BeginInvoke((MethodInvoker)delegate { Reflect.Call(menu, "Hide"); }); }, null, 1000, System.Threading.Timeout.Infinite))
			{
				Reflect.Call(work, "picWork_MouseDown", work, Mouse(down));
				Reflect.Call(work, "picWork_MouseUp", work, Mouse(up));
			}
		}

		static IList Selected(FrmDiffWork work)
		{
			// The work screen's list of current selections, read through reflection.
			return Reflect.Get<IList>(work, "SelectInfo");
		}

		static List<string> Mirror(string column)
		{
			List<string> names = new List<string>();
			// Opens its own connection to back.db, separate from the form's BackDBManager.
			using (SQLiteConnection con = new SQLiteConnection { ConnectionString = "Data Source=" + CGbParas.m_workPath + "back.db" })
			{
				con.Open();
				// Ordering by ID returns rows in insertion order, which is why expected lists read
				// W1, W2, W3.
				using (SQLiteCommand cmd = new SQLiteCommand("select " + column + " from 'Well' order by ID", con))
				using (SQLiteDataReader reader = cmd.ExecuteReader())
					while (reader.Read())
						names.Add(reader.GetValue(0).ToString());
			}
			return names;
		}

		/// <summary>
		/// Closes the backup database and clears the shared layers and current feature first. Then
		/// it arms Yes for the exit prompt, so the close click goes through.
		/// </summary>
		static void Close(ModalCloser closer, FrmDiffWork work)
		{
			work.BackDBManager.CloseDB();
			CGbParas.m_VectorLayer.Clear();
			FrmDiffWork.currentFeature = string.Empty;
			closer.Yes = Resources.DiffWork_Exit;
			Reflect.Click(work, "picClose_Click");
			MessageBoxes.Settle();
		}

		[Fact]
		public void FeaturesAreSelectedByTapAndRectangleDeselectedAndDeleted()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				VectorLayer wells = CGbParas.m_VectorLayer[0];
				// Puts the screen in select mode, so pen events select features.
				Reflect.Call(work, "picSelect_MouseUp", work, Mouse(Point.Empty));

				Pen(work, At(2), At(2));
				Assert.Equal(1, Selected(work).Count);
				// A tap on W2 records entity index 1, the second well inserted.
				Assert.Equal(1, Reflect.Get<int>(Selected(work)[0], "selectNum"));
				Reflect.Click(work, "menu_Cancel_Click");
				Assert.Empty(Selected(work));

				Point a = At(1), c = At(3);
				// The rectangle spans from the smallest X and Y of W1 and W3 to the largest X of
				// W1 and W2 and the largest Y of W1 and W3. A 20 pixel margin on every side
				// encloses all three wells.
				Pen(work, new Point(Math.Min(a.X, c.X) - 20, Math.Min(a.Y, c.Y) - 20), new Point(Math.Max(a.X, At(2).X) + 20, Math.Max(a.Y, c.Y) + 20));
				Assert.Equal(3, Selected(work).Count);
				// Clearing every selection asks first; only this Yes lets it proceed.
				closer.Yes = Resources.DiffWork_CleanBuj;
				Reflect.Click(work, "menu_AllCancel_Click");
				Assert.Empty(Selected(work));

				// Deleting the tapped W2 takes it out of the layer and the mirror, after a Yes.
				Pen(work, At(2), At(2));
				// The first delete comes before Yes is set to the delete prompt, so W2 stays
				// selected and stays in the layer.
				Reflect.Click(work, "menuDelete_Click");
				Assert.Equal(1, Selected(work).Count);
				Assert.NotNull(wells.GetCoord(1));
				closer.Yes = Resources.DiffWork_SureDel_TEXT;
				Reflect.Click(work, "menuDelete_Click");
				Assert.Empty(Selected(work));
				// Only entity 1 is removed; entity 0 (W1) keeps its coordinate.
				Assert.Null(wells.GetCoord(1));
				Assert.NotNull(wells.GetCoord(0));
				Assert.Equal(new[] { "W1", "W3" }, Mirror("Name"));
				Assert.Contains(closer.Seen, s => s.EndsWith(Resources.DiffWork_SureDel_TEXT));
				Close(closer, work);
			}
		}

		[Fact]
		public void FeatureTableEditsTheSelectedFeaturesAttributesAndQueuesItForRemeasuring()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				VectorLayer wells = CGbParas.m_VectorLayer[0];
				Reflect.Call(work, "picSelect_MouseUp", work, Mouse(Point.Empty));
				// Selects W3 alone, so the feature table opens on that one row.
				Pen(work, At(3), At(3));
				bool lastShows = false;

				// Returning true tells the closer this dialog is handled here. BeginInvoke defers
				// each action until the dialog's own loop is running.
				closer.Answer = f =>
				{
					if (f is FrmDwList)
						f.BeginInvoke((MethodInvoker)delegate
						{
							ListView rows = Reflect.Get<ListView>(f, "lstRecDw");
							Assert.Equal("W3", rows.Items[0].Text);
							Reflect.Click(f, "btnUpdateAtt_Click");
							rows.Items[0].Focused = true;
							// The row is focused first, because the coordinate update acts on the
							// focused row.
							Reflect.Click(f, "btnUpdateCoord_Click");
						});
					else if (f is FrmModifyAtt)
						f.BeginInvoke((MethodInvoker)delegate
						{
							// The value boxes are Txt0, Txt1, ... beside their labels txt0, txt1, ...
							Panel panel = Reflect.Get<Panel>(f, "panControl");
							// Txt1 is the second value box, the Depth attribute, so W3's Depth
							// becomes 9.5.
							panel.Controls.Cast<Control>().First(c => c.Name == "Txt1").Text = "9.5";
							Control last = panel.Controls.Cast<Control>().Last(c => c.Name.StartsWith("Txt"));
							// Records whether the last value box lies within the panel's visible
							// height.
							lastShows = last.Bottom <= panel.ClientSize.Height;
							Reflect.Click(f, "picOK_Click");
						});
					else
						return false;
					return true;
				};
				try
				{
					Reflect.Click(work, "menuList_Click");
					// Entity 2 is W3; its first two properties are now Name W3 and Depth 9.5.
					Assert.Equal(new[] { "W3", "9.5" }, wells.GetPropertyFormID(2, false).Take(2));
					// The mirror shows the same edit: Depths 1 and 3 are untouched and W3's 5
					// became 9.5.
					Assert.Equal(new[] { "1", "3", "9.5" }, Mirror("Depth"));
					// Pressing update coordinates queued W3 for remeasuring as a point feature of
					// Well.
					Assert.Equal(UpdateCoordType.Point, CGbParas.m_updateType);
					Assert.Equal("Well", FrmDiffWork.currentFeature);
					Assert.Equal(1, closer.Saw("FrmModifyAtt"));
					Assert.True(lastShows);

					// The feature tree (which nothing opens) shows the selected feature's attributes.
					FrmSltDwData details = new FrmSltDwData(ref work) { fmLayer = 1, sltIndex = 0 };
					details.Show();
					TreeView tree = Reflect.Get<TreeView>(details, "treeDwData");
					tree.Nodes[0].Expand();
					tree.Nodes[0].Nodes[1].Expand();
					tree.Nodes[0].Nodes[1].Nodes[1].Expand();
					Assert.Equal("9.5", tree.Nodes[0].Nodes[1].Nodes[1].Nodes[0].Text);
					details.Close();

					// Remeasured while the GIS server takes the data: the update packet names W3 (entity 2).
					byte[] sent = null;
					// The handler keeps the last packet raised, which the assertion below reads.
					CEventFm.UpGISData up = (type, bytes) => sent = bytes;
					CEventFm.upGisData += up;
					work.upGIS = FrmDiffWork.UpGIS.Dam;
					// The remeasured position, given in degrees and converted to radians.
					work.TempCoor.Add(new FrmDiffWork.tempCoor { tempB = 30.503 * Math.PI / 180, tempL = 114.5 * Math.PI / 180 });
					closer.Yes = Resources.DiffWork_UpDate_Coordinates;
					Reflect.Click(work, "picRec_Click");
					CEventFm.upGisData -= up;
					work.upGIS = FrmDiffWork.UpGIS.None;
					// Reads four bytes from offset 29 of the packet and expects entity index 2.
					Assert.Equal(2, BitConverter.ToInt32(sent, 29));
				}
				finally
				{
					// The update type is global, so it is reset even when an assertion fails.
					CGbParas.m_updateType = UpdateCoordType.None;
					closer.Answer = null;
					Close(closer, work);
				}
			}
		}

		[Fact]
		public void LayerManagerOpensOrdersHidesZoomsAndDeletesALayer()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				List<string> fields = null;
				// Swapped before each opening of the layer manager; the closer runs whichever
				// action is current.
				Action<FrmEditLayer> act = null;
				closer.Answer = f =>
				{
					if (f is FrmEditLayer)
						f.BeginInvoke((MethodInvoker)delegate { act((FrmEditLayer)f); });
					else if (f is FrmConnectPoint)
					{
						fields = Reflect.Get<ListBox>(f, "lstFields").Items.Cast<string>().ToList();
						f.Close();
					}
					else
						return false;
					return true;
				};
				MouseEventArgs tap = Mouse(Point.Empty);

				// Well moves above the GPS layer and is hidden; the point joiner lists its fields. A
				// layer the dictionary no longer names (Pipe) keeps its row and place.
				CGbParas.m_LyrStatus.Add(new CGbParas.LyrStatus { feaName = "Pipe", bVis = true });
				act = layers =>
				{
					Assert.Equal(new[] { "GPSPoint", "Well", "Pipe" }, layers.lstFeature.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
					// Row 1 is Well. Moving it up puts it first, and clicking columns 2 and 3
					// turns off its visibility and its editability.
					layers.lstFeature.Items[1].Focused = layers.lstFeature.Items[1].Selected = true;
					Reflect.Click(layers, "btnUp_Click");
					Reflect.Call(layers, "lstFeature_ColumnClick", layers, new ColumnClickEventArgs(2));
					Reflect.Call(layers, "lstFeature_ColumnClick", layers, new ColumnClickEventArgs(3));
					Reflect.Click(layers, "btnConnectPoint_Click");
					Reflect.Click(layers, "picOK_Click");
				};
				Reflect.Call(work, "picLyr_MouseUp", work, tap);
				Assert.Equal(new[] { "Well", "GPSPoint", "Pipe" }, CGbParas.m_LyrStatus.Select(s => s.feaName));
				Assert.False(CGbParas.m_LyrStatus[0].bVis);
				Assert.False(CGbParas.m_LyrStatus[0].bEdt);
				Assert.Equal(new[] { "Name", "Depth" }, fields);

				// Zoom to the layer: the map centres on it.
				CGbParas.m_dCenterX = CGbParas.m_dCenterY = 0;
				act = layers =>
				{
					layers.lstFeature.Items[0].Focused = layers.lstFeature.Items[0].Selected = true;
					Reflect.Click(layers, "btnAllLyr_Click");
				};
				Reflect.Call(work, "picLyr_MouseUp", work, tap);
				Assert.NotEqual(0.0, CGbParas.m_dCenterX);
				Assert.NotEqual(0.0, CGbParas.m_dCenterY);

				// Delete it, after a Yes; not while it is the layer being recorded, nor with the GPS
				// layer chosen after it; its files and photo entry go, another file's entry stays.
				closer.Yes = Resources.EditLayer_Remove + "Well" + Resources.EditLayer_Remove2;
				closer.YesTo.Add(Resources.EditLayer_Remove + "GPSPoint" + Resources.EditLayer_Remove2);
				int[] picks = { 0 };
				act = layers =>
				{
					foreach (int p in picks)
					{
						layers.lstFeature.Items[p].Focused = true;
						layers.lstFeature.Items[p].Selected = true;
					}
					Reflect.Click(layers, "btnDelete_Click");
					layers.Close();
				};
				// While Well is the layer being recorded, deletion is refused with RecFail and the
				// layer stays.
				FrmDiffWork.currentFeature = "Well";
				Reflect.Call(work, "picLyr_MouseUp", work, tap);
				Assert.Single(CGbParas.m_VectorLayer);
				Assert.Contains("MessageBoxForm: " + Resources.DiffWork_RecFail, closer.Seen);
				FrmDiffWork.currentFeature = string.Empty;
				// Picking the GPS layer together with Well also leaves Well in place.
				picks = new[] { 0, 1 };
				Reflect.Call(work, "picLyr_MouseUp", work, tap);
				Assert.Single(CGbParas.m_VectorLayer);
				picks = new[] { 0 };
				// An empty photo file and two photo entries. Deleting Well should remove only the
				// file and the entry that belong to Well.
				File.WriteAllText(CGbParas.m_workPath + "Well_1.jpg", "");
				CGbParas._addNewFiles.AddRange(new[] { "P_Well_1.jpg", "P_Road_1.jpg" });
				Reflect.Call(work, "picLyr_MouseUp", work, tap);
				Assert.Equal(new[] { "P_Road_1.jpg" }, CGbParas._addNewFiles);
				Assert.False(File.Exists(CGbParas.m_workPath + "Well_1.jpg"));
				CGbParas._addNewFiles.Clear();
				Assert.Empty(CGbParas.m_VectorLayer);
				// Five openings: ordering, zooming, and three deletion attempts.
				Assert.Equal(5, closer.Saw("FrmEditLayer"));
				closer.Answer = null;
				Close(closer, work);
			}
		}

		[Fact]
		public void DictionaryEditorAddsAltersAndDeletesAndTheNextCollectionReadsIt()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				// Counts attribute dialogs: the first names its attribute Width, the second Lanes.
				int feaDialogs = 0;
				closer.Answer = f =>
				{
					MethodInvoker act;
					if (f is FrmEditLayer)
						act = delegate
						{
							((FrmEditLayer)f).lstFeature.Items[1].Focused = ((FrmEditLayer)f).lstFeature.Items[1].Selected = true;
							Reflect.Click(f, "btnLayerInfo_Click");
							Reflect.Click(f, "picOK_Click");
						};
					else if (f is FrmDicMain)
						act = delegate
						{
							TreeView tree = Reflect.Get<TreeView>(f, "treeView1");
							// Adding a feature from node 0 opens FrmDicFea, answered below. The
							// new feature then appears at node 1.
							tree.SelectedNode = tree.Nodes[0];
							Reflect.Click(f, "button_AddEs_Click");
							tree.SelectedNode = tree.Nodes[1];
							Reflect.Click(f, "button_AddAtt_Click");
							Reflect.Click(f, "button_AddAtt_Click");
							tree.SelectedNode = tree.Nodes[1];
							Reflect.Click(f, "button_Alter_Click");
							FrmDicFea alter = Application.OpenForms.OfType<FrmDicFea>().Last();
							alter.txtFeaNote.Text = "asphalt";
							Reflect.Click(alter, "picOK_Click");
							tree.SelectedNode = tree.Nodes[1].Nodes[0];
							// Deletes the first attribute under node 1, Width. The Yes set below
							// accepts the prompt naming it.
							Reflect.Click(f, "button_Delete_Click");
							Reflect.Get<Button>(f, "button_Exit").PerformClick();
						};
					else if (f is FrmDicFea)
						act = delegate
						{
							// Once with an empty name, which the dialog refuses and stays.
							Reflect.Click(f, "picOK_Click");
							Reflect.Get<TextBox>(f, "txtFeaName").Text = "Road";
							Reflect.Get<RadioButton>(f, "radioButton2").Checked = true;
							Reflect.Click(f, "picOK_Click");
						};
					else if (f is FrmDicAtt)
						act = delegate
						{
							Reflect.Get<TextBox>(f, "textBox_AName").Text = ++feaDialogs == 1 ? "Width" : "Lanes";
							Reflect.Click(f, "btnOK_Click");
						};
					else
						return false;
					// Queued instead of run at once, so the action fires inside the dialog's modal
					// loop.
					f.BeginInvoke(act);
					return true;
				};
				closer.Yes = Resources.DicMainForm_RmvAtt + "Width" + Resources.DicMainForm_RmvFea2;
				Reflect.Call(work, "picLyr_MouseUp", work, Mouse(Point.Empty));
				closer.Answer = null;

				Assert.Contains("MessageBoxForm: " + Resources.Dic_WrongAttName, closer.Seen);
				// Single also proves the feature Road was added exactly once.
				CGbParas.FeaField road = CGbParas.FeaFieldAll.Single(fea => fea.m_feaName == "Road");
				Assert.Equal("asphalt", road.m_feaNote);
				Assert.Equal("Line", road.m_feaType);
				Assert.Equal(new[] { "Lanes" }, road.AttributeValue.Select(a => a.m_attName));
				// The new feature gets a layer status that is both visible and editable.
				Assert.Contains(CGbParas.m_LyrStatus, s => s.feaName == "Road" && s.bVis && s.bEdt);
				Assert.Contains("<Name>Road</Name>", File.ReadAllText(CGbParas.m_dicPath));
				Close(closer, work);
			}
		}
	}
}
