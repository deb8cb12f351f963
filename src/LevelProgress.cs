/*
 * Moves a ship marker along a bar from a start sprite to a flag sprite in proportion to how far
 * the music has progressed through the level's beats. init hides the widget on boss levels or else
 * places the marker at the bar's start. Update then recomputes the marker position and bar width
 * every frame from Director's time.
 */
using UnityEngine;

public class LevelProgress : MonoBehaviour
{
    public UISprite start;
    public UISprite flag;

    public UISprite bar;
    public UISprite ship;

    static LevelProgress _instance = null;
    /// <summary>
    /// Falls back to searching the scene when read before Awake has run.
    /// </summary>
    public static LevelProgress Instance
    {
        get 
        {
            if (_instance == null)
                _instance = FindObjectOfType<LevelProgress>();
        
            return _instance; 
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        float time = Director.Instance.Time;
        float beatsTime = MusicalTime.getBeatsTime(time);

        // Past the last beat the marker and bar stay where they were. Example: from 100 to 500 at
        // p 0.25 gives x 200 and a bar from the start's centre, 100 plus half its width long.
        if (beatsTime <= GameManager.lastBeatsOfLevel) 
        {
            float p = beatsTime / GameManager.lastBeatsOfLevel;

            // The track runs from the right edge of the start sprite to the left edge of the flag
            // sprite.
            float from = start.transform.localPosition.x + start.width/2f;
            float to = flag.transform.localPosition.x - flag.width/2f;
            Vector3 pos = ship.transform.localPosition;
            pos.x = Mathf.Lerp(from, to, p);
            ship.transform.localPosition = pos;

            bar.transform.localPosition = start.transform.localPosition;
            // The bar is anchored at the start sprite's centre, so its width adds half that
            // sprite's width to the covered distance.
            bar.width = Mathf.RoundToInt(start.width / 2f + (to - from) * p);
        }
    }

    public void init()
    {
        if (GameManager.Instance.isBossLevel())
        {
            gameObject.SetActive(false);
            return;
        }

        Vector3 pos = start.transform.localPosition;
        bar.transform.localPosition = pos;
        // Matches the Update formula at p 0: half the start width, truncated, with the marker
        // placed at the bar's end.
        bar.width = (int)(start.width / 2f);
        pos.x += bar.width;
        ship.transform.localPosition = pos;
    }
}
