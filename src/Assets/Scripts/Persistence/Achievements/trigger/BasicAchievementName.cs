/// <summary>
/// Five achievement names, whose ToString gives each exactly as written, underscores included.
/// </summary>
public enum BasicAchievementName { achvm_tutorial, achvm_spiderlair, achvm_bugcity, achvm_secretlab, achvm_rocketroom }
