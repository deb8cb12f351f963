using UnityEngine;



    /**
     * The PlayerWeapons is a parent for all the weapons which the player
     * ship can have. Depending on the weaponType, one of the weapon in the
     * subsets (Laser, Homing, Spreader or Bladen ) is going to be
     * initialized and then used. You don't have to care anymore, just call
     * setLevel(n) and like the P1941 weapon upgrade, the PlayerShip will
     * have more or less weapons available.
     */
public class PlayerWeapons : MonoBehaviour {

    public const int WEAPON_1 = 1;
    public const int WEAPON_2 = 2;
    public const int WEAPON_3 = 3;
    public const int WEAPON_4 = 4;
    
    public int weaponType;
    public Laser[] lasers;
    public Homing homing;
    public BladeSelector blade;

    /// <summary>
    /// WEAPON_1 layout by level. Level 0 shows the centre laser only. Level 1 shows only the two
    /// side lasers, tucked in at (±12, -8). Level 2 and up show all three, with the sides at (±32,
    /// -16).
    /// </summary>
    public void setLevel(int level) {
        switch (weaponType) {
            case WEAPON_1:
                //laser centre
                lasers[0].setLevel(level);
                lasers[0].gameObject.SetActive(level != 1);

                //lasers gauche
                lasers[1].setLevel(level);
                lasers[1].gameObject.SetActive(level > 0);
                lasers[1].transform.localPosition = level == 1 ?
                    new Vector2(-12, -8) : new Vector2(-32, -16);
                // synchro runs after the laser has been moved and had its level set.
                lasers[1].synchro();

                //lasers droit
                lasers[2].setLevel(level);
                lasers[2].gameObject.SetActive(level > 0);
                lasers[2].transform.localPosition = level == 1 ?
                    new Vector2(12, -8) : new Vector2(32, -16);
                lasers[2].synchro();

                break;
            case WEAPON_2:
                homing.setLevel(level);                
                break;
            // WEAPON_3 and any unknown type ignore the level.
            case WEAPON_3:
            default:
                break;
            case WEAPON_4:
                blade.setLevel(level);
                break;
        }
    }
}
