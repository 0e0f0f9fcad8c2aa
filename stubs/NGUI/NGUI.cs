// Stand-in for the NGUI UI kit: the widgets, the tweens and the helpers the game's scripts call.
// A tween moves its value over its duration, then sends callWhenFinished to eventReceiver.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget { }

public static class UICamera
{
	public static GameObject hoveredObject;
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static void Destroy(Object obj) => Object.Destroy(obj);
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseInOut }

	/// <summary>
	/// This stub plays a tween once only, with two easing methods. NGUI's UITweener also has loop
	/// and ping-pong styles and more easing methods.
	/// </summary>
	public Method method;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public float duration;
	float elapsed;

	// Adds the tween to go or reuses the one there; a zero duration sets the end value at once.
	protected static T Begin<T>(GameObject go, float duration, System.Action<T> setup) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		setup(tween);
		if (duration <= 0f)
		{
			tween.Sample(1f);
			tween.enabled = false;
		}
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float f = System.Math.Min(1f, elapsed / duration);
		Sample(method == Method.EaseInOut ? f * f * (3f - 2f * f) : f);
		if (f < 1f - 1e-4f) return;
		Sample(1f);
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished);
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) => transform.localPosition = Vector3.Lerp(from, to, f);

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) =>
		Begin<TweenPosition>(go, duration, t => { t.from = go.transform.localPosition; t.to = pos; });
}

public class TweenScale : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) => transform.localScale = Vector3.Lerp(from, to, f);

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) =>
		Begin<TweenScale>(go, duration, t => { t.from = go.transform.localScale; t.to = scale; });
}

public class TweenRotation : UITweener
{
	public Quaternion from, to;
	protected override void Sample(float f) => transform.localRotation = Quaternion.Lerp(from, to, f);

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot) =>
		Begin<TweenRotation>(go, duration, t => { t.from = go.transform.localRotation; t.to = rot; });
}

public class TweenAlpha : UITweener
{
	public float from, to, value = 1f;

	protected override void Sample(float f)
	{
		value = from + (to - from) * f;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = value;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) =>
		Begin<TweenAlpha>(go, duration, t => { UIWidget w = go.GetComponent<UIWidget>(); t.from = w != null ? w.alpha : t.value; t.to = alpha; });
}
