/*
 * Exposes this assembly's embedded resources as typed static properties that share one lazily
 * created ResourceManager and one culture override. The manager is bound to the base name
 * QUADATIA.CommunicationLibrary.Properties.Resources in this assembly. Each Image getter reads a
 * Bitmap through GetObject, and each Text getter reads a string through GetString. Every getter
 * goes through the ResourceManager property, so the manager is built on the first read of any
 * entry and reused afterwards. Every getter also passes the shared resourceCulture field, so one
 * assignment to Culture changes all later reads, and each property access performs a new lookup.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace QUADATIA.CommunicationLibrary.Properties
{
	[DebuggerNonUserCode]
	internal partial class Resources
	{
		/// <summary>
		/// This stays null until the first read of ResourceManager, and after that it holds the
		/// single manager that every property in the class uses. Nothing here ever resets it, so
		/// the base name and assembly chosen at creation apply for the rest of the process.
		/// </summary>
		private static ResourceManager resourceMan;

		/// <summary>
		/// This is null by default. When a null culture is passed to GetString or GetObject, the
		/// ResourceManager uses the thread's CurrentUICulture at the moment of each call. Because
		/// the field is static rather than per-thread, a value set from any thread applies to reads
		/// on every thread.
		/// </summary>
		private static CultureInfo resourceCulture;

		/// <summary>
		/// EditorBrowsableState.Advanced only hides the member from completion lists in editors
		/// that honor the attribute. It changes nothing at run time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			// The manager is created on demand rather than in a static initializer, so loading the
			// class costs nothing until some entry is actually read.
			get
			{
				// ReferenceEquals compares against null by reference only, so no overloaded
				// equality operator takes part in the check.
				if (object.ReferenceEquals((object)QUADATIA.CommunicationLibrary.Properties.Resources.resourceMan, (object)null))
				{
					// The base name must match the embedded resource's manifest name,
					// QUADATIA.CommunicationLibrary.Properties.Resources.resources, inside this
					// assembly. The constructor does not open that resource. A mismatch therefore
					// surfaces later, as a MissingManifestResourceException on the first GetString
					// or GetObject call that reaches the neutral fallback without finding it.
					// Culture-specific satellite assemblies are looked up relative to the same
					// assembly.
					resourceMan = new ResourceManager("QUADATIA.CommunicationLibrary.Properties.Resources", typeof(QUADATIA.CommunicationLibrary.Properties.Resources).Assembly);
				}
				// The field is returned rather than a local, so every caller shares one manager.
				// That manager keeps the resource sets it has already loaded for each culture, so
				// a second read for the same culture does not reload them.
				return QUADATIA.CommunicationLibrary.Properties.Resources.resourceMan;
			}
		}

		/// <summary>
		/// Culture is the single switch for the language of every image and string read through
		/// this class. Changing it never alters values that callers already hold.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			// This returns null unless a caller has assigned a culture, and null means lookups
			// follow CurrentUICulture.
			get
			{
				return QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture;
			}
			// The setter stores the value without validation, and it affects every property read
			// that comes after it. For example, after Culture = new CultureInfo("de-AT"), a read
			// tries de-AT, then de, then the neutral resources embedded in this assembly, and
			// returns the first match found. Assigning null again restores CurrentUICulture
			// behavior.
			set
			{
				QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture = value;
			}
		}

		/// <summary>
		/// Image getters read a non-string entry and cast it to Bitmap. Unlike the string getters,
		/// they can fail in two different ways, described below.
		/// </summary>
		internal static Bitmap Image1
		{
			get
			{
				// If no entry with that name is found anywhere in the culture fallback chain,
				// GetObject returns null and the cast passes null through, so the caller gets null
				// instead of an exception. If the entry exists but holds something other than a
				// Bitmap, the cast throws InvalidCastException. The name passed is the value the
				// call on a returns for the given number.
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(41902), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		/// <summary>
		/// Like every other getter, this calls GetObject again on each access. Code that draws the
		/// image often can keep the returned Bitmap in a variable instead of reading the property
		/// repeatedly.
		/// </summary>
		internal static Bitmap Image2
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(41918), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		/// <summary>
		/// String entries use GetString. It returns null when no entry of that name exists anywhere
		/// in the fallback chain, and it throws InvalidOperationException when the entry exists but
		/// is not a string. Callers that format or concatenate the result should therefore allow
		/// for null.
		/// </summary>
		internal static string Text1 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(41948), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// This is expression-bodied, so the lookup runs on every read. A change to Culture between
		/// two reads of this same property can therefore produce two different strings.
		/// </summary>
		internal static string Text2 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(41992), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text3 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42036), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text4 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42080), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text5 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42122), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text6 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42168), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text7 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42212), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text8 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42258), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text9 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42290), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// All string getters have the same shape: the same manager, the same shared culture, and a
		/// name taken from the call on a with a number. Only that number differs between them, so
		/// two getters give the same text only if those calls return the same name.
		/// </summary>
		internal static string Text10 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42324), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text11 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42380), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text12 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42438), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text13 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42496), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text14 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42558), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text15 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42594), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text16 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42634), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text17 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42674), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text18 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42722), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text19 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42760), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// A missing translation for the requested culture is not an error here. The manager falls
		/// back to the parent culture and then to the neutral resources before it returns null.
		/// </summary>
		internal static string Text20 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42812), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text21 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42850), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text22 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42894), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text23 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42942), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text24 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(42996), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text25 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43054), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text26 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43104), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text27 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43140), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text28 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43168), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text29 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43196), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text30 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43230), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text31 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43256), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text32 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43294), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// Image getters are interleaved with the string getters. A property's position in the
		/// class has no effect on which entry it reads or in what order entries load.
		/// </summary>
		internal static Bitmap Image3
		{
			get
			{
				// The same null and cast rules as Image1 apply to this entry, and the culture in
				// Culture or CurrentUICulture also decides which localized image is chosen.
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43330), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		internal static Bitmap Image4
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43356), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		internal static Bitmap Image5
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43382), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		internal static Bitmap Image6
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43412), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		internal static Bitmap Image7
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43428), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		internal static Bitmap Image8
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43452), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		/// <summary>
		/// The manager's IgnoreCase setting is left at its default of false, so entry names are
		/// matched exactly, including letter case.
		/// </summary>
		internal static string Text33 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43476), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text34 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43520), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text35 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43556), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text36 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43602), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text37 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43636), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text38 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43672), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text39 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43702), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text40 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43746), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text41 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43788), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text42 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43840), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text43 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43876), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text44 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43910), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text45 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43948), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text46 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(43990), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text47 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44020), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text48 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44052), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text49 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44090), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text50 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44130), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text51 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44212), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// A null result is possible here, as with the other images, so code that draws or measures
		/// the Bitmap should check for null first.
		/// </summary>
		internal static Bitmap Image9
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44290), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		internal static Bitmap Image10
		{
			get
			{
				return (Bitmap)QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetObject(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44300), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);
			}
		}

		/// <summary>
		/// If resources exist neither for the requested culture nor for the neutral fallback, this
		/// read throws MissingManifestResourceException instead of returning null.
		/// </summary>
		internal static string Text52 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44308), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text53 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44340), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text54 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44356), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text55 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44392), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text56 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44450), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text57 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44494), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text58 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44524), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text59 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44574), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text60 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44612), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text61 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44654), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text62 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44676), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text63 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44710), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// Reads of the same property on different threads may use different cultures when Culture
		/// is null, because each call reads its own thread's CurrentUICulture.
		/// </summary>
		internal static string Text64 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44758), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text65 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44806), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text66 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44854), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text67 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44902), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text68 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44950), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text69 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(44998), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text70 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45034), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text71 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45066), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text72 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45116), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text73 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45176), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text74 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45216), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text75 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45254), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text76 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45290), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text77 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45320), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text78 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45350), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text79 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45384), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text80 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45430), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text81 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45476), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text82 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45530), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text83 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45566), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text84 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45602), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text85 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45644), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text86 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45678), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text87 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45720), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text88 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45758), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text89 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45800), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// Setting Culture to CultureInfo.InvariantCulture makes this read go straight to the
		/// neutral resources, because the invariant culture has no more specific entries to try
		/// first.
		/// </summary>
		internal static string Text90 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45824), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text91 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45856), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text92 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45888), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text93 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45914), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text94 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45938), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text95 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(45998), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text96 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46080), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text97 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46160), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text98 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46204), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text99 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46248), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// Assigning a specific culture such as fr-CA moves reads to fr-CA, then fr, then neutral,
		/// which affects this and every other string at once.
		/// </summary>
		internal static string Text100 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46300), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text101 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46348), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text102 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46406), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text103 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46458), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text104 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46510), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text105 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46566), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text106 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46614), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text107 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46662), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text108 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46708), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text109 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46756), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text110 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46812), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text111 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46864), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text112 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46916), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		internal static string Text113 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46958), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// This is the last string getter and follows the same rules as all the others: a fresh
		/// lookup on each read, null when the name is absent, and an exception when the entry is
		/// not a string.
		/// </summary>
		internal static string Text114 => QUADATIA.CommunicationLibrary.Properties.Resources.ResourceManager.GetString(a.OaHTUSncIvcos5nuMl.TCr9I5C55(46982), QUADATIA.CommunicationLibrary.Properties.Resources.resourceCulture);

		/// <summary>
		/// The constructor is internal, so code in this assembly could create an instance. Since
		/// every member is static, an instance gives access to nothing more than the type name
		/// already does.
		/// </summary>
		internal Resources()
		{
		}
	}
}
