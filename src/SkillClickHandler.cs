/// <summary>
/// Callback receiving a tier number and a stat number for a skill click.
/// </summary>
public delegate void SkillClickHandler(int tier, int stat);
