using System;

/// <summary>
/// The integration used when no platform is present: no achievements, no platform version, and
/// the local user's name as the persona.
/// </summary>
public class NoPlatformIntegration : IPlatformIntegration
{
    public bool UseAchievements() { return false; }
    public void Init() { }
    public void Update() { }
    public void Shutdown() { }
    public string GetPersonaName() { return Environment.UserName; }
    public void SetAchievement(string achievement) { }
    public bool GetAchievement(string achievement) { return false; }
    public void ClearAchievement(string achievement) { }
    public string GetVersion() { return string.Empty; }
}
