/*
 * Reads, writes and calls members by name on an object, or on a Type for static members. Get, Set
 * and Call search the target's class and then each base class, and throw when no class has the
 * member. Click calls an event handler with the form itself as sender.
 */
using System;
using System.Reflection;

namespace QSurvey.Tests
{
	/// <summary>Reaches the private controls and handlers of a form, as its own events do.</summary>
	public static class Reflect
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static T Get<T>(object target, string name)
		{
			Type t = target as Type ?? target.GetType();
			// A Type target means a static member, so the instance passed to reflection is null.
			object o = target is Type ? null : target;
			// Walks the base classes, because a private member declared in a base type is not
			// returned for a derived type.
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) return (T)f.GetValue(o);
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null) return (T)p.GetValue(o, null);
			}
			throw new MissingMemberException(name);
		}

		public static void Set(object target, string name, object value)
		{
			Type t = target as Type ?? target.GetType();
			object o = target is Type ? null : target;
			for (; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) { f.SetValue(o, value); return; }
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null) { p.SetValue(o, value, null); return; }
			}
			throw new MissingMemberException(name);
		}

		/// <summary>Calls a method by name, e.g. an event handler with (sender, EventArgs).</summary>
		public static object Call(object target, string name, params object[] args)
		{
			Type t = target as Type ?? target.GetType();
			object o = target is Type ? null : target;
			for (; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args.Length)
						try { return m.Invoke(o, args); }
						catch (TargetInvocationException e) { throw e.InnerException; }
			throw new MissingMethodException(name);
		}

		public static object Click(object target, string handler)
		{
			return Call(target, handler, target, EventArgs.Empty);
		}
	}
}
