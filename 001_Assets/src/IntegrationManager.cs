using UnityEngine;

/// <summary>
/// Holds the platform integration the game runs with and passes its services on. Only the
/// platform-less one exists here.
/// </summary>
public class IntegrationManager : MonoBehaviour
{
    public static IntegrationManager inst;

    public IPlatformIntegration platform;

    void Awake()
    {
        inst = this;
        platform = new NoPlatformIntegration();
        platform.Init();
    }

    void Update()
    {
        platform.Update();
    }

    void OnDestroy()
    {
        platform.Shutdown();
    }

    public string GetPersonaName()
    {
        return platform.GetPersonaName();
    }

    public string GetVersion()
    {
        return platform.GetVersion();
    }

    public void SetAchievement(string achievement)
    {
        if (platform.UseAchievements() && !platform.GetAchievement(achievement))
        {
            platform.SetAchievement(achievement);
        }
    }
}
