/*
 * On each enable it picks the sprite, material and collider radius from getShipPower(2).
 */
using UnityEngine;

public class Spread : MonoBehaviour
{
	public Sprite[] sprites;
	public Material[] colors;

	SpriteRenderer _sprite;
	CircleCollider2D _collider;

	void OnEnable()
	{
		_sprite = GetComponentInChildren<SpriteRenderer>();
		_collider = GetComponent<CircleCollider2D>();

		// The cast truncates, so 1.9 counts as 1. Power 3 picks sprite 2, colors[1] and radius 24.
		int power = (int) ShipSelector.Instance.getShipPower(2);
		if (power < 1)
		{
			_sprite.sprite = sprites[0];
			_sprite.material = colors[0];
			_collider.radius = 3.5f;
		}
		else if (power == 1)
		{
			_sprite.sprite = sprites[1];
			_sprite.material = colors[0];
			_collider.radius = 10f;
		}
		else if (power >= 2)
		{
			_sprite.sprite = sprites[2];
			_sprite.material = colors[power-2];
			_collider.radius = 24f;
		}
	}
}
