// Stand-in for the NGUI controls and tweens (not rebuilt here): buttons, scroll views, bars, grids and position tweens, without input or drawing.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButton : UIWidgetContainer
{
}

// Nobody drags in a console; ResetPosition puts the panel back where it started.
public class UIScrollView : MonoBehaviour
{
	bool captured;
	Vector3 startPosition;
	Vector2 startOffset;

	public bool isDragging => false;

	void Awake()
	{
		Capture();
	}

	void Capture()
	{
		if (captured)
			return;
		captured = true;
		startPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			startOffset = panel.clipOffset;
	}

	public void ResetPosition()
	{
		Capture();
		transform.localPosition = startPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset = startOffset;
	}
}

public class UIProgressBar : UIWidgetContainer
{
	float clampedValue;

	// Kept between 0 and 1, as the bar shows it.
	public float value
	{
		get { return clampedValue; }
		set { clampedValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIGrid : UIWidgetContainer
{
	// No-op: it only nudges the grid so its rows are inside the visible panel area, and nothing is drawn here;
	// callers set each row's localPosition themselves.
	public void ConstrainWithinPanel()
	{
	}
}

// Plays from the start toward the end over `duration` real seconds while enabled and active.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor { get; private set; }

	public void ResetToBeginning()
	{
		tweenFactor = 0f;
		Sample(0f);
	}

	void Update()
	{
		if (tweenFactor >= 1f)
			return;
		tweenFactor = duration <= 0f ? 1f : Mathf.Clamp01(tweenFactor + Time.unscaledDeltaTime / duration);
		Sample(tweenFactor);
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}
