// Stand-in for HOTween (Holoville.HOTween): not HOTween. A tween moves a property from its value to the target value
// over game time after its delay, then runs its OnComplete callback; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal float delay;
		internal Action on_complete;
		public TweenParms Prop(string name, object value) { props.Add(new KeyValuePair<string, object>(name, value)); return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms OnComplete(Action callback) { on_complete = callback; return this; }
	}

	public static class HOTween
	{
		class Tween { public object target; public TweenParms parms; public float duration, start; public Dictionary<PropertyInfo, object> from; }
		static List<Tween> tweens = new List<Tween>();

		public static void To(object target, float duration, TweenParms parms)
		{
			if (tweens.Count == 0 && !Engine.tickers.Contains(Tick)) Engine.tickers.Add(Tick);
			tweens.Add(new Tween { target = target, parms = parms, duration = duration, start = Time.time + parms.delay });
		}

		static void Tick()
		{
			foreach (Tween t in tweens.ToArray())
			{
				var o = t.target as UnityEngine.Object;
				if (!ReferenceEquals(o, null) && (o == null || (o is Component && ((Component)o).gameObject == null))) { tweens.Remove(t); continue; }
				if (Time.time < t.start) continue;
				if (t.from == null)
				{
					t.from = new Dictionary<PropertyInfo, object>();
					foreach (var p in t.parms.props) { PropertyInfo pi = t.target.GetType().GetProperty(p.Key); t.from[pi] = pi.GetValue(t.target); }
				}
				float k = t.duration <= 0 ? 1 : Math.Min(1, (Time.time - t.start) / t.duration);
				foreach (var p in t.parms.props)
				{
					PropertyInfo pi = t.target.GetType().GetProperty(p.Key);
					object a = t.from[pi], b = p.Value;
					// Only Vector3 and float properties are interpolated here, linearly. Any other
					// type keeps its start value and jumps to the target at the end, whereas
					// HOTween also tweens types such as Color and int.
					pi.SetValue(t.target, a is Vector3 ? Vector3.Lerp((Vector3)a, (Vector3)b, k) : a is float ? Mathf.Lerp((float)a, Convert.ToSingle(b), k) : (k < 1 ? a : b));
				}
				if (k >= 1)
				{
					tweens.Remove(t);
					if (t.parms.on_complete != null) t.parms.on_complete();
				}
			}
		}
	}
}
