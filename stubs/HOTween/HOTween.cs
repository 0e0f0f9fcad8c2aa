// Stand-in for HOTween: a tween that moves a Vector3 property of a component through a path of
// points at even speed per leg, then calls the completion callback.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear }
	public enum PathType { Curved }

	public class TweenParms
	{
		internal string property;
		internal Plugins.PlugVector3Path path;
		internal Action onComplete;

		public TweenParms Prop(string propertyName, Plugins.PlugVector3Path plugin)
		{
			property = propertyName;
			path = plugin;
			return this;
		}

		public TweenParms OnComplete(Action callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public static class HOTween
	{
		public static void To(object target, float duration, TweenParms parms)
		{
			Component c = (Component)target;
			PathTween t = c.gameObject.AddComponent<PathTween>();
			t.target = c;
			t.duration = duration;
			t.parms = parms;
		}
	}

	public class PathTween : MonoBehaviour
	{
		internal Component target;
		internal float duration, elapsed;
		internal TweenParms parms;

		void Update()
		{
			elapsed += Time.deltaTime;
			Vector3[] p = parms.path.points;
			float f = Math.Min(1f, elapsed / duration) * (p.Length - 1);
			int leg = Math.Min((int)f, Math.Max(0, p.Length - 2));
			Vector3 pos = p.Length == 1 ? p[0] : Vector3.Lerp(p[leg], p[leg + 1], f - leg);
			FieldInfo field = target.GetType().GetField(parms.property);
			if (field != null) field.SetValue(target, pos);
			else target.GetType().GetProperty(parms.property).SetValue(target, pos);
			if (elapsed < duration - 1e-4f) return;
			Destroy(this);
			parms.onComplete?.Invoke();
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path
	{
		internal readonly Vector3[] points;

		/// <summary>The stand-in moves through the points as given.</summary>
		public PlugVector3Path(Vector3[] path, EaseType easeType, bool relative, PathType pathType)
		{
			// The easing, relative flag and path type are ignored in this stub, so PathTween joins
			// the points with straight legs, whereas HOTween with PathType.Curved follows a curve
			// through them.
			points = path;
		}
	}
}
