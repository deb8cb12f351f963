/*
 * Scrolls a UITexture's UV rect: y runs continuously with Time.time, and horizontalScroll or
 * planetScroll start one eased shift of x driven by hCurve.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
	[Header("Vitesse de Scroll")]
	public float vScrollSpeed;
	public float hScrollSpeed;
	public float hScrollDelta;
	public AnimationCurve hCurve;
	
	[Header("Vitesse de Scroll de planetes")]
	public float planetScrollSpeed;
	
	public float planetScrollDelta;

	private bool _hScroll;
	private bool _planetScroll;

	private int _dir;
	private float _rectX;
	private float _f;
	
	private Rect _rect;
	private UITexture _texture;
	
	void Awake()
	{
		_texture = GetComponent<UITexture>();
	}
	
	void OnEnable()
	{
		Update();
	}
	
	void Update()
	{
		_rect = _texture.uvRect;
		
		// Uses scaled time, wrapped to the 0 to 1 range; for example, 10 s at speed 0.15 gives
		// 1.5, which wraps to 0.5.
		_rect.y = Time.time * vScrollSpeed;
		_rect.y %= 1;
		
		if (_hScroll){
			// Unscaled time keeps the shift moving while the game is paused. _f is shared, so
			// starting either scroll restarts the other's progress.
			_f += Time.unscaledDeltaTime * hScrollSpeed;
			_f = Mathf.Clamp01(_f);
			_rect.x = _rectX + hCurve.Evaluate(_f) * hScrollDelta * _dir;
			
			if (_f >= 1){
				_hScroll = false;
			}
		}

		if (_planetScroll){
			_f += Time.unscaledDeltaTime * planetScrollSpeed;
			_f = Mathf.Clamp01(_f);
			_rect.x = _rectX - hCurve.Evaluate(_f) * planetScrollDelta * _dir;
			
			if (_f >= 1){
				_planetScroll = false;
			}
		}
		
		_texture.uvRect = _rect;
	}
	
	public void horizontalScroll(int dir)
	{
		// The sign is inverted, so a positive dir moves x toward negative values; Mathf.Sign gives
		// 1 for 0, so 0 behaves like a positive dir.
		dir = -(int)Mathf.Sign(dir);
		_f = 0;
		_rectX = _texture.uvRect.x;
		_dir = dir;
		_hScroll = true;
	}

	public void planetScroll(int dir)
	{
		dir = (int)Mathf.Sign (dir);
		_f = 0;
		_rectX = _texture.uvRect.x;
		_dir = dir;
		_planetScroll = true;
	}
}
