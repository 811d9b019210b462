/*
 * Data asset that pairs a scene type with an addressable reference to that scene.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(menuName = "Event/GameSceneEvent")]
public class GameSceneEvent : ScriptableObject
{
    public SceneType sceneType;
    public AssetReference sceneReference;
}
