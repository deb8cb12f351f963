/*
 * A tutorial phase that drops a power-up every beatsPerSpawn whole beats of music, counting from
 * the beat at which it was enabled. It ends once the ship's power reaches 1, when it resumes the
 * timeline and disposes of itself.
 */
using System;
using UnityEngine;

public class TutoPhase04 : TutoSpawner {
    private const int COL_WIDTH = 90;

    private int _count;
    private int _beats;
    private int _beatsBase;
    public int beatsPerSpawn = 4;
    /// <summary>
    /// -3 is outside the -2..2 column range, so the first spawn can use any column.
    /// </summary>
    private int _lastRaw = -3;

    public override void OnEnable() {
        base.OnEnable();
        _count = 0;
        _beatsBase = (int) Director.Instance.musicTime;
    }

    public override void Update() {
        // _beats holds the last whole beat handled. Enabled at musicTime 10.2 with 4 beats per
        // spawn, spawns fall on beats 10, 14, 18 and so on.
        if (Director.Instance.musicTime > _beats + 1) {
            _beats = (int) Director.Instance.musicTime;

            if ((_beats - _beatsBase) % beatsPerSpawn == 0) {
                _count ++;
                spawnPowerUp();
            }
        }

        if (ShipSelector.Instance.currentShipPower >= 1f) {
            setTimeLinePaused(false);
            autoDestroy();
        }
    }

    private void spawnPowerUp() {
        int rand;
        do {
            // The integer Range excludes its upper bound, giving columns -2..2. The loop re-rolls,
            // so two power-ups in a row never share a column.
            rand = UnityEngine.Random.Range(-2, 3); // Col -2 à 2
        } while (rand == _lastRaw);
        _lastRaw = rand;

        // Column -2, for example, gives x = -180, and every power-up appears at y 470.
        int xPos = rand * COL_WIDTH;
        PooledGameobject powerUp = Pool.Instance.GetInstance("PowerUp_Generic");
        powerUp.transform.position = new Vector3(xPos, 470f, 0f);
    }
}
