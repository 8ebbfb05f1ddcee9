// The host: plays the part of the engine's player and the device. It builds the boot scene,
// registers the prefabs and turns typed commands into input and frames; `dump` prints what a
// player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Host {
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	readonly TextWriter output;
	int frame;
	int mouseFinger = -1;

	/// <summary>A fresh engine with the prefabs registered and the boot scene built; PlayerPrefs in
	/// prefsFile when given, else in memory. No frame has run yet.</summary>
	public Host(TextWriter output, string prefsFile = null) {
		this.output = output;
		Engine.Reset();
		PlayerPrefs.UseFile(prefsFile);
		Prefabs.Register();
		Prefabs.BootScene();
	}

	/// <summary>Application.Quit was called: the loop ends.</summary>
	public bool Quit => Application.quitRequested;

	/// <summary>Runs one command a line until the end or until the game quits.</summary>
	public void RunScript(TextReader reader) {
		string line;
		while (!Quit && (line = reader.ReadLine()) != null) Run(line);
	}

	/// <summary>Runs one typed command (see README); '#' starts a comment.</summary>
	public void Run(string line) {
		int hash = line.IndexOf('#');
		string[] a = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		output.WriteLine("> " + string.Join(" ", a));
		try {
			Command(a);
		} catch (Exception e) {
			output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
		}
	}

	void Command(string[] a) {
		string rest = string.Join(" ", a.Skip(1));
		switch (a[0]) {
		case "frames": Frames(int.Parse(a[1], Inv)); break;
		case "click":
			Vector3 p = a.Length == 3 && float.TryParse(a[1], NumberStyles.Float, Inv, out _) ? Px(a[1], a[2]) : Px(Find(rest));
			Pointer(p);
			Button(0, true);
			Button(0, false);
			break;
		case "press": Pointer(Px(a[1], a[2])); Button(0, true); break;
		case "move": Pointer(Px(a[1], a[2])); break;
		case "release": Button(0, false); break;
		case "rightclick": Pointer(Px(a[1], a[2])); Button(1, true); Button(1, false); break;
		case "touch": Touch(int.Parse(a[1]), Px(a[2], a[3])); break;
		case "lift": Lift(int.Parse(a[1])); break;
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Frames(1); break;
		case "scroll": Input.SetScroll(float.Parse(a[1], Inv)); Frames(1); break;
		case "dump": Dump(a.Length > 1 ? rest : null); break;
		case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), a[1], true); break;
		case "seed": UnityEngine.Random.InitState(int.Parse(a[1], Inv)); break;
		case "call": Call(a); break;
		default: output.WriteLine("unknown command: " + a[0]); break;
		}
	}

	public void Frames(int n) {
		for (int i = 0; i < n && !Quit; i++) {
			Engine.Step();
			frame++;
		}
	}

	void Pointer(Vector3 px) {
		Input.SetMousePosition(px);
		Frames(1);
	}

	void Button(int button, bool held) {
		Input.SetMouseButton(button, held);
		Frames(1);
	}

	/// <summary>A finger down or moved; as on a device, the first finger also drives the mouse.</summary>
	void Touch(int id, Vector3 px) {
		bool known = FindTouch(id, out _);
		if (!known && Input.touchCount == 0) {
			mouseFinger = id;
			Input.SetMouseButton(0, true);
		}
		if (id == mouseFinger) Input.SetMousePosition(px);
		Input.SetTouch(id, px, known ? TouchPhase.Moved : TouchPhase.Began);
		Frames(1);
	}

	void Lift(int id) {
		if (!FindTouch(id, out Touch t)) throw new Exception("no finger " + id);
		Input.SetTouch(id, t.position, TouchPhase.Ended);
		if (id == mouseFinger) {
			Input.SetMouseButton(0, false);
			mouseFinger = -1;
		}
		Frames(1);
	}

	static bool FindTouch(int id, out Touch touch) {
		for (int i = 0; i < Input.touchCount; i++) {
			touch = Input.GetTouch(i);
			if (touch.fingerId == id) return true;
		}
		touch = default;
		return false;
	}

	static Vector3 Px(string x, string y) => Px(new Vector3(float.Parse(x, Inv), float.Parse(y, Inv), 0));

	/// <summary>World point to pixels through the main camera.</summary>
	static Vector3 Px(Vector3 world) {
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector3(p.x, p.y, 0);
	}

	static Vector3 Px(GameObject g) => Px(g.transform.position);

	/// <summary>The first active scene object of that name, depth first in creation order;
	/// "A/B" is the first B under A.</summary>
	public static GameObject Find(string name) {
		GameObject g = null;
		foreach (string part in name.Split('/')) {
			GameObject found = null;
			foreach (GameObject root in g == null ? Engine.SceneRoots.ToArray() : new[] { g })
				if ((found = Find(root, part)) != null) break;
			g = found ?? throw new Exception("no active object " + name);
		}
		return g;
	}

	static GameObject Find(GameObject g, string name) {
		if (!g.activeInHierarchy) return null;
		if (g.name == name) return g;
		for (int i = 0; i < g.transform.childCount; i++) {
			GameObject f = Find(g.transform.GetChild(i).gameObject, name);
			if (f != null) return f;
		}
		return null;
	}

	// ---- dump ----

	/// <summary>Prints the active objects (under the named one) with their world position and what
	/// a player would see of them; shape elements as cells at their centre.</summary>
	public void Dump(string name) {
		GameObject[] roots = name != null ? new[] { Find(name) } : Engine.SceneRoots.ToArray();
		output.WriteLine("-- frame " + frame + " t=" + F(Time.time));
		foreach (GameObject g in roots) DumpObject(g, 0);
	}

	void DumpObject(GameObject g, int depth) {
		if (!g.activeInHierarchy) return;
		StringBuilder s = new StringBuilder(new string(' ', 2 * depth));
		Transform t = g.transform;
		ShapeElement e = g.GetComponent<ShapeElement>();
		if (e != null) {
			s.Append("cell (" + e.xPos + "," + e.yPos + ") r=" + e.rotationId + " at " + V(t.TransformPoint(e.center)));
			if (t.parent != null && t.parent.GetComponent<ShapeFigure>() != null) s.Append(e.shapeOccupy ? " taken" : " free");
			output.WriteLine(s);
			return;
		}
		s.Append(g.name + " " + V(t.position));
		Vector3 r = t.rotation.eulerAngles;
		if (Angle(r.x) != 0 || Angle(r.y) != 0 || Angle(r.z) != 0) s.Append(" rot=(" + Angle(r.x) + "," + Angle(r.y) + "," + Angle(r.z) + ")");
		Vector3 sc = t.localScale;
		if (sc != Vector3.one) s.Append(" scale=" + (sc.x == sc.y && sc.y == sc.z ? F(sc.x) : V(sc)));
		Info(g, s);
		output.WriteLine(s);
		for (int i = 0; i < t.childCount; i++) DumpObject(t.GetChild(i).gameObject, depth + 1);
	}

	static void Info(GameObject g, StringBuilder s) {
		tk2dTextMesh text = g.GetComponent<tk2dTextMesh>();
		if (text != null) s.Append(" text=\"" + text.text + "\"");
		tk2dBaseSprite sprite = g.GetComponent<tk2dBaseSprite>();
		if (sprite != null) s.Append(" sprite=" + sprite.spriteName + (!sprite.color.Equals(Color.white) ? " color=" + C(sprite.color) : ""));
		Przycisk button = g.GetComponent<Przycisk>();
		if (button != null) s.Append(button.buttonDisabled ? " button(blocked)" : " button");
		SlidePanel slide = g.GetComponent<SlidePanel>();
		if (slide != null && slide.slide) s.Append(" sliding");
		AppLoader loader = g.GetComponent<AppLoader>();
		if (loader != null && loader.IsLoading()) s.Append(" loading");
		Sounds sounds = g.GetComponent<Sounds>();
		if (sounds != null) s.Append(" sound=" + F(sounds.GetSoundVolume()) + " music=" + F(sounds.GetMusicVolume()));
		AudioSource audio = g.GetComponent<AudioSource>();
		if (audio != null) s.Append(" audio=" + (audio.clip != null ? audio.clip.name : "none") + (audio.isPlaying ? " playing" : "") + " volume=" + F(audio.volume));
		ParticleSystem particles = g.GetComponent<ParticleSystem>();
		if (particles != null && particles.isPlaying) s.Append(" particles playing");
		MeshFilter mesh = g.GetComponent<MeshFilter>();
		if (mesh != null && mesh.mesh != null) s.Append(" mesh=" + mesh.mesh.vertices.Length + " vertices");
		InlayGamePanel game = g.GetComponent<InlayGamePanel>();
		if (game != null) s.Append(" score=" + game.currentPoints + (game.paused ? " paused" : "") + (InlayGamePanel.selectedBlock != null ? " holding=" + InlayGamePanel.selectedBlock.name : ""));
		ShapeFigure figure = g.GetComponent<ShapeFigure>();
		if (figure != null) s.Append(" figure " + figure.figureConstruct + " filled=" + figure.filledShapes + "/" + figure.shapeElementsCount);
		ShapeBlock block = g.GetComponent<ShapeBlock>();
		if (block != null) s.Append(" block points=" + block.blockPoints + " rotation=" + block.currentRotation + "/" + block.rotationSteps + (block.blockPlaced ? " placed" : ""));
		InlayLongRun run = g.GetComponent<InlayLongRun>();
		if (run != null && run.longRunMode) s.Append(" longrun figures=" + run.figuresList.Count);
		AppDistro distro = g.GetComponent<AppDistro>();
		if (distro != null) s.Append(" distribution=" + distro.currentConstruct);
	}

	static string F(float f) => f.ToString("0.##", Inv);
	static string V(Vector3 v) => "(" + F(v.x) + ", " + F(v.y) + ")";
	static string C(Color c) => "(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")";
	static float Angle(float a) {
		a = (float)Math.Round(((a % 360) + 360) % 360, 1);
		return a == 360 ? 0 : a;
	}

	// ---- call: the inspector and the editor's tools ----

	/// <summary>call NAME|- TYPE MEMBER [ARG...]: on every TYPE component at or under the active
	/// object NAME (or the static member with -), sets a field or property to ARG, or calls a method
	/// (Name&lt;T&gt; for a generic one) with the ARGs and prints what it returns.</summary>
	void Call(string[] a) {
		Type type = FindType(a[2]);
		List<object> targets = new List<object>();
		if (a[1] == "-") targets.Add(null);
		else if (type == typeof(GameObject)) targets.Add(Find(a[1]));
		else targets.AddRange(Find(a[1]).GetComponentsInChildren<Component>().Where(type.IsInstanceOfType));
		string member = a[3], generic = null;
		if (member.Contains("<")) {
			generic = member.Substring(member.IndexOf('<') + 1).TrimEnd('>');
			member = member.Substring(0, member.IndexOf('<'));
		}
		string[] args = a.Skip(4).ToArray();
		foreach (object target in targets) {
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo f = type.GetField(member, flags);
			PropertyInfo p = type.GetProperty(member, flags);
			if (f != null) f.SetValue(target, Arg(args[0], f.FieldType));
			else if (p != null) p.SetValue(target, Arg(args[0], p.PropertyType));
			else {
				MethodInfo m = type.GetMethods(flags).First(x => x.Name == member && x.GetParameters().Length == args.Length && x.IsGenericMethodDefinition == (generic != null));
				if (generic != null) m = m.MakeGenericMethod(FindType(generic));
				object result = m.Invoke(target, m.GetParameters().Select((q, i) => Arg(args[i], q.ParameterType)).ToArray());
				if (m.ReturnType != typeof(void)) output.WriteLine(Show(result));
			}
		}
	}

	static Type FindType(string name) {
		Type t = typeof(LostShapes).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
		return t ?? throw new Exception("no type " + name);
	}

	/// <summary>Text to a value: numbers, bools, enums, "x,y[,z]" vectors, lists ("," between
	/// numbers, ";" between vectors), objects by name (NAME: the components at or under it;
	/// NAME.field: that field's value there).</summary>
	static object Arg(string s, Type type) {
		if (type == typeof(string)) return s;
		if (type.IsEnum) return Enum.Parse(type, s, true);
		if (type == typeof(Vector3) || type == typeof(Vector2)) {
			float[] v = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
			return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
		}
		Type element = type.IsArray ? type.GetElementType()
			: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		if (element != null) {
			List<object> items = typeof(UnityEngine.Object).IsAssignableFrom(element) ? Refs(s, element)
				: s.Split(element == typeof(Vector3) || element == typeof(Vector2) ? ';' : ',').Select(x => Arg(x, element)).ToList();
			Array array = Array.CreateInstance(element, items.Count);
			for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
			if (type.IsArray) return array;
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object o in array) list.Add(o);
			return list;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return s == "null" ? null : Refs(s, type).First();
		return Convert.ChangeType(s, type, Inv);
	}

	static List<object> Refs(string s, Type type) {
		int dot = s.LastIndexOf('.');
		GameObject g;
		try {
			g = Find(s);
		} catch (Exception) when (dot > 0) {
			object v = Find(s.Substring(0, dot)).GetComponentsInChildren<Component>()
				.Select(c => c.GetType().GetField(s.Substring(dot + 1))?.GetValue(c)).First(x => x != null);
			return v is IEnumerable e ? e.Cast<object>().ToList() : new List<object> { v };
		}
		if (type == typeof(GameObject)) return new List<object> { g };
		return g.GetComponentsInChildren<Component>().Where(type.IsInstanceOfType).Cast<object>().ToList();
	}

	static string Show(object o) {
		if (o is UnityEngine.Object u) return u.name;
		if (o is IEnumerable e && !(o is string)) return string.Join(" ", e.Cast<object>().Select(Show));
		return Convert.ToString(o, Inv);
	}
}
