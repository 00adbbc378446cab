/// <summary>
/// Singleton component whose GameObject is marked to survive scene loads when Awake runs.
/// </summary>
public class DDOLSingleton<T> : Singleton<T> where T : DDOLSingleton<T>, new()
{
    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
