/*
 * Starts the tutorial stage music after the base enable setup.
 */
using UnityEngine;

public class TutoPhase02_1 : TutoSpawner {

    public override void OnEnable()
    {
        base.OnEnable();

        MusicSource.Instance.PlayMusic(MusicLibrary.Instance.GetMusic("Tuto Stage"));
    }
}
