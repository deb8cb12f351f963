/*
 * Displays the selected planet's texture and slides it horizontally with the inherited
 * TweenPosition and TransitionWidget. hide(dir) stores dir and sets the tween's from x to
 * -|x|*dir, while show(dir) uses |x|*dir, so leaving and re-entering use mirrored offsets. When
 * Leave finishes, onFinish loads planet _current + dir, calls WorldSelectUI.onPlanetHided and
 * shows the sprite again from the stored side; a finished ComeIn reactivates WorldSelectUI
 * instead.
 */
using UnityEngine;

public class PlanetSprite : MenuButton 
{
	private int _dir;


	private UITexture _texture;
	

	private int _current = 1;
	

	public override void Awake()
	{
		_texture = GetComponent<UITexture>();
		
		_collider = GetComponent<BoxCollider2D>();

		_position = GetComponent<TweenPosition>();

        _transition = GetComponent<TransitionWidget>();

        _transition.SetToEnd();
		
	}


    public override void OnEnable()
    {
    }


    public void setPlanet(int world)
    {
		// Because _current starts at 1, calling setPlanet(1) first loads nothing and keeps the
		// texture already assigned.
		if( world == _current)
			return;
		
		_current = world;

		// World 3 loads Textures/Planets/Level_03, since D2 pads the number to two digits.
		_texture.mainTexture = (Texture2D)Resources.Load("Textures/Planets/Level_" + _current.ToString("D2"));
    }



    public override void show()
    {
        show(_dir);
    }


    public void show(int dir)
    { 
		if( dir == 0)
			return;

		Vector3 v = _position.from;

		v.x = Mathf.Abs(v.x) * dir;

		_position.from = v;

		
		_transition.ComeIn();
    }


    public void hide(int dir)
    {
		if( dir == 0)
			return;
		
		_dir = dir;

		Vector3 v = _position.from;

		v.x = -Mathf.Abs(v.x) * _dir;

		_position.from = v;
		

        _transition.Leave();
    }


    public override void onFinish()
    {
        if(_transition.IsPlayed)
            WorldSelectUI.Instance.activate();
        else
        {
            setPlanet(_current + _dir);

            WorldSelectUI.Instance.onPlanetHided(_dir);

            show();
        }
    }
}
