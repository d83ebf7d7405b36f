using UnityEngine;

/// <summary>
/// Interface abstraction to separate out platform specific specifics.
/// </summary>
public interface IPlatformIntegration {
    /// <summary>
    /// Returns false on platforms without achievements, so the other achievement calls should not
    /// be relied on there.
    /// </summary>
    bool UseAchievements();
    void Init();
    void Update();
    void Shutdown();
    string GetPersonaName();

    void SetAchievement(string achievement);
    bool GetAchievement(string achievement);
    void ClearAchievement(string achievement);

    string GetVersion();
}
