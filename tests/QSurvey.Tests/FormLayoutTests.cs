using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>005's screens: each form's layout resources, and the detail-file editor.</summary>
	public class FormLayoutTests
	{
		/// <summary>
		/// Every form that calls ApplyResources finds its layout under its class name, and every
		/// control it places lies on the 240x320 screen.
		/// </summary>
		[Fact]
		public void EveryFormsLayoutLoadsAndFitsTheScreen()
		{
			var asm = typeof(FrmSelectSet).Assembly;
			string[] names = asm.GetManifestResourceNames()
				.Where(n => n.StartsWith("QSurvey.") && n.Contains(".Frm") && n.EndsWith(".resources"))
				.Select(n => n.Substring(0, n.Length - ".resources".Length)).ToArray();
			Assert.Equal(33, names.Length);
			Assert.Contains("QSurvey.FrmSaveFiles", names);
			Assert.Contains("QSurvey.MyWork.MySet.FrmQTypeSet", names);
			foreach (string name in names)
			{
				ResourceSet set = new ResourceManager(name, asm).GetResourceSet(CultureInfo.InvariantCulture, true, false);
				Size client = (Size)set.GetObject("$this.ClientSize");
				Assert.True(client.Width == 240 && client.Height <= 320, name);
				foreach (DictionaryEntry e in set)
				{
					string key = (string)e.Key;
					Assert.True(e.Value != null, name + " " + key);
					if (key.EndsWith(".Location"))
					{
						Point p = (Point)e.Value;
						Size s = (Size)set.GetObject(key.Substring(0, key.Length - ".Location".Length) + ".Size");
						Assert.True(p.X >= 0 && p.Y >= 0 && p.X + s.Width <= 240 && p.Y + s.Height <= 320, name + " " + key);
					}
				}
			}
			// a form as its designer code builds it
			using (FrmSelectSet form = new FrmSelectSet())
			{
				Assert.Equal(new Size(240, 294), form.ClientSize);
				CheckBox chkPoint = Reflect.Get<CheckBox>(form, "chkPoint");
				Assert.NotEqual(Point.Empty, chkPoint.Location);
				Assert.Equal("Point", chkPoint.Text);
			}
		}

		/// <summary>
		/// A renamed point and a deleted one are written back; the header and the other points stay
		/// as they were, each point with its own separator.
		/// </summary>
		[Fact]
		public void DetailFileEditorRenamesAndDeletesPoints()
		{
			string file = Path.Combine(PtyDevice.TempDir(), "a.dtl");
			File.WriteAllLines(file, new[]
			{
				"Name,Time,B,L,H,N,E,h,Mark,SolType,HDOP",
				"Pts1\t10:00:00\t30\t114\t20\t100.5\t200.5\t20\twell\tRTK\t0.9",
				"Pts2,10:00:05,30,114,20,101.5,201.5,20,road,RTK,0.9",
				"Pts3\t10:00:10\t30\t114\t20\t102.5\t202.5\t20\twall\tRTK\t0.9",
			});
			using (FrmEditDtlLib form = new FrmEditDtlLib(file))
			{
				form.Show();
				ListView list = Reflect.Get<ListView>(form, "lvPts");
				Assert.Equal(3, list.Items.Count);
				list.Items[1].Selected = true;
				Reflect.Click(form, "lvPts_SelectedIndexChanged");
				Assert.Equal("road", Reflect.Get<TextBox>(form, "txtNote").Text);
				Reflect.Get<TextBox>(form, "txtName").Text = "P2";
				Reflect.Get<TextBox>(form, "txtNote").Text = "gate";
				Reflect.Click(form, "btnAlter_Click");
				list.Items[1].Selected = false;
				list.Items[0].Selected = true;
				Reflect.Click(form, "btnDelete_Click");
				Reflect.Click(form, "picOK_Click");
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			Assert.Equal(new[]
			{
				"Name,Time,B,L,H,N,E,h,Mark,SolType,HDOP",
				"P2,10:00:05,30,114,20,101.5,201.5,20,gate,RTK,0.9",
				"Pts3\t10:00:10\t30\t114\t20\t102.5\t202.5\t20\twall\tRTK\t0.9",
			}, File.ReadAllLines(file));
		}
	}
}
