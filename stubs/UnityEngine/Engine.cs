// Plain stand-in for the Unity engine's scene and script host: objects, components, the script
// messages, invokes and coroutines, and Engine, the calls through which a host runs frames.
// No physics, rendering or sound output.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class GameObject {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name, tag = "Untagged";
		public readonly Transform transform = new Transform();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform.gameObject = this;
			all.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
		internal List<MonoBehaviour> Behaviours() =>
			Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			// Deactivating calls no OnDisable here, unlike Unity, which calls OnDisable on
			// behaviours that go inactive.
			if (!was && activeInHierarchy)
				MonoBehaviour.Enable(Behaviours());
		}
		public void SendMessage(string method) {
			// A method that no behaviour has is ignored here, whereas Unity's SendMessage reports
			// an error for a missing receiver by default.
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				b.Call(method);
		}
		// A name, or a path "a/b/c" matched from the object upward; active objects only.
		public static GameObject Find(string path) {
			var names = path.Split('/');
			return all.FirstOrDefault(o => o.activeInHierarchy && o.Matches(names));
		}
		bool Matches(string[] names) {
			Transform t = transform;
			for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.gameObject.name != names[i])
					return false;
			return true;
		}
		public static GameObject FindWithTag(string tag) => all.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal Component CopyTo(GameObject owner) {
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	// Positions add up along the parents; rotations are kept local.
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public Vector3 position => (parent == null ? Vector3.zero : parent.position) + localPosition;
		public Vector3 localEulerAngles => localRotation.eulerAngles;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void LookAt(Vector3 target) {
			var d = target - position;
			double toDegrees = 180 / System.Math.PI;
			localRotation = Quaternion.Euler((float)(-System.Math.Asin(d.y / d.magnitude) * toDegrees),
				(float)(System.Math.Atan2(d.x, d.z) * toDegrees), 0);
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Component {
		class Job { public MonoBehaviour owner; public string name; public float at, every; public IEnumerator routine; }
		static List<Job> jobs = new List<Job>();
		internal bool awoken, started;

		internal object Call(string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		internal static void Enable(List<MonoBehaviour> list) {
			foreach (var b in list.Where(b => !b.awoken)) {
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (var b in list)
				b.Call("OnEnable");
		}

		public void Invoke(string method, float delay) => InvokeRepeating(method, delay, 0);
		public void InvokeRepeating(string method, float delay, float rate) =>
			jobs.Add(new Job { owner = this, name = method, at = Time.time + delay, every = rate });
		public void CancelInvoke(string method) => jobs.RemoveAll(j => j.owner == this && j.name == method && j.routine == null);
		// Runs to the first yield at once.
		public void StartCoroutine(string method) {
			var job = new Job { owner = this, name = method, routine = (IEnumerator)Call(method) };
			jobs.Add(job);
			Step(job);
		}
		public void StopCoroutine(string method) => jobs.RemoveAll(j => j.owner == this && j.name == method && j.routine != null);
		static void Step(Job job) {
			if (job.routine.MoveNext())
				job.at = Time.time + ((job.routine.Current as WaitForSeconds)?.seconds ?? 0);
			else
				jobs.Remove(job);
		}
		internal static void RunDueJobs() {
			foreach (var job in jobs.ToList().Where(j => j.at <= Time.time && jobs.Contains(j))) {
				if (job.routine != null)
					Step(job);
				else {
					if (job.every > 0)
						job.at += job.every;
					else
						jobs.Remove(job);
					job.owner.Call(job.name);
				}
			}
		}
		internal static void Reset() => jobs.Clear();

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			// Only the components are copied, not child objects, unlike Unity, which copies the
			// whole hierarchy under the original.
			copy.components.AddRange(original.components.Select(c => c.CopyTo(copy)));
			foreach (var b in copy.components.OfType<MonoBehaviour>())
				b.awoken = b.started = false;
			Enable(copy.Behaviours());
			return copy;
		}
		// Takes the object and its children out of the scene at once.
		public static void Destroy(GameObject obj) {
			foreach (var o in obj.Tree())
				GameObject.all.Remove(o);
			obj.transform.parent = null;
			jobs.RemoveAll(j => !GameObject.all.Contains(j.owner.gameObject));
		}
	}

	// The host's part: Unity's player loop.
	public static class Engine {
		public static void NewScene() {
			GameObject.all.Clear();
			MonoBehaviour.Reset();
			PlayerPrefs.saved.Clear();
			Time.time = 0;
			Input.mousePosition = Vector3.zero;
			Input.touches = new Touch[0];
		}
		// Components added while the scene was built get Awake and OnEnable on the first frame.
		public static void Frame(float seconds) {
			Time.deltaTime = seconds;
			Time.time += seconds;
			var live = GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
			MonoBehaviour.Enable(live.Where(b => !b.awoken).ToList());
			foreach (var b in live.Where(b => !b.started).ToList()) {
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in live.ToList().Where(b => b.gameObject.activeInHierarchy && GameObject.all.Contains(b.gameObject)))
				b.Call("Update");
			MonoBehaviour.RunDueJobs();
			Input.mouseUp = false;
		}
	}
}
