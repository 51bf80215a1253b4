/*
 * Static fields hold the next scene number and before/after race info across scene loads.
 */
using UnityEngine;

public static class MiddleSceneData {
    public static int NextScene;
    public static BeforeRaceInfo BeforeRaceData;
    public static AfterRaceInfo AfterRaceData;
}
