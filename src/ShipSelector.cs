/*
 * Owns the array of ShipIndicator slots and tracks which one is current, how many ships remain and
 * the power each destroyed ship had. setEnabled opens or closes selection by selecting or
 * deselecting the current slot and enabling or disabling the others. select, selectShip and
 * switchTo change the current slot. destroyCurrentShip, resetShip and the release methods keep the
 * available count in step with the indicators' destroyed flags, and powerMultiply turns the
 * current ship's power into a multiplier. The counters and the destroyed-power array are sized for
 * four ships.
 */
using UnityEngine;

public class ShipSelector : MonoBehaviour
{
    public ShipIndicator[] indicators;
    /// <summary>
    /// Power ceiling for one ship; indicators stop accepting power at this value.
    /// </summary>
    public int maxLevel;
    public float powerPerLevel;

    /// <summary>
    /// Base multiplier for each whole power level; it needs an entry for every level a ship can
    /// reach.
    /// </summary>
    public float[] LevelsPower;

    public GameObject lockCollider;

    bool _enabled;
    int _currentSelected;

    static ShipSelector _instance = null;
    public static ShipSelector Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<ShipSelector>();
            return _instance;
        }
    }

    /// <summary>
    /// Ships not destroyed; starts at four, matching the fixed size of _powerDestroyed.
    /// </summary>
    int _shipAvailable = 4;
    /// <summary>
    /// Power each ship had when it was destroyed, indexed by ship id.
    /// </summary>
    float[] _powerDestroyed = new float[4];

    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        // Each enable closes selection and turns off input on every indicator.
        setEnabled(false);
        setActive(false);
    }

    public void setEnabled(bool enabled)
    {
        _enabled = enabled;

        for (int i = 0; i < indicators.Length; ++i)
        {
            if (enabled)
            {
                if (i == _currentSelected)
                {
                    indicators[i].select();
                }
                else
                {
                    indicators[i].enable();
                }
            }
            else
            {
                if (i == _currentSelected)
                {
                    indicators[i].deselect();
                }
                else
                {
                    indicators[i].disable();
                }
            }
        }
    }

    public void setActive(bool b)
    {
        for (int i = 0; i < indicators.Length; ++i)
        {
            indicators[i].setActive(b);
        }
    }

    public bool isEnabled()
    {
        return _enabled;
    }

    public int currentSelected
    {
        get { return _currentSelected; }
        set { _currentSelected = value; }
    }

    public float currentShipPower
    {
        get { return indicators[_currentSelected].power; }
        set { indicators[_currentSelected].power = value; }
    }

    public float powerMultiply
    {
        get 
        {
            // Example: power 1.5 with LevelsPower[1] 2 and powerPerLevel 1 gives 2.5; for ship 1
            // at level 1 that is halved to 1.25. Ship 0 is divided by 3 from power 2, ship 1 by 3
            // from level 2.
            int level = (int)currentShipPower;
            float fraction = currentShipPower - level;
            float mult = LevelsPower[level] + fraction * powerPerLevel;

            if (_currentSelected == 0 && currentShipPower >= 2)
                mult /= 3f;
            else if (_currentSelected == 1)
                if (level == 1)
                    mult /= 2f;
                else if (level >= 2)
                    mult /= 3f;
            return mult;
        }
    }

    public int nextAvailableShip
    {
        get
        {
            int count = indicators.Length;
            // Scans the other slots in order after the current one, wrapping round. Example: four
            // ships, current 2, ship 3 destroyed: returns 0. -1 means every other ship is
            // destroyed.
            for (int i = 1; i < count; i++)
            {
                int index = (_currentSelected + i) % count;
                if (! indicators[index].destroyed)
                    return index;
            }
            return (-1);
        }
    }

    public float getDestroyedShipPower(int id)
    {
        return _powerDestroyed[id];
    }

    /// <summary>
    /// Select the ship with the id in parameter.
    /// </summary>
    /// <param name="shipId">Ship identifier</param>
    public void select(int shipId)
    {
        for (int i = 0; i < indicators.Length; ++i)
        {
            if (i == shipId)
            {
                indicators[i].select();
            }
            else
            {
                indicators[i].deselect();
            }
        }

        // _currentSelected is updated only after every indicator has changed.
        _currentSelected = shipId;
    }

    public void selectShip(int shipId, bool highlighted)
    {
        // Applies the look at once without animation, unlike select.
        for (int i = 0; i < indicators.Length; ++i)
        {
            indicators[i].setSelected(i == shipId, highlighted);
        }

        _currentSelected = shipId;
    }

    /// <summary>
    /// Switch to the ship in parameter
    /// </summary>
    /// <param name="shipId">Ship idnetifier</param>
    public void switchTo(int shipId)
    {
        _currentSelected = shipId;

        // The indicator is enabled first; select runs only while selection is open.
        indicators[shipId].enable();

        if (_enabled)
        {
            indicators[shipId].select();
        }
    }

    public void addPower(float percent)
    {
        indicators[_currentSelected].addPower(percent);

        // The achievement check uses power at or above maxLevel, even when the indicator returned
        // early.
        if (indicators[_currentSelected].power >= maxLevel)
            AchievementManager.maxPowerShip(_currentSelected);
    }

    public float getShipPower(int id)
    {
        return indicators[id].power;
    }

    public void setShipPower(int id, float power)
    {
        indicators[id].power = power;
    }

    public void destroyCurrentShip()
    {
        // The count drops before destroy is called, so the ship that brings it to zero is treated
        // as the last one and keeps its power.
        _shipAvailable--;
        
        // Power is stored before destroy lowers it.
        _powerDestroyed[currentSelected] = indicators[currentSelected].power;

        indicators[currentSelected].destroy(_shipAvailable <= 0);
    }

    public void resetAllShips()
    {
        for (int i = 0; i < indicators.Length; i++)
        {
            indicators[i].reinit();
        }

        _powerDestroyed = new float[4];

        _shipAvailable = 4;
    }

    public void resetShip(int id)
    {
        indicators[id].reinit();

        _powerDestroyed[id] = 0f;

        _shipAvailable++;
    }

    public int releaseRandomShip(bool anim)
    {
        // With all four ships available there is nothing to release and -1 is returned; otherwise
        // random ids are tried until a release succeeds, as only destroyed ships accept it.
        if (_shipAvailable == 4)
            return -1;
        bool released = false;
        int id;
        do
        {
            id = Random.Range(0, 4);
            released = indicators[id].release(anim);
        } while (!released);
        _shipAvailable++;
        return id;
    }

    public bool releaseShip(int id)
    {
        // Ids above 3 are rejected. A revived ship counts as available again.
        if (id >= 4)
            return false;
        if (!indicators[id].release(true))
            return false;
        _shipAvailable++;
        return true;
    }

    public void releaseMainShip()
    {
        // The count rises only when the ship was actually destroyed; the indicator is enabled
        // either way.
        if (indicators[_currentSelected].release(false))
            _shipAvailable++;
        indicators[_currentSelected].enable();
    }
}
