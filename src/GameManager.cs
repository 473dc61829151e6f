using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// SpecialCooldownTimer shows its meter only while the state is Ingame.
/// </summary>
public enum GameState { WaitingForStart, Ingame, InCutscene, LevelEnd, WaitingForRevive, ForceFinish }
public enum GameMode { Walking, Racing }
