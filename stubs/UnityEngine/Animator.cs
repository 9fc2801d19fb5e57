// Stand-in for the Unity engine, written from the game scripts' calls: a plain Animator. The
// controller asset and its clips are missing, so the host gives each animator its layers, states
// and transitions (AddLayer, AddTransition); a transition fires when its condition holds or when
// the state's time is up. A state may hold a bone at a pose (AddPose), as a clip moves it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		/// <summary>Animator.StringToHash of "Layer.State".</summary>
		public int nameHash;
		public float time;
	}

	public class Animator : Behaviour
	{
		class Transition
		{
			public string from;
			public string to;
			public Func<Animator, bool> when;
			public float exitTime;
		}

		class Layer
		{
			public string name;
			public string defaultState;
			public readonly List<Transition> transitions = new List<Transition>();
		}

		/// <summary>While the layer is in the state, the bone stands at position; else at rest.</summary>
		[Serializable]
		class Pose
		{
			public int layer;
			public string state;
			public Transform bone;
			public Vector3 position;
			public Vector3 rest;
		}

		// The layers are the controller: clones share them, while the state below is each
		// animator's own.
		List<Layer> layers = new List<Layer>();
		List<Pose> poses = new List<Pose>();
		[NonSerialized] string[] current;
		[NonSerialized] float[] timeInState;
		[NonSerialized] Dictionary<string, object> parameters;

		public int layerCount { get { return layers.Count; } }

		/// <summary>Host: adds a layer that starts in defaultState.</summary>
		public int AddLayer(string layerName, string defaultState)
		{
			layers.Add(new Layer { name = layerName, defaultState = defaultState });
			return layers.Count - 1;
		}

		/// <summary>Host: from state (null for any state) to state when the condition holds, or when
		/// exitTime seconds have passed in the state if exitTime is above 0 (with no condition, the
		/// time alone decides).</summary>
		public void AddTransition(int layer, string from, string to, Func<Animator, bool> when, float exitTime = 0f)
		{
			layers[layer].transitions.Add(new Transition { from = from, to = to, when = when, exitTime = exitTime });
		}

		/// <summary>Host: while the layer is in the state, the bone stands at the local position.</summary>
		public void AddPose(int layer, string state, Transform bone, Vector3 localPosition)
		{
			poses.Add(new Pose { layer = layer, state = state, bone = bone, position = localPosition, rest = bone.localPosition });
		}

		void EnsureState()
		{
			if (current != null && current.Length == layers.Count)
				return;
			current = new string[layers.Count];
			timeInState = new float[layers.Count];
			for (int i = 0; i < layers.Count; i++)
				current[i] = layers[i].defaultState;
			if (parameters == null)
				parameters = new Dictionary<string, object>();
		}

		/// <summary>Host: the state a layer is in.</summary>
		public string CurrentState(int layer)
		{
			EnsureState();
			return layer < current.Length ? current[layer] : null;
		}

		internal void Step(float dt)
		{
			EnsureState();
			for (int i = 0; i < layers.Count; i++)
			{
				timeInState[i] += dt;
				foreach (Transition t in layers[i].transitions)
				{
					if ((t.from != null && t.from != current[i]) || t.to == current[i])
						continue;
					bool timeUp = t.exitTime <= 0f || timeInState[i] >= t.exitTime;
					if (timeUp && (t.when == null || t.when(this)))
					{
						current[i] = t.to;
						timeInState[i] = 0f;
						break;
					}
				}
			}
			foreach (Pose pose in poses)
				if (!poses.Exists(p => p.bone == pose.bone && current[p.layer] == p.state))
					pose.bone.localPosition = pose.rest;
			foreach (Pose pose in poses)
				if (current[pose.layer] == pose.state)
					pose.bone.localPosition = pose.position;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			EnsureState();
			if (layerIndex < 0 || layerIndex >= layers.Count)
				return new AnimatorStateInfo();
			return new AnimatorStateInfo
			{
				nameHash = StringToHash(layers[layerIndex].name + "." + current[layerIndex]),
				time = timeInState[layerIndex]
			};
		}

		/// <summary>Transitions are instant here, so a layer is never between states.</summary>
		public bool IsInTransition(int layerIndex) { return false; }

		public void SetLayerWeight(int layerIndex, float weight) { }

		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public bool GetBool(string name) { return Get(name, false); }
		public int GetInteger(string name) { return Get(name, 0); }

		void Set(string name, object value)
		{
			EnsureState();
			parameters[name] = value;
		}

		T Get<T>(string name, T fallback)
		{
			EnsureState();
			object value;
			return parameters.TryGetValue(name, out value) && value is T ? (T)value : fallback;
		}

		/// <summary>A fixed hash of the name (FNV-1a), never 0 for a non-empty name.</summary>
		public static int StringToHash(string name)
		{
			if (string.IsNullOrEmpty(name))
				return 0;
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name)
				{
					hash ^= c;
					hash *= 16777619;
				}
				return hash == 0 ? 1 : (int)hash;
			}
		}
	}
}
