// Plain stand-in for the Unity engine: the object world (registry, lifecycle, destruction, copying, messages, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_delayed = new List<KeyValuePair<Object, float>>();
		const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Register(GameObject go) { All.Add(go); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (var g in All.ToArray()) if (g.Live) yield return g;
		}

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (var g in All.ToArray())
			{
				if (g.m_destroyed || g.IsAsset || (!includeInactive && !g.ActiveChain)) continue;
				if (type.IsInstanceOfType(g)) { yield return g; continue; }
				foreach (var c in g.m_comps.ToArray()) if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null) return null;
			bool rootOnly = name.StartsWith("/");
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var g in LiveObjects())
			{
				if (g.name != parts[0] || (rootOnly && g.m_tr.m_parent != null)) continue;
				if (parts.Length == 1) return g;
				var t = g.m_tr.Find(parts[1]);
				if (t != null && t.m_go.Live) return t.m_go;
			}
			return null;
		}

		// ---- reflection helpers ----
		static readonly Dictionary<string, Type> s_byName = new Dictionary<string, Type>();
		internal static Type FindType(string name, Type baseType)
		{
			string key = baseType.FullName + ":" + name;
			if (s_byName.TryGetValue(key, out var hit)) return hit;
			try { Assembly.Load(new AssemblyName("Assembly-CSharp")); } catch (Exception) { }
			Type best = null;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var t in types)
				{
					if (t == null || t.IsAbstract || !baseType.IsAssignableFrom(t)) continue;
					if (t.Name != name && t.FullName != name) continue;
					bool game = asm.GetName().Name == "Assembly-CSharp";
					if (best == null || (game && t.Namespace == null)) best = t;
				}
			}
			if (best != null) s_byName[key] = best;
			return best;
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_magic = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static MethodInfo Magic(Type t, string name)
		{
			if (!s_magic.TryGetValue(t, out var byName)) s_magic[t] = byName = new Dictionary<string, MethodInfo>();
			if (byName.TryGetValue(name, out var m)) return m;
			for (var x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
			{
				foreach (var mi in x.GetMethods(Inst))
					if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition) { m = mi; break; }
				if (m != null) break;
			}
			byName[name] = m;
			return m;
		}

		internal static bool Has(MonoBehaviour mb, string name) { return Magic(mb.GetType(), name) != null; }

		internal static object Call(MonoBehaviour mb, string name)
		{
			var m = Magic(mb.GetType(), name);
			if (m == null) return null;
			return Invoke(mb, m, null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_named = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static MethodInfo[] Named(Type t, string name)
		{
			if (!s_named.TryGetValue(t, out var byName)) s_named[t] = byName = new Dictionary<string, MethodInfo[]>();
			if (byName.TryGetValue(name, out var r)) return r;
			var l = new List<MethodInfo>();
			for (var x = t; x != null && x != typeof(Object); x = x.BaseType)
				foreach (var mi in x.GetMethods(Inst))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) l.Add(mi);
			return byName[name] = l.ToArray();
		}

		static MethodInfo FindMessage(Type t, string name, object value, out object[] args)
		{
			args = null;
			MethodInfo zero = null, one = null;
			foreach (var mi in Named(t, name))
			{
				var ps = mi.GetParameters();
				if (ps.Length == 0 && zero == null) zero = mi;
				else if (ps.Length == 1 && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value) || Convertible(value, ps[0].ParameterType))) one = mi;
			}
			if (value != null && one != null)
			{
				try { args = new[] { Convert(value, one.GetParameters()[0].ParameterType) }; return one; }
				catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException) { if (zero == null) return null; }
			}
			if (zero != null) return zero;
			if (one != null)
			{
				var pt = one.GetParameters()[0].ParameterType;
				args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
				return one;
			}
			return null;
		}
		static bool Convertible(object v, Type t)
		{
			if (!(v is IConvertible)) return false;
			if (t.IsEnum) return v is string || v.GetType().IsPrimitive;
			return t.IsPrimitive || t == typeof(string) || t == typeof(decimal);
		}
		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
			return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static object CallByName(MonoBehaviour mb, string name, object value, bool asCoroutine, out bool found)
		{
			var m = FindMessage(mb.GetType(), name, value, out var args);
			found = m != null;
			if (m == null) return null;
			return Invoke(mb, m, args);
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options, int mode)
		{
			if (go == null) return;
			bool found = false;
			var targets = new List<GameObject>();
			if (mode == 1) { Descend(go, targets); }
			else if (mode == 2) { for (var t = go.m_tr; t != null; t = t.m_parent) targets.Add(t.m_go); }
			else targets.Add(go);
			foreach (var g in targets)
			{
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				foreach (var c in g.m_comps.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
					var m = FindMessage(mb.GetType(), name, value, out var args);
					if (m == null) continue;
					found = true;
					var r = Invoke(mb, m, args);
					if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) mb.StartCoroutine(e);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		static void Descend(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (var c in g.m_tr.m_children.ToArray()) Descend(c.m_go, into);
		}

		// ---- components and lifecycle ----
		internal static Component Add(GameObject go, Type type, bool fill)
		{
			if (go == null || go.m_destroyed || type == null) return null;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && go.Raw(rt) == null && !rt.IsAbstract && rt != typeof(Transform)) Add(go, rt, fill);
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			c.m_go = go;
			go.m_comps.Add(c);
			if (fill) Fill(c);
			if (c is MonoBehaviour mb)
			{
				Behaviours.Add(mb);
				if (go.Live && !mb.m_destroyed) Wake(mb);
			}
			return c;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_destroyed && mb.m_go.Live) Enable(mb);
		}
		static void Enable(MonoBehaviour mb)
		{
			if (mb.m_onEnabled) return;
			mb.m_onEnabled = true;
			Call(mb, "OnEnable");
		}
		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.m_destroyed || mb.m_go == null || !mb.m_go.Live) return;
			if (mb.m_enabled) Wake(mb); else Disable(mb);
		}

		internal static void Refresh(GameObject go, bool was)
		{
			bool now = go.Live;
			if (was == now) return;
			Toggle(go, now);
		}
		static void Toggle(GameObject g, bool now)
		{
			foreach (var c in g.m_comps.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				if (now) { if (g.Live) Wake(mb); }
				else { Disable(mb); Coroutines.Stop(mb, x => true); }
			}
			foreach (var ch in g.m_tr.m_children.ToArray())
				if (ch.m_go.m_active && !ch.m_go.m_destroyed) Toggle(ch.m_go, now);
		}

		// ---- serialized-field filling ----
		static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();
		internal static List<FieldInfo> SerializedFields(Type t)
		{
			if (s_fields.TryGetValue(t, out var l)) return l;
			var chain = new List<Type>();
			for (var x = t; x != null && x.Assembly != typeof(Object).Assembly; x = x.BaseType) chain.Insert(0, x);
			l = new List<FieldInfo>();
			foreach (var x in chain)
				foreach (var f in x.GetFields(Inst))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && !f.IsStatic)
						l.Add(f);
			s_fields[t] = l;
			return l;
		}

		/// <summary>
		/// Unity leaves an unassigned serialized reference of a new component null, but this stub
		/// fills it. It first looks for a component of the field's type on the owner and then on
		/// each parent in turn. Failing that, unless the type is abstract or a scene behaviour, it
		/// builds a placeholder group and child under the owner and assigns that child, its
		/// Transform, or a new component added to it, which is filled in the same way. Components
		/// from the engine assembly itself are skipped.
		/// </summary>
		static void Fill(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly) return;
			Fill(c, c.m_go, new List<Type>());
		}
		// outer: the plain classes being filled around o, which are not filled again inside themselves.
		static void Fill(object o, GameObject go, List<Type> outer)
		{
			foreach (var f in SerializedFields(o.GetType()))
			{
				var ft = f.FieldType;
				if (go.m_destroyed || (o is Component c && c.m_destroyed)) return;
				if ((ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))) && Storable(ft))
				{
					if (f.GetValue(o) == null) f.SetValue(o, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
					continue;
				}
				if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
				{
					// A plain [Serializable] class is always there after loading, with its own fields filled.
					if (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && Storable(ft) && !outer.Contains(ft))
					{
						var inner = f.GetValue(o) ?? (ft.GetConstructor(Inst, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(ft, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(ft));
						f.SetValue(o, inner);
						outer.Add(ft);
						Fill(inner, go, outer);
						outer.RemoveAt(outer.Count - 1);
					}
					continue;
				}
				if (f.GetValue(o) is Object cur && cur) continue;
				Object v = null;
				// A Transform field names another part of the scene, like a GameObject field.
				if (ft != typeof(GameObject) && ft != typeof(Transform))
					for (var tr = go.m_tr; tr != null && v == null; tr = tr.m_parent) v = tr.m_go.Raw(ft);
				// A reference in a scene points only into that scene: another scene's behaviour is not there.
				if (v == null && !ft.IsAbstract && !IsScene(ft))
				{
					// The part sits in a blank group of its own, so switching off its parent leaves the owner on.
					var group = Child(go, f.Name + "Parent");
					var part = Child(group, f.Name);
					if (ft == typeof(GameObject)) v = part;
					else if (ft == typeof(Transform)) v = part.m_tr;
					else v = Add(part, ft, true);
				}
				if (v != null) f.SetValue(o, v);
			}
		}
		internal static GameObject Child(GameObject parent, string name)
		{
			// Blank scene content: asking it for a component gives one, as a placeholder prefab does.
			var g = new GameObject(name) { m_placeholder = true };
			g.m_tr.m_parent = parent.m_tr;
			parent.m_tr.m_children.Add(g.m_tr);
			g.layer = parent.layer;
			return g;
		}

		// ---- destruction ----
		internal static void Destroy(Object obj, float t)
		{
			if (!Object.Alive(obj)) return;
			if (t > 0f) s_delayed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
		}

		internal static bool DestroyPending { get { return s_destroyQueue.Count > 0 || s_delayed.Count > 0; } }

		internal static void ProcessDestroys()
		{
			for (int i = s_delayed.Count - 1; i >= 0; i--)
				if (s_delayed[i].Value <= Time.time) { Destroy(s_delayed[i].Key, 0f); s_delayed.RemoveAt(i); }
			int guard = 0;
			// Destroy callbacks that queue further destroys are handled in the same pass, in up to
			// 100 rounds. Anything still queued after that stays pending for the next call, which
			// is unlike Unity's single end-of-frame flush.
			while (s_destroyQueue.Count > 0 && guard++ < 100)
			{
				var batch = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
			Compact();
		}

		internal static void Compact()
		{
			All.RemoveAll(g => g.m_destroyed);
			Behaviours.RemoveAll(b => b.m_destroyed);
			s_delayed.RemoveAll(p => p.Key.m_destroyed);
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject go)
			{
				var nodes = new List<GameObject>();
				Descend(go, nodes);
				if (go.Live)
					foreach (var n in nodes)
						if (n.Live) foreach (var c in n.m_comps.ToArray()) if (c is MonoBehaviour mb && !mb.m_destroyed) Disable(mb);
				foreach (var n in nodes)
					foreach (var c in n.m_comps.ToArray())
						if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) { mb.m_awoken = false; Call(mb, "OnDestroy"); }
				if (go.m_tr.m_parent != null) { go.m_tr.m_parent.m_children.Remove(go.m_tr); go.m_tr.m_parent = null; }
				foreach (var n in nodes)
				{
					n.m_destroyed = true;
					foreach (var c in n.m_comps) Kill(c);
				}
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				if (c is MonoBehaviour mb)
				{
					Disable(mb);
					if (mb.m_awoken) { mb.m_awoken = false; Call(mb, "OnDestroy"); }
				}
				c.m_go?.m_comps.Remove(c);
				Kill(c);
			}
			else o.m_destroyed = true;
			s_destroyQueue.Remove(o);
		}
		static void Kill(Component c)
		{
			c.m_destroyed = true;
			if (c is MonoBehaviour mb)
			{
				Coroutines.Stop(mb, x => true);
				Invokes.Cancel(mb, null);
			}
		}

		// ---- instantiate ----
		internal static Object Clone(Object orig, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!Object.Alive(orig)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = orig as GameObject ?? (orig as Component)?.m_go;
			if (src == null)
			{
				var a = orig.CloneAsset();
				a.name = orig.name + "(Clone)";
				return a;
			}
			var map = new Dictionary<Object, Object>();
			var root = Build(src, map);
			root.name = src.name + "(Clone)";
			root.m_asset = true;
			root.m_placeholder = src.m_placeholder || src.m_tr.root.m_go.m_placeholder;
			foreach (var kv in map)
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
			var rt = root.m_tr;
			if (parent != null)
			{
				rt.m_parent = parent;
				parent.m_children.Add(rt);
				if (worldStays) { rt.position = src.m_tr.position; rt.rotation = src.m_tr.rotation; }
			}
			else
			{
				rt.m_lp = src.m_tr.position;
				rt.m_lr = src.m_tr.rotation;
			}
			if (pos.HasValue) rt.position = pos.Value;
			if (rot.HasValue) rt.rotation = rot.Value;
			root.m_asset = false;
			if (root.Live) Toggle(root, true);
			return map[orig];
		}

		static GameObject Build(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			map[src] = g;
			map[src.m_tr] = g.m_tr;
			g.m_active = src.m_active;
			g.m_placeholder = src.m_placeholder;
			g.tag = src.tag;
			g.layer = src.layer;
			g.m_tr.m_lp = src.m_tr.m_lp;
			g.m_tr.m_lr = src.m_tr.m_lr;
			g.m_tr.m_ls = src.m_tr.m_ls;
			foreach (var c in src.m_comps)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n;
				try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); continue; }
				n.m_go = g;
				g.m_comps.Add(n);
				if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
				if (n is MonoBehaviour mb) Behaviours.Add(mb);
				map[c] = n;
			}
			foreach (var ch in src.m_tr.m_children)
			{
				if (ch.m_go.m_destroyed) continue;
				var cg = Build(ch.m_go, map);
				cg.m_tr.m_parent = g.m_tr;
				g.m_tr.m_children.Add(cg.m_tr);
			}
			return g;
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_copyFields = new Dictionary<Type, List<FieldInfo>>();
		static List<FieldInfo> CopyList(Type t)
		{
			if (s_copyFields.TryGetValue(t, out var l)) return l;
			l = new List<FieldInfo>();
			foreach (var f in SerializedFields(t)) if (Storable(f.FieldType)) l.Add(f);
			for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
				if (x.Assembly == typeof(Object).Assembly)
					foreach (var f in x.GetFields(Inst)) if (!f.IsStatic && !f.IsLiteral && !f.IsInitOnly) l.Add(f);
			s_copyFields[t] = l;
			return l;
		}

		static readonly Dictionary<Type, bool> s_storable = new Dictionary<Type, bool>();
		internal static bool Storable(Type t)
		{
			if (s_storable.TryGetValue(t, out var r)) return r;
			s_storable[t] = false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) r = true;
			else if (t.IsArray) r = t.GetArrayRank() == 1 && Element(t.GetElementType());
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) r = Element(t.GetGenericArguments()[0]);
			else if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType || t.IsPointer) r = false;
			else r = t.IsSerializable || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
			return s_storable[t] = r;
		}
		static bool Element(Type t) { return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Storable(t); }

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (var f in CopyList(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map, 0));
		}

		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is string || depth > 7) return v;
			var vt = v.GetType();
			if (v is Array arr)
			{
				var copy = (Array)arr.Clone();
				if (!vt.GetElementType().IsPrimitive)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(vt);
				foreach (var x in (IList)v) copy.Add(Remap(x, map, depth + 1));
				return copy;
			}
			if (vt.IsPrimitive || vt.IsEnum || !vt.IsSerializable || vt.Assembly == typeof(Object).Assembly && vt.IsValueType) return v;
			object n;
			try { n = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt); }
			catch (Exception) { return v; }
			foreach (var f in SerializedFields(vt))
				if (Storable(f.FieldType)) f.SetValue(n, Remap(f.GetValue(v), map, depth + 1));
			return n;
		}

		// ---- scenes ----
		// The build's scene list: the scenes the game loads by name. A scene's behaviour stands only on its scene's object.
		static readonly HashSet<string> s_scenes = new HashSet<string> {
			"TitleScene", "TopScene", "TeamScene", "DraftScene", "TrainingScene", "ItemScene", "MatchScene", "PlayOffScene",
			"DeliveryBoxScene", "FriendScene", "FriendlyMatchScene", "QuestScene", "BreakthroughScene", "TransferScene",
			"PictorialBookScene", "ShopScene", "OptionScene", "OwnerScene", "PlayByPlayScene", "TutorialScene", "SignUpScene",
			"OtherScene", "MissionScene", "TutorialMatchScene", "ProductionScene", "SpecialMatchScene",
			"GameLogicTestScene", "ModelViewScene", "PvScene" };
		internal static bool IsScene(Type t) { return s_scenes.Contains(t.Name); }

		internal static string LoadedLevelName = "";
		internal static int LoadedLevel = -1;
		sealed class SceneLoad { public string name; public bool additive; public AsyncOperation op; }
		static readonly List<SceneLoad> s_loads = new List<SceneLoad>();
		internal static bool LoadPending { get { return s_loads.Count > 0; } }

		internal static AsyncOperation QueueLoad(string name, bool additive, bool async)
		{
			var l = new SceneLoad { name = name, additive = additive, op = async ? new AsyncOperation() : null };
			s_loads.Add(l);
			return l.op;
		}

		internal static void ProcessLoads()
		{
			while (s_loads.Count > 0)
			{
				var l = s_loads[0];
				if (l.op != null && !l.op.allowSceneActivation) { l.op.m_progress = 0.9f; return; }
				s_loads.RemoveAt(0);
				LoadNow(l.name, l.additive);
				if (l.op != null) { l.op.m_progress = 1f; l.op.m_done = true; }
			}
		}

		/// <summary>
		/// Unity builds a scene from its saved contents, but this stub has no scene data. A
		/// non-additive load destroys every root object that is not kept and not an asset. Any load
		/// then creates a single "SceneState" object carrying the MonoBehaviour whose type name
		/// matches the scene name. A name with no such type gives an empty object and a warning.
		/// </summary>
		static void LoadNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (var g in All.ToArray())
					if (!g.m_destroyed && g.m_tr.m_parent == null && !g.m_keep && !g.m_asset) DestroyNow(g);
				Compact();
				LoadedLevelName = name;
				// LoadedLevel starts at -1 and rises by one on each non-additive load, so the
				// first load gives 0 and the second gives 1. Unity gives the scene's build index
				// instead, and this counter is the value passed to OnLevelWasLoaded below.
				LoadedLevel++;
				Time.s_levelLoadTime = Time.time;
			}
			// The game finds its scene's own object by this name (GameObject.Find("SceneState")).
			var go = new GameObject("SceneState");
			var t = FindType(name, typeof(MonoBehaviour));
			if (t != null) Add(go, t, true);
			else Debug.LogWarning("Scene '" + name + "' has no MonoBehaviour of that name");
			foreach (var mb in Behaviours.ToArray())
				if (!mb.m_destroyed && mb.m_go.Live) CallByName(mb, "OnLevelWasLoaded", LoadedLevel, false, out _);
		}
	}
}
