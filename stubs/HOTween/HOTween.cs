// Stand-in for the HOTween tween library: a small working replacement written from the game's calls.
// A tween moves a public int, float or Vector3 field or property of its target over game time; a
// hidden runner object in the scene steps every running tween once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutSine,
		EaseOutElastic
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public class TweenParms
	{
		internal readonly List<Tuple<string, object, bool>> Props = new List<Tuple<string, object, bool>>();
		internal EaseType EaseType;
		internal int LoopCount = 1;
		internal LoopType LoopType;
		internal Action UpdateCall, StepCompleteCall, CompleteCall;

		public TweenParms Prop(string name, object value) { return Prop(name, value, false); }

		public TweenParms Prop(string name, object value, bool isRelative)
		{
			Props.Add(Tuple.Create(name, value, isRelative));
			return this;
		}

		public TweenParms Ease(EaseType ease) { EaseType = ease; return this; }

		/// <summary>
		/// -1 loops for ever.
		/// </summary>
		public TweenParms Loops(int loops, LoopType loopType) { LoopCount = loops; LoopType = loopType; return this; }

		public TweenParms OnUpdate(Action call) { UpdateCall = call; return this; }
		public TweenParms OnStepComplete(Action call) { StepCompleteCall = call; return this; }
		public TweenParms OnComplete(Action call) { CompleteCall = call; return this; }
	}

	public abstract class Tween
	{
		/// <summary>
		/// Advances by dt seconds; true once finished.
		/// </summary>
		internal abstract bool Step(float dt);
	}

	public class Tweener : Tween
	{
		readonly object _target;
		readonly float _duration;
		readonly TweenParms _parms;
		MemberInfo[] _members;
		object[] _from, _to;
		float _time;
		int _loop;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			_target = target;
			_duration = duration;
			_parms = parms;
		}

		/// <summary>
		/// Start values are read when the tween first runs, so a tween in a sequence starts where the
		/// one before it ended.
		/// </summary>
		internal override bool Step(float dt)
		{
			UnityEngine.Object o = _target as UnityEngine.Object;
			if ((object)o != null && o == null)
			{
				return true;
			}
			if (_members == null)
			{
				Type type = _target.GetType();
				int n = _parms.Props.Count;
				_members = new MemberInfo[n];
				_from = new object[n];
				_to = new object[n];
				for (int i = 0; i < n; i++)
				{
					var p = _parms.Props[i];
					_members[i] = (MemberInfo)type.GetField(p.Item1) ?? type.GetProperty(p.Item1);
					_from[i] = Get(_members[i]);
					_to[i] = Convert(p.Item2, _from[i]);
					if (p.Item3)
					{
						_to[i] = Lerp(_from[i], _to[i], 1, true);
					}
				}
			}
			_time = Math.Min(_time + dt, _duration);
			float t = _duration > 0 ? _time / _duration : 1;
			if (_parms.LoopType == LoopType.Yoyo && _loop % 2 == 1)
			{
				t = 1 - t;
			}
			for (int i = 0; i < _members.Length; i++)
			{
				Set(_members[i], Lerp(_from[i], _to[i], Ease(t), false));
			}
			_parms.UpdateCall?.Invoke();
			if (_time < _duration)
			{
				return false;
			}
			_time = 0;
			_loop++;
			_parms.StepCompleteCall?.Invoke();
			if (_loop != _parms.LoopCount)
			{
				return false;
			}
			_parms.CompleteCall?.Invoke();
			return true;
		}

		float Ease(float t)
		{
			switch (_parms.EaseType)
			{
				case EaseType.EaseOutSine:
					return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseOutElastic:
					return t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
				default:
					return t;
			}
		}

		object Get(MemberInfo m)
		{
			FieldInfo f = m as FieldInfo;
			return f != null ? f.GetValue(_target) : ((PropertyInfo)m).GetValue(_target);
		}

		void Set(MemberInfo m, object value)
		{
			FieldInfo f = m as FieldInfo;
			if (f != null)
			{
				f.SetValue(_target, value);
			}
			else
			{
				((PropertyInfo)m).SetValue(_target, value);
			}
		}

		static object Convert(object value, object like)
		{
			return value is Vector3 ? value : System.Convert.ChangeType(value, like.GetType());
		}

		/// <summary>
		/// a + (b - a) * t, or a + b where add is set; an int is rounded.
		/// </summary>
		static object Lerp(object a, object b, float t, bool add)
		{
			if (a is Vector3)
			{
				Vector3 va = (Vector3)a, vb = (Vector3)b;
				return add ? va + vb : va + (vb - va) * t;
			}
			float fa = System.Convert.ToSingle(a), fb = System.Convert.ToSingle(b);
			float f = add ? fa + fb : fa + (fb - fa) * t;
			return a is int ? (object)(int)Math.Round(f) : f;
		}
	}

	public class SequenceParms
	{
	}

	/// <summary>
	/// Plays the appended tweens one after another.
	/// </summary>
	public class Sequence : Tween
	{
		readonly List<Tween> _tweens = new List<Tween>();

		public Sequence(SequenceParms parms)
		{
		}

		public void Append(Tween tween)
		{
			HOTween.Running.Remove(tween);
			_tweens.Add(tween);
		}

		public void Play() { HOTween.Add(this); }

		internal override bool Step(float dt)
		{
			while (_tweens.Count > 0 && _tweens[0].Step(dt))
			{
				_tweens.RemoveAt(0);
				dt = 0;
			}
			return _tweens.Count == 0;
		}
	}

	public static class HOTween
	{
		internal static readonly List<Tween> Running = new List<Tween>();
		static HOTweenRunner _runner;

		public static void Init(bool permanentInstance, bool renameInstance, bool allowOverwriteManager)
		{
		}

		/// <summary>
		/// Starts at once; a tween whose target object is destroyed stops.
		/// </summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tween = new Tweener(target, duration, parms);
			Add(tween);
			return tween;
		}

		internal static void Add(Tween tween)
		{
			if (_runner == null)
			{
				_runner = new GameObject("HOTween").AddComponent<HOTweenRunner>();
			}
			Running.Add(tween);
		}

		internal static void Update(float dt)
		{
			foreach (Tween tween in Running.ToArray())
			{
				if (tween.Step(dt))
				{
					Running.Remove(tween);
				}
			}
		}
	}

	public class HOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
