/*
 * Sets a laser's look for each weapon level. setLevel sets the ray width, the impact and shoot
 * scales, and the colours of all three parts. A looping laser sound plays while the component is
 * enabled. synchro copies curve elapsed times from a master laser so linked beams animate in step.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
	public LaserRay laser;
	public LaserImpact impact;
	public LaserImpact shoot;

	/// <summary>
	/// Starts at 0, so setLevel(0) on a fresh component returns early and keeps the prefab's own
	/// look.
	/// </summary>
	private int _currentLevel;
	private AudioSource _source;

	/// <summary>
	/// These start/end colour pairs are passed unchanged to setColors on the ray, impact and shoot
	/// parts.
	/// </summary>
	Vector4 _colorBlueStart = new Vector4(0.45f, 0.5f, 1.0f, 1.0f);
	Vector4 _colorBlueEnd = new Vector4(0.6f, 0.5f, 1.0f, 1.0f);
	
	Vector4 _colorVioletStart = new Vector4(0.06f, 0.5f, 1.0f, 1.0f);
	Vector4 _colorVioletEnd = new Vector4(0.16f, 0.5f, 1.0f, 1.0f);
	
	Vector4 _colorRedStart = new Vector4(0.95f, 0.5f, 1.0f, 1.0f);
	Vector4 _colorRedEnd = new Vector4(1.0f, 0.5f, 1.0f, 1.0f);
	
	public Laser master;

	void OnEnable()
	{
		// The null check keeps repeated enables from stacking a second loop. OnDisable stops and
		// clears the source so the next enable starts a fresh one.
		if (_source == null)
			_source = SoundManager.Instance.PlaySound("sfx_ingame_laser1_loop");
	}

	void OnDisable()
	{
		if (_source != null)
		{
			_source.Stop();
			_source = null;
		}
	}

	public void synchro()
	{
		if (master != null)
		{
			// Curves are paired by index in GetComponents order, over the master's count. The ray
			// and shoot objects need the same curve components in the same order as the master's.
			LerpExtendedCurve[] mcurves = master.laser.GetComponents<LerpExtendedCurve>();
			LerpExtendedCurve[] curves = laser.GetComponents<LerpExtendedCurve>();
			for (int i = 0; i < mcurves.Length; ++i)
				curves[i].timeElased = mcurves[i].timeElased;

			mcurves = master.shoot.GetComponents<LerpExtendedCurve>();
			curves = shoot.GetComponents<LerpExtendedCurve>();
			for (int i = 0; i < mcurves.Length; ++i)
				curves[i].timeElased = mcurves[i].timeElased;
		}
	}

	public void setLevel(int level)
	{
		// Only the top is clamped. A negative level matches no case and only updates
		// _currentLevel.
		if (level > 4) // saturation
			level = 4; 

		if (level == _currentLevel)
			return;

		_currentLevel = level;
		switch(level)
		{
		case 0: // FIRST LVL BLUE
			laser.LaserWidth = 0.5f;
			laser.setColors(_colorBlueStart, _colorBlueEnd);

			impact.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			impact.setColors(_colorBlueStart, _colorBlueEnd);

			shoot.transform.localScale = new Vector3(0.3f, 0.5f, 1.0f);
			shoot.setColors(_colorBlueStart, _colorBlueEnd);
			break;
		case 1: // SECOND LVL BLUE
			laser.LaserWidth = 0.75f;

			impact.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
			impact.setColors(_colorBlueStart, _colorBlueEnd);

			shoot.transform.localScale = new Vector3(0.4f, 0.625f, 1.0f);
			shoot.setColors(_colorBlueStart, _colorBlueEnd);
			break;
		case 2: // THIRD LVL BLUE
			laser.setColors(_colorBlueStart, _colorBlueEnd);
			// Objects named Laser_Center get a wider ray from level 2 up.
			laser.LaserWidth = this.name == "Laser_Center" ? 1.3f : 0.8f;

			impact.transform.localScale = Vector3.one;
			impact.setColors(_colorBlueStart, _colorBlueEnd);

			shoot.transform.localScale = new Vector3(0.5f, 0.75f, 1.0f);
			shoot.setColors(_colorBlueStart, _colorBlueEnd);
			break;
		case 3: // FIRST LVL PURPLE
			laser.setColors(_colorVioletStart, _colorVioletEnd);
			laser.LaserWidth = this.name == "Laser_Center" ? 1.5f : 1.0f;

			impact.transform.localScale = Vector3.one;
			impact.setColors(_colorVioletStart, _colorVioletEnd);

			shoot.transform.localScale = new Vector3(0.6f, 0.8f, 1.0f);
			shoot.setColors(_colorVioletStart, _colorVioletEnd);
			break;
		case 4: // SECOND LVL PURPLE
			laser.setColors(_colorRedStart, _colorRedEnd);
			laser.LaserWidth = this.name == "Laser_Center" ? 1.5f : 1.2f;

			impact.transform.localScale = Vector3.one;
			impact.setColors(_colorRedStart, _colorRedEnd);

			shoot.transform.localScale = new Vector3(0.6f, 0.8f, 1.0f);
			shoot.setColors(_colorRedStart, _colorRedEnd);
			break;
		}
	}
}
