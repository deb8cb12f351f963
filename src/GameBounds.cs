/*
 * Sizes the game area at startup from the main camera, forcing its aspect to 0.6, then builds two
 * bounding boxes and places edge colliders just outside the view. With orthographicSize 10 the
 * half extents are 6 by 10, so ScreenBorderBounds is 12 by 20 around this transform.
 */
using UnityEngine;

/*
 *	A class that handles game area's property :
 *	* Two "Bounds", GameBorderBounds and ScreenBorderBounds, defining BoundingBoxes for Garbage Collecting purpose depending on what's on screen
 *	* Four "Colliders" (left, right, down, up), defining game area's limits for ship 
 */
public class GameBounds : MonoBehaviour
{
    private static GameBounds _instance = null;
    public static GameBounds Instance
    {
        get
        {
            return _instance;
        }
    }

    public float BoundsThickness;
    public float BoundsMargin;
    public float OffsetY;
    public float OffsetYCollider;
    public Bounds GameBorderBounds
    {
        get;
        private set;
    }
    public Bounds ScreenBorderBounds
    {
        get;
        private set;
    }

    private Camera _game_camera;

    private void Awake()
    {
        _instance = this;

        this._game_camera = Camera.main;
        this._game_camera.aspect = 0.6f;

        Vector2 screen_dimensions = new Vector2(this._game_camera.orthographicSize * this._game_camera.aspect, this._game_camera.orthographicSize);

        // OffsetY stretches the box downward only: with half height 10 and OffsetY 0.5 the center
        // drops by 5 and the height becomes 30, spanning 20 below to 10 above, so the top edge
        // stays on the screen's.
        this.GameBorderBounds = new Bounds(
            new Vector3(this.transform.position.x, this.transform.position.y - this.OffsetY * screen_dimensions.y * 1.0f, this.transform.position.z),
            new Vector3(screen_dimensions.x * 2.0f, screen_dimensions.y * 2.0f * (1.0f + this.OffsetY)));

        this.ScreenBorderBounds = new Bounds(
            new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z),
            new Vector3(screen_dimensions.x * 2.0f, screen_dimensions.y * 2.0f));


        // Colliders go by component order: 0 left, 1 right, 2 bottom, 3 top, each BoundsThickness
        // thick and BoundsMargin beyond the edge. A negative OffsetYCollider moves only the bottom
        // wall inward, a positive one only the top wall outward.
        BoxCollider2D[] colliders = this.GetComponents<BoxCollider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].offset = new Vector2(
                    i == 0 ? -screen_dimensions.x - this.BoundsThickness / 2.0f - this.BoundsMargin : (i == 1 ? screen_dimensions.x + this.BoundsThickness / 2.0f + this.BoundsMargin : 0),
                    i == 2 ? -screen_dimensions.y * (1.0f + Mathf.Min(0.0f, this.OffsetYCollider)) - this.BoundsThickness / 2.0f - this.BoundsMargin : (i == 3 ? screen_dimensions.y * (1.0f + Mathf.Max(0.0f, this.OffsetYCollider)) + this.BoundsThickness / 2.0f + this.BoundsMargin : 0)
                );

            colliders[i].size = new Vector2(
                i == 2 || i == 3 ? (screen_dimensions.x + this.BoundsThickness + this.BoundsMargin) * 2 : this.BoundsThickness,
                i == 0 || i == 1 ? (screen_dimensions.y + this.BoundsThickness + this.BoundsMargin) * 2 : this.BoundsThickness
            );
        }
    }
}
