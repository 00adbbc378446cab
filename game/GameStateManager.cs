/// <summary>
/// Moves the game between the start page and a run. Start shows UIGameStart. Any other state
/// readies GameManager and shows the run and target pages, first loading the challenge's target
/// number, required count, step limit and revive count in challenge mode.
/// </summary>
public enum GameStateEnum
{
    Start,
    Run,
}

public class GameStateManager
{
    public static GameStateManager Instance
    {
        get { return Singletion<GameStateManager>.Instance; }
    }

    public void EnterNextState(GameStateEnum _state)
    {
        if (_state == GameStateEnum.Start)
        {
            UIManager.Instance.ShowPage<UIGameStart>();
            return;
        }

        if (Singletion<GameManager>.Instance.gameType == GameType.Challenge)
        {
            // challengeIndex must already name a loaded row, or the dictionary lookup throws.
            ChallengeData challengeData = GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex);
            Singletion<GameManager>.Instance.challengeTarget = challengeData.BoxValue;
            Singletion<GameManager>.Instance.challengeCondition = challengeData.BoxNum;
            Singletion<GameManager>.Instance.challengeStep = challengeData.OperationUp;
            Singletion<GameManager>.Instance.challengeReachCount = 0;
            Singletion<GameManager>.Instance.ReviveCount = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeReviveCount");
            Singletion<GameManager>.Instance.isRevice = false;
        }
        Singletion<GameManager>.Instance.isFinish = false;
        Singletion<GameManager>.Instance.isDrag = true;
        UIManager.Instance.ShowPage<UIGameRun>();
        UIManager.Instance.ShowPage<UIGameTarget>();
    }
}
