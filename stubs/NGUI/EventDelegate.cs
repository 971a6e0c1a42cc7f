// Stand-in for NGUI's EventDelegate (plug-in not served by any registry): a method of a MonoBehaviour called by name through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public class EventDelegate {
	public class Parameter {
		public object obj;
		// Optional: when set, the argument is this field or property of obj (named by member), read at call time (e.g. a slider's "value").
		public string member;

		public object value {
			get {
				if (member == null || obj == null) {
					return obj;
				}
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				PropertyInfo p = obj.GetType().GetProperty(member, flags);
				if (p != null) {
					return p.GetValue(obj);
				}
				FieldInfo f = obj.GetType().GetField(member, flags);
				return f != null ? f.GetValue(obj) : null;
			}
		}
	}

	readonly MonoBehaviour mTarget;
	readonly string mMethodName;
	readonly MethodInfo mMethod;
	public Parameter[] parameters;

	public EventDelegate(MonoBehaviour target, string methodName) {
		mTarget = target;
		mMethodName = methodName;
		for (Type t = target is null ? null : target.GetType(); t != null && mMethod == null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name == methodName) {
					mMethod = m;
					break;
				}
			}
		}
		parameters = new Parameter[mMethod == null ? 0 : mMethod.GetParameters().Length];
		for (int i = 0; i < parameters.Length; i++) {
			parameters[i] = new Parameter();
		}
	}

	public bool Execute() {
		// A missing or destroyed target (Unity's fake null) is skipped.
		if (mTarget == null || mMethod == null) {
			if (!(mTarget is null) && mMethod == null) {
				Debug.LogWarning("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
			}
			return false;
		}
		object[] args = new object[parameters.Length];
		for (int i = 0; i < args.Length; i++) {
			args[i] = parameters[i].value;
		}
		mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null) {
			return;
		}
		for (int i = 0; i < list.Count; i++) {
			EventDelegate del = list[i];
			if (del != null) {
				del.Execute();
			}
		}
	}

	// Adds only when no delegate with the same target and method name is in the list.
	public static void Add(List<EventDelegate> list, EventDelegate del) {
		if (list != null && del != null && !list.Contains(del)) {
			list.Add(del);
		}
	}

	public override bool Equals(object obj) {
		EventDelegate other = obj as EventDelegate;
		return other != null && ReferenceEquals(other.mTarget, mTarget) && other.mMethodName == mMethodName;
	}

	public override int GetHashCode() {
		return HashCode.Combine(mTarget is null ? 0 : RuntimeHelpers.GetHashCode(mTarget), mMethodName);
	}
}
