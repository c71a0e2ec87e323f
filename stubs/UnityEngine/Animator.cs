// Stand-in for the Unity engine: Animator, a parameter store and a plain state player fed by the host's controller data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string _name;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			_name = name;
			this.normalizedTime = normalizedTime;
		}

		internal string Name { get { return _name; } }
		public float normalizedTime { get; private set; }
	}

	public class Animator : Behaviour
	{
		[Serializable]
		internal class State
		{
			public string name;
			public float length;
			public StateMachineBehaviour[] behaviours;
		}

		// The host's controller data; a clone gets its own copies of the behaviours on first use.
		internal List<State> states = new List<State>();
		[NonSerialized] internal bool ownStates;
		internal List<string> layers = new List<string> { "Base Layer" };
		readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
		readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
		[NonSerialized] State _current, _next;
		[NonSerialized] bool _leave;
		[NonSerialized] float _time;

		public float speed { get; set; } = 1f;

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}

		public void SetBool(int id, bool value)
		{
			bool was;
			_bools.TryGetValue(id, out was);
			_bools[id] = value;
			// Parameters drive states only when their hash matches a state name, and turning a
			// bool off asks for a state named "!" plus that name; in Unity the controller's
			// transitions decide instead.
			if (value && !was) Request(id);
			else if (!value && _next != null && StringToHash(_next.name) == id) _next = null;
			else if (!value && _current != null && StringToHash(_current.name) == id) _leave = true;
			if (!value && was) Request(StringToHash("!" + states.Find(x => StringToHash(x.name) == id)?.name));
		}

		public void SetFloat(int id, float value)
		{
			if (value != 0f && GetFloat(id) == 0f) Request(id);
			_floats[id] = value;
		}

		public float GetFloat(int id)
		{
			float v;
			return _floats.TryGetValue(id, out v) ? v : 0f;
		}

		public void SetTrigger(int id)
		{
			Request(id);
		}

		public int GetLayerIndex(string layerName)
		{
			return layers.IndexOf(layerName);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			_weights[layerIndex] = weight;
		}

		public float GetLayerWeight(int layerIndex)
		{
			float w;
			return _weights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f);
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			Own();
			foreach (var s in states)
				foreach (var b in s.behaviours)
					if (b is T) return (T)b;
			return null;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// The layer index is ignored, and the one current state (named Idle when none plays)
			// is reported for every layer, unlike Unity, which reports the state of the given
			// layer.
			return _current == null ? new AnimatorStateInfo("Idle", _time) : new AnimatorStateInfo(_current.name, _time);
		}

		public void ForceStateNormalizedTime(float normalizedTime)
		{
			_time = normalizedTime;
		}

		void Own()
		{
			if (ownStates) return;
			ownStates = true;
			states = states.ConvertAll(d => new State { name = d.name, length = d.length, behaviours = Array.ConvertAll(d.behaviours, b => (StateMachineBehaviour)b.ShallowCopy()) });
		}

		// Transitions happen at the animator's next update, as in Unity.
		void Request(int id)
		{
			Own();
			State s = states.Find(x => StringToHash(x.name) == id);
			if (s != null) _next = s;
		}

		void Enter(State s)
		{
			if (_current != null) Exit();
			_current = s;
			_time = 0f;
			foreach (var b in s.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
		}

		void Exit()
		{
			State s = _current;
			var info = GetCurrentAnimatorStateInfo(0);
			_current = null;
			_time = 0f;
			foreach (var b in s.behaviours) b.OnStateExit(this, info, 0);
		}

		// A state plays once over its length, OnStateUpdate each frame, then exits back to idle.
		internal void Advance(float deltaTime)
		{
			State next = _next;
			bool leave = _leave;
			_next = null;
			_leave = false;
			if (next != null) Enter(next);
			else if (leave && _current != null) Exit();
			if (next != null || leave) return;
			if (_current == null)
			{
				_time += deltaTime * speed;
				return;
			}
			State s = _current;
			_time += deltaTime * speed / (s.length > 0f ? s.length : 1f);
			foreach (var b in s.behaviours) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
			if (_current == s && _time >= 1f) Exit();
		}
	}
}
