/*
 * A computer-controlled player that is never the main player and uses the shared minimum hex
 * spacing. Initiate picks a random name and skin, runs the base setup, then resets the sensor.
 */
using UnityEngine;

public class AIPlayerController : PlayerController {

  SensorController sensorController;

  public override bool isMainPlayer { get { return false; } }

  public override PlayerController.Type type { get { return PlayerController.Type.AI; } }

  public override int minimumHexDistance { get { return minimumHexBetweenPlayers; } }

  public override void Initiate()
  {
    sensorController = GetComponentInChildren<SensorController>();

    playerName = NameManager.Instance.GetName().Trim();
    avatarController.SetAvatar(SpriteManager.Instance.GetRandomSkinName(GameManager.Instance.model.skinName), playerColorType);
    base.Initiate();
    sensorController.Reset();
  }
}
